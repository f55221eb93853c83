using UnityEngine;
using UnityEngine.UI;
#if UNITY_IOS && !UNITY_EDITOR
using GeneralPurposeBridge.Bridge;
#endif
using TMPro;
using GameAnalyticsSDK;

public partial class UIController : MonoBehaviour
{
		public Text bestScoreText;
		public Text remainingText;
		public TextMeshProUGUI punishmentText;
		public TextMeshProUGUI coinCountText;
		public TextMeshProUGUI levelStationText;
		public GameObject gameOverPanel;
		public GameObject mainMenuPanel;
		public GameObject gameUI;
		public GameObject storePanel;
		public GameObject dailyRewardPanel;
		public GameObject stagePassedPanel;
		public GameObject newSkinFoundText;
		public GameObject optionsPanel;
		public GameObject libraryPanel;
		public GameObject shareLinkIOS;
		public GameObject shareLinkAndroid;
		public GameObject leaderboard;
		public GameObject levelChanger;
		public GameObject consecutiveDayText;
		public GameObject levelStations;
		public GameObject firstLevelText;
		public GameObject secondPointImage;
		public GameObject thirdPointImage;
		public GameObject openBoxProbabilityInfo;
		public Button secondChanceButton;
		public GameObject hourlyRewardNotificationImage;
		public GameObject zorlukModule;
		public GameObject sliderToChooseStation;

		private int[] chancesSpace = new int[5];

		void Start ()
		{
				UpdateGoldCount ();

				int totalProb = 0;
				int x = 0;
				var allIconShops = SkinManager.instance.allIconShops;
				for (int i = 0; i < allIconShops.Count; i++) {
						if (allIconShops [i].state != ProductState.Unlocked) {
								totalProb += allIconShops [i].kazanmaOrani;
						}
				}
				chancesSpace = new int[totalProb];
				for (int i = 0; i < allIconShops.Count; i++) {
						if (allIconShops [i].state != ProductState.Unlocked) {
								for (int j = x; j < allIconShops [i].kazanmaOrani + x; j++) {
										chancesSpace [j] = allIconShops [i].id;
								}
								x += allIconShops [i].kazanmaOrani;
						}
				}
		}

		public void HourlyAdButtonClicked ()
		{
				#if UNITY_ANDROID
				if (AdvManager.instance.canShowAd ()) {
						AdvManager.instance.showAd ();
				} else {
						UerusH.Instance.ShowInAppDialog ("Reward ad on the way, please try again once more", "OK", null);
				}
				#endif

				#if UNITY_IOS
				if (ReachabilityHelper.IsConnectInternet ()) {
						if (AdvManager.instance.canShowAd ()) {
								AdvManager.instance.showAd ();
						} else {
								UerusH.Instance.ShowInAppDialog ("Reward ad on the way, please try again once more", "OK", null);
						}
				} else {
						UerusH.Instance.ShowAlert ("Internet Connection", "Please check your internet connectivity", "Ok");
				}
				#endif
		}

		public void VideoRewardFinished (bool rewarded)
		{
				if (DailyRewardManager.Instance.is_waiting_for_hourly) {
						DailyRewardManager.Instance.is_waiting_for_hourly = false;
						DailyRewardManager.Instance.startTheCounting ();
				}
		}

		void OnApplicationQuit ()
		{
				PlayerPrefs.SetString ("LEAVE_TIME", System.DateTime.Now.Date.ToString ());
		}

		public void StartButtonClicked ()
		{
				GameController.instance.StartGame ();
				mainMenuPanel.SetActive (false);
				gameUI.SetActive (true);
				gameOverPanel.SetActive (false);
		}

		public void continueNextStation ()
		{
				GameController.gameState = GameState.InGame;
				stagePassedPanel.SetActive (false); 
				gameUI.SetActive (true);
		}


		public void updateBestScoreTextWithValue (int value)
		{
				PlayerPrefs.SetInt ("BEST_SCORE", value);
				bestScoreText.text = "BEST : " + value;
		}

		public void YeniOyunAcButtonClicked ()
		{
				gameOverPanel.SetActive (false);
				gameUI.SetActive (true);
				GameController.instance.StartGame ();
				GameController.instance.StartGameWithoutDelay ();
				gameUI.SetActive (true);
				mainMenuPanel.SetActive (false);
		}

		public void ShowRewardedVideo ()
		{
				#if UNITY_ANDROID
				GameAnalytics.NewDesignEvent ("GAEvent:SHOWCLICKED_PUNISH", 1f);
				AdvManager.instance.showVideo ();
				punishmentText.text = ((int.Parse (punishmentText.text.Substring (0, punishmentText.text.Length - 6))) + 1) + " TIMES";
				#endif
		}

		public void GameRestarted ()
		{
				GameController.instance.SetupCurrentLevel ();
				GameController.gameState = GameState.InGame;
				GameController.CanShoot = true;
				GameController.instance.resetScore ();
				GameController.instance.DestroyAllTowers ();
				GameController.instance.SetupTower (PlatformController.instance.point1.position);
				updateBestScoreTextWithValue (BEST_SCORE);
				gameOverPanel.SetActive (false);
				gameUI.SetActive (true);
		}

		public void showPunishTextWithType (int kindOflocalNotificationPunish)
		{
				switch (kindOflocalNotificationPunish) {
				case(0):
						punishmentText.text = "9 TIMES";
						break;
				case(1):
						punishmentText.text = "4 TIMES";
						break;
				case(2):
						punishmentText.text = "7 TIMES";
						break;

				default:
						punishmentText.text = "1 TIMES";
						break;
				}
		}

		string GetLevelText (int level)
		{
				//method is set to return level with roman letters
				if (level > 20)
						return returnRomans (level);

				if (level == 0)
						return "NULL";
				if (level == 1)
						return "I";
				if (level == 2)
						return "II";
				if (level == 3)
						return "III";
				if (level == 4)
						return "IV";
				if (level == 5)
						return "V";
				if (level == 6)
						return "VI";
				if (level == 7)
						return "VII";
				if (level == 8)
						return "VIII";
				if (level == 9)
						return "IX";
				if (level == 10)
						return "X";
				if (level == 11)
						return "XI";
				if (level == 12)
						return "XII";
				if (level == 13)
						return "XIII";
				if (level == 14)
						return "XIV";
				if (level == 15)
						return "XV";
				if (level == 16)
						return "XVI";
				if (level == 17)
						return "XVII";
				if (level == 18)
						return "XVIII";
				if (level == 19)
						return "XIX";
				if (level == 20)
						return "XX";
				return "harabe!";
		}

		string returnRomans (int l)
		{
				// method is returning 1,2,3,4 of LEVEL ++
				int i = (l - 21) % 15;
				if (i == 0)
						return "I";
				if (i == 1)
						return "II";
				if (i == 2)
						return "III";
				if (i == 3)
						return "IV";
				if (i == 4)
						return "V";
				if (i == 5)
						return "VI";
				if (i == 6)
						return "VII";
				if (i == 7)
						return "VIII";
				if (i == 8)
						return "IX";
				if (i == 9)
						return "X";
				if (i == 10)
						return "XI";
				if (i == 11)
						return "XII";
				if (i == 12)
						return "XIII";
				if (i == 13)
						return "XIV";
				if (i == 14)
						return "XV";
				else
						return "harabe!";
		}

		#region MainMenuButtonClicks

		public void SecondChanceUsed ()
		{
				#if UNITY_ANDROID
				GameAnalytics.NewDesignEvent ("GAEvent:SHOWCLICKED_SECCHANCE", 1f);
				#endif
				gameOverPanel.SetActive (false);
				GameController.instance.secondChanceUsed ();
		}

		public void ShowStorePanel (bool value)
		{
				if (value) {
						storePanel.SetActive (true);
						mainMenuPanel.SetActive (false);
				} else {
						DailyRewardManager.Instance.setLoadingState (false);
						mainMenuPanel.SetActive (true);
						storePanel.SetActive (false);
						dailyRewardPanel.SetActive (false);
				}
		}

		public void OptionsButtonClicked (bool done)
		{
				if (done) {
						mainMenuPanel.SetActive (false);
						optionsPanel.SetActive (true);
				} else {
						mainMenuPanel.SetActive (true);
						optionsPanel.SetActive (false);
				}
		}

		public void VisitOurWebsiteClicked ()
		{
				Application.OpenURL ("http://www.studio.example/");
		}

		public void LibraryButtonClicked (bool state)
		{
				if (state) {
						mainMenuPanel.SetActive (false);
						libraryPanel.SetActive (true);
						SkinManager.instance.dronesPanelButtonClicked ();
				} else {
						mainMenuPanel.SetActive (true);
						libraryPanel.SetActive (false);
				}
		}

		public void ZorlukButtonClicked (bool state)
		{
				if (state) {
						mainMenuPanel.SetActive (false);
						zorlukModule.SetActive (true);
				} else {
						mainMenuPanel.SetActive (true);
						zorlukModule.SetActive (false);
				}
		}

		public void DailyRewardButtonClicked (bool state)
		{
				if (state) {
						mainMenuPanel.SetActive (false);
						dailyRewardPanel.SetActive (true);
				} else {
						mainMenuPanel.SetActive (true);
						dailyRewardPanel.SetActive (false);
				}
		}

		public void ExitButtonClicked ()
		{
				Application.Quit ();
		}

		public void ShareLinkIOSButtonClicked ()
		{
				shareLinkIOS.SetActive (true);
		}

		public void ShareLinkAndroidButtonClicked ()
		{
				shareLinkAndroid.SetActive (true);
		}

		public void LeaderBoardButtonClicked (bool chosen)
		{
				if (chosen) {
						leaderboard.SetActive (true);
						mainMenuPanel.SetActive (false);
				} else {
						leaderboard.SetActive (false);
						mainMenuPanel.SetActive (true);
				}
		}

		public void ScrutingButtonClicked ()
		{
				#if UNITY_IOS
				UnityEngine.iOS.Device.RequestStoreReview ();
				PlayerPrefs.SetInt ("SCRUTED", 1);
				#endif
				#if UNITY_ANDROID
				Scruting.instance.show ();
				#endif
		}

		#endregion
}
