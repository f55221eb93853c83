/*
 * Counts launches in PlayerPrefs and shows the rate-us panel at most once per session, never again
 * once SCRUTED is set to 1.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class Scruting : MonoBehaviour
{
		public GameObject rateUsPanel;
		private int gamePlayCount;
		private bool isEverOpenedIsThisSession;
		public static Scruting instance;
		string androidUrl = string.Empty;
		string iosUrl = "https://itunes.apple.com/us/app/3d-tower-shooter-fire-blast/idYOUR_APP_STORE_ID?mt=8";


		private void Awake ()
		{
				instance = this;
				androidUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;
		}

		void Start ()
		{
				gamePlayCount = PlayerPrefs.GetInt ("GAME_PLAY_COUNT", 0);
				gamePlayCount++;
				PlayerPrefs.SetInt ("GAME_PLAY_COUNT", gamePlayCount);
		}

		public void show ()
		{
				// && binds tighter than ||, so a first launch needs level 4 or higher, while any
				// later launch qualifies at every level.
				if ((GameController.instance.CurrentLevel >= 4) && (gamePlayCount == 1) || (gamePlayCount >= 2)) {
						if (PlayerPrefs.GetInt ("SCRUTED", 0) == 0 && !isEverOpenedIsThisSession) {
								isEverOpenedIsThisSession = true;
								rateUsPanel.SetActive (true);
						}
				}
		}

		/// <summary> -1->cancel 0->reload 1->vote</summary>

		public void buttonClicked (int result)
		{
				rateUsPanel.SetActive (false);
				switch (result) {
				case (-1):
						GameAnalytics.NewDesignEvent ("GAEvent:RATEUSCLICKED_CANCELLED", 1f);
						PlayerPrefs.SetInt ("SCRUTED", 1);
						break;
				// Reload only closes the panel without setting SCRUTED, so it can appear again
				// next session.
				case (0):
						break;
				case (1):
						GameAnalytics.NewDesignEvent ("GAEvent:RATEUSCLICKED_VOTED", 1f);
						PlayerPrefs.SetInt ("SCRUTED", 1);
						// Opens the Play Store page built in Awake from the bundle identifier.
						if (!string.IsNullOrEmpty (androidUrl)) {
								Application.OpenURL (androidUrl);
						}
						break;
				default:
						break;
				}
		}
}
