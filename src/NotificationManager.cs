/*
 * Schedules four reminders at 1, 3, 5 and 7 days whenever the app goes to the background, and
 * cancels all of them when it returns. The instance is assigned in Start, so it is not ready while
 * other scripts run Awake.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
		public static NotificationManager instance;

		const string LastOpenKey = "LastOpen";

		void Start ()
		{
				instance = this;
		}

		public void YesForHourlyPermission ()
		{

		}

		public void YesForDailyPermission ()
		{
						
		}

		public void SetNotification (string message, int second)
		{
				NotificationController.instance.SetNotification ("3D Tower Shooter", message, second);
		}

		public void CancelAllNotification ()
		{
				NotificationController.instance.CancelAllNotifications ();
		}

		private void OnApplicationPause (bool pauseStatus)
		{
				if (pauseStatus) {
						//application is going to background
						SetOneDayAfterNotification ();
				} else {
						//application is coming to foreground
						CancelAllNotification ();
				}
		}

		void SetOneDayAfterNotification ()
		{
				string message = string.Empty;
				// The integer overload of Random.Range excludes its upper bound, so the result is
				// 0, 1 or 2.
				int randNum = Random.Range (0, 3);
				if (randNum == 0) {
						message = "Time to Shoot Towers !";
				} else if (randNum == 1) {
						message = "Can you make more than " + PlayerPrefs.GetInt ("BEST_SCORE", 0) + " ?";
				} else if (randNum == 2) {
						message = "Play Drone Shooter !";
				}

				// Delays are in seconds; 24 * 3600 * 1 = 86400 is one day.
				SetNotification (message, 24 * 3600 * 1);
				SetNotification (message, 24 * 3600 * 3);
				SetNotification (message, 24 * 3600 * 5);
				SetNotification (message, 24 * 7 * 3600);
		}

		void SetHourlyNotification ()
		{
				int requiredSeconds = 100;

				SetNotification ("Your hourly bonus is ready", requiredSeconds);
		}
}
