/*
 * Schedules and cancels Android local notifications by making static calls on a Java class through
 * AndroidJavaObject. Start gives the GameObject a fixed name that native code can target with a
 * message, asks for the launch notification id, then cancels every notification scheduled earlier.
 * Every scheduled id is added to a hyphen-joined PlayerPrefs string, so a later cancel can reach
 * them all.
 */
using UnityEngine;
using System.Runtime;
using GameAnalyticsSDK;

public class NotificationController : MonoBehaviour
{
		const string gameobjectName = "AndroidNotificationManager";
		const string CLASS_NAME = "com.magiclab.localnotifications.LocalNotificationManager";
		/// <summary>
		/// Static and created lazily on first call, so every instance shares one bridge.
		/// </summary>
		private static AndroidJavaObject bridge;
		public static NotificationController instance;

		private void Awake ()
		{
				instance = this;
		}

		void Start ()
		{
				this.gameObject.name = gameobjectName;
				RequestNotificationId ();
				CancelAllNotifications ();
		}

		public void CancelAllNotifications ()
		{
				if (PlayerPrefs.HasKey ("NotifIDs")) {
						string str = PlayerPrefs.GetString ("NotifIDs", string.Empty);
						// A string such as "1-2-3" is split into separate ids, and each is
						// cancelled by its own call.
						string[] ids = str.Split ('-');
						foreach (string id in ids) {
								CallActivityFunction ("cancelLocalNotification", id);
						}
						PlayerPrefs.DeleteKey ("NotifIDs");
				}
		}

		void RequestNotificationId ()
		{
				CallActivityFunction ("requestNotificationId");
		}

		void OnNotificationIdLoadedEvent (string data)
		{
				// Convert.ToInt32 throws on text that is not numeric; -1 means the app was not
				// opened from a notification.
				int notificationId = System.Convert.ToInt32 (data);
				if (notificationId != -1) {
						GameAnalytics.NewDesignEvent ("OpenWithNotification", 1f);
				}
		}

		void CallActivityFunction (string methodName, params object[] args)
		{
				if (bridge == null) {
						bridge = new AndroidJavaObject (CLASS_NAME);
				}
				bridge.CallStatic (methodName, args);
		}

		void ScheduleLocalNotification (AndroidNotificationBuilder builder)
		{
				// All arguments are passed as strings in a fixed positional order, with an empty
				// string in sixth place.
				CallActivityFunction ("ScheduleLocalNotification",
						builder.Title, builder.Message, builder.Time.ToString (), builder.Id.ToString (),
						builder.Icon, string.Empty, builder.Vibration.ToString (), builder.ShowIfAppForeground.ToString ());
		}

		public void SetNotification (string title, string message, int time)
		{
				int id = GetNextNotificationID ();
				AndroidNotificationBuilder notification = new AndroidNotificationBuilder (id, title, message, time);
				ScheduleLocalNotification (notification);
				SaveNotificationID (id);
		}

		int GetNextNotificationID ()
		{
				// Pre-increments and saves, so the first id handed out is 1 and ids keep rising
				// across sessions.
				int id = PlayerPrefs.GetInt ("currentNotificationID", 0);
				PlayerPrefs.SetInt ("currentNotificationID", ++id);
				return id;
		}

		int GetCurrentNotificationID ()
		{
				return PlayerPrefs.GetInt ("currentNotificationID", 0);
		}

		void SaveNotificationID (int id)
		{
				if (PlayerPrefs.HasKey ("NotifIDs")) {
						string str = PlayerPrefs.GetString ("NotifIDs", string.Empty);
						str += "-" + id.ToString ();
						PlayerPrefs.SetString ("NotifIDs", str);
				} else {
						PlayerPrefs.SetString ("NotifIDs", id.ToString ());
				}
		}

}
