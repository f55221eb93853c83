/*
 * Runs the level loop: it picks the level data for the saved level, stacks a spinning tower of
 * pieces for the current station, removes the lowest piece on each DestroyParca call, and moves on
 * to the next station or level when the stack runs out. Level and gold are stored in PlayerPrefs,
 * while score, station and the piece list are kept only in memory. Other scripts reach it through
 * the static instance and the static gameState and CanShoot flags. SetupCurrentLevel prepares a
 * level, StartGame begins play, and PlayerReachedPoint builds the tower for stations 2 and 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameAnalyticsSDK;

public class GameController : MonoBehaviour
{
		public static GameController instance;
		/// <summary>
		/// Tower prefab pairs: each level uses one pair chosen by CurrentLevel % 4, and the two
		/// prefabs of a pair alternate up the stack.
		/// </summary>
		public GameObject p1a, p1b, p2a, p2b, p3a, p3b, p4a, p4b;
		/// <summary>
		/// Live tower pieces ordered bottom first, so index 0 is always the lowest piece.
		/// </summary>
		private List<GameObject> parcaListesi;
		/// <summary>
		/// One-based station inside the level; it indexes stages as station - 1.
		/// </summary>
		private int station;
		/// <summary>
		/// Static so PlayerController can read it; set true once a tower is built and false when
		/// the stack is empty.
		/// </summary>
		public static bool CanShoot;

		public LevelController levelController;
		public static GameState gameState;
		private LevelInfo currentLevelInfo;
		/// <summary>
		/// Saved in PlayerPrefs and defaults to 1, so the player's progress survives restarts.
		/// </summary>
		public int CurrentLevel {
				get { return PlayerPrefs.GetInt ("lastLevel", 1); }
				set { PlayerPrefs.SetInt ("lastLevel", value); }
		}

		/// <summary>
		/// Vertical gap between stacked pieces, also the distance the stack drops after a piece is
		/// removed.
		/// </summary>
		float diffY = 0.11f; 
		int score;
		/// <summary>
		/// Reward for the level just finished; kept so the collect buttons can pay it out after the
		/// prize panel closes.
		/// </summary>
		public int LastGoldCount;  
		public int GoldCount {
				get { return PlayerPrefs.GetInt ("GoldCount", 0); }
				set { PlayerPrefs.SetInt ("GoldCount", value); }
		}
		private void Awake ()
		{
				instance = this;
				CanShoot = false;
				parcaListesi = new List<GameObject> ();
		}

		public string appidentifier;

		void Start ()
		{
				GameAnalytics.Initialize ();
				Application.targetFrameRate = 60;
				score = 0;
				SetupCurrentLevel ();

				// If the running bundle identifier differs from the one set in the inspector, the
				// controller destroys its own GameObject.
				if (Application.identifier != appidentifier) {
						Destroy (gameObject);
				}
		}

		public void secondChanceUsed ()
		{
				gameState = GameState.InGame;
				BlockController.instance.innerCircle.continueRotation ();
				BlockController.instance.outerCircle.continueRotation ();
		}

		public void SetupCurrentLevel ()
		{
				// Past the last level, play cycles through a window of 15 levels starting at index
				// 10; for example, level 26 gives ((26 - 11) % 15) + 10 = 10.
				if (CurrentLevel > levelController.levels.Count) {
						currentLevelInfo = levelController.levels [((CurrentLevel - 11) % 15) + 10];
				} else {
						currentLevelInfo = levelController.levels [CurrentLevel - 1];
				}

				var s1degisim = 0f;
				var s2degisim = 0f;
				for (int i = 0; i < currentLevelInfo.stages.Count; i++) {
						if (i == 0) {
								s1degisim = currentLevelInfo.stages [i].rotationToNextStage;
						} else if (i == 1) {
								s2degisim = currentLevelInfo.stages [i].rotationToNextStage;
						}
				}

				if (currentLevelInfo.stages.Count == 2) {
						s2degisim = 0;
				}

				// Each level starts at station 1 before the tower and blocks are built from stage
				// 0.
				station = 1;
				UIController.instance.SetLevelPoints (currentLevelInfo.stages.Count);

				SetupTower (PlatformController.instance.point1.position);
				ThemeController.instance.ChooseLevelBG (CurrentLevel);

				BlockController.instance.Yerlestir (PlatformController.instance.point1.position);
				BlockController.instance.arrangeBlocks (currentLevelInfo, station);

				UIController.instance.SetLevelStation (station);
				UIController.instance.SetLevelText (CurrentLevel);
		}

		public void StartGame ()
		{
				PlayerController.instance.StartGame ();
				// Station is reset here, but score is not; resetScore clears it separately.
				station = 1;
				UIController.instance.canUseSecondChanceButton = true;
				UIController.instance.ChangeScoreText (score);
				gameState = GameState.InGame;
		}

		// Update is called once per frame
		void Update ()
		{
				// Debug builds only: Z wipes every PlayerPrefs key, which resets both level and
				// gold.
				if (Debug.isDebugBuild && Input.GetKeyDown (KeyCode.Z)) {
						PlayerPrefs.DeleteAll ();
						UIController.instance.UpdateGoldCount ();
				}

				if (Debug.isDebugBuild && Input.GetKeyDown (KeyCode.W)) {
						GoldCount += 50;
						UIController.instance.UpdateGoldCount ();
				}
		}

		public void SetupTower (Vector3 position)
		{
				ThemeController.instance.ChooseThemeForLevel (CurrentLevel);
				// Reads the stage for the current station, so station must not exceed the number
				// of stages in the level.
				var tower_count = currentLevelInfo.stages [station - 1].towerCount;
				var default_y = 5.18f;
				// Clears the old stack first so that parcaListesi contains only the new tower.
				DestroyAllTowers ();

				// One random value is shared by every piece, so the whole tower spins in the same
				// direction.
				var random = Random.Range (0, 2);
				for (int i = 0; i < tower_count; i++) {
						GameObject p = null;
						if (CurrentLevel % 4 == 1) {
								p = Instantiate (i % 2 == 0 ? p1a : p1b);
						} else if (CurrentLevel % 4 == 2) {
								p = Instantiate (i % 2 == 0 ? p2a : p2b);
								// Only levels where CurrentLevel % 8 == 2 (2, 10, 18…) turn the
								// even pieces by -90° of yaw; level 6 uses the same prefabs
								// without turning them.
								if (i % 2 == 0 && CurrentLevel % 8 == 2) {
										p.transform.localEulerAngles = new Vector3 (0, -90f, 0);
								}
						} else if (CurrentLevel % 4 == 3) {
								p = Instantiate (i % 2 == 0 ? p3a : p3b);
								// Levels 7, 15… give even pieces 45° of yaw, and levels 3, 11… set
								// it to 0.
								if (i % 2 == 0 && CurrentLevel % 8 == 7) {
										p.transform.localEulerAngles = new Vector3 (0, 45f, 0);
								} else if (i % 2 == 0 && CurrentLevel % 8 == 3) {
										p.transform.localEulerAngles = new Vector3 (0, 0f, 0);
								}
						} else if (CurrentLevel % 4 == 0) {
								p = Instantiate (i % 2 == 0 ? p4a : p4b);
						}

						// Pieces are stacked upward from y = 5.18; for example, the third piece (i
						// = 2) sits at 5.18 + 0.22 = 5.40.
						p.transform.position = new Vector3 (position.x, default_y + i * diffY, position.z);
						parcaListesi.Add (p);

						p.GetComponent<Parca> ().init (random);
				}

				UIController.instance.SetRemainingCountText (tower_count, station);
				CanShoot = true;
		}

		/// <summary>
		/// Removes the bottom piece, adds score, shifts the rest of the stack down, and handles the
		/// case where the stack becomes empty.
		/// </summary>
		public void DestroyParca ()
		{

				if (parcaListesi.Count <= 0) {
						return;
				}

				if (parcaListesi.Count > 0) {
						// Each piece is worth the current level number in points, so on level 5 a
						// piece adds 5.
						score += CurrentLevel;
						UIController.instance.ChangeScoreText (score);
						//gameobjectleri anim ile yokolmaya gonderdim
						StartCoroutine (DestroyParcaAfterAnim (parcaListesi [0]));
						// The piece is removed from the list at once while its fade-out continues,
						// so the shift below and later calls ignore it.
						parcaListesi.RemoveAt (0);

						UIController.instance.SetRemainingCountText (parcaListesi.Count, station);

						// Lowering every remaining piece by diffY keeps the bottom of the stack at
						// its starting height.
						foreach (GameObject parca in parcaListesi) {
								parca.transform.position -= new Vector3 (0, diffY, 0);
						} 

				}
				if (parcaListesi.Count <= 0) {
						//parçalar bitince
						CanShoot = false;
						// An empty stack on the last stage means the level is complete; any
						// earlier stage moves on to the next station.
						if (station == currentLevelInfo.stages.Count) {
								//son istasyonda
								Debug.Log ("level passed");
								// Level 5 pays 30 + 50 = 80 gold, while levels 1 and 2 are fixed
								// at 50.
								LastGoldCount = 30 + (CurrentLevel * 10);
								if (CurrentLevel == 1 || CurrentLevel == 2) {
										LastGoldCount = 50;
								}
								PrizePanel.instance.SetupPanel (LastGoldCount);

								// The level is advanced before the reward is collected, so
								// SetupCurrentLevel later loads the next level.
								CurrentLevel++;
								gameState = GameState.Menu;
						} else {
								//son istasyonda degilken
								//set to stage-passed state
								BlockController.instance.innerCircle.StopRotation ();
								BlockController.instance.outerCircle.StopRotation ();
								// Only the station number changes here; PlayerReachedPoint builds
								// the next tower.
								station++;
								UIController.instance.showStagePassed ();
						}
				}
		}

		/// <summary>
		/// Plays the piece's animation, fades its material alpha to 0 through DOTween, then
		/// destroys it, about 0.25 s in total.
		/// </summary>
		IEnumerator DestroyParcaAfterAnim (GameObject parcaForDestroy)
		{
				parcaForDestroy.GetComponent<Animation> ().Play ();
				yield return new WaitForSeconds (0.125f);
				Color currentColor = parcaForDestroy.GetComponent<MeshRenderer> ().material.color;
				parcaForDestroy.GetComponent<MeshRenderer> ().material.DOColor (new Color (currentColor.r, currentColor.g, currentColor.b, 0), 0.125f);
				yield return new WaitForSeconds (0.125f);
				Destroy (parcaForDestroy);
		}

		public void PlayerReachedPoint ()
		{
				gameState = GameState.InGame;
				// Only stations 2 and 3 are rebuilt here, but rotation resumes in every case.
				if (station == 2) {
						SetupTower (PlatformController.instance.point1.position);
						BlockController.instance.Yerlestir (PlatformController.instance.point1.position);
						BlockController.instance.arrangeBlocks (currentLevelInfo, station);
						UIController.instance.SetLevelStation (station);
				} else if (station == 3) {
						SetupTower (PlatformController.instance.point1.position);
						BlockController.instance.Yerlestir (PlatformController.instance.point1.position);
						BlockController.instance.arrangeBlocks (currentLevelInfo, station);
						UIController.instance.SetLevelStation (station);
				}

				BlockController.instance.innerCircle.continueRotation ();
				BlockController.instance.outerCircle.continueRotation ();
		}

		public void GameOver ()
		{
				// The InGame check means repeated calls after the first do nothing.
				if (gameState == GameState.InGame) {
						gameState = GameState.Menu;
						Debug.Log ("Game Over");
						BlockController.instance.innerCircle.StopRotation ();
						BlockController.instance.outerCircle.StopRotation ();
						DestroyAllBalls ();
						UIController.instance.GameOver ();
				}
		}

		public void resetScore ()
		{
				score = 0;
				UIController.instance.ChangeScoreText (score);
		}

		private void DestroyAllBalls ()
		{
				// Takes a snapshot of every BallScript in the scene at call time; balls created
				// later are not affected.
				List<BallScript> allballs = new List<BallScript> (FindObjectsOfType<BallScript> ());
				while (allballs.Count > 0) {
						Destroy (allballs [0].gameObject);
						allballs.RemoveAt (0);
				}
		}

		public void DestroyAllTowers ()
		{
				while (parcaListesi.Count > 0) {
						Destroy (parcaListesi [0]);
						parcaListesi.RemoveAt (0);
				}
		}

		/// <summary>
		/// Same as StartGameWithoutDelay, but it waits 0.3 s before returning to the menu.
		/// </summary>
		private IEnumerator StartGameWithDelay ()
		{
				yield return new WaitForSeconds (0.3f);
				UIController.instance.GoToMainMenu ();
				SetupCurrentLevel ();
				gameState = GameState.Menu;
		}

		public void StartGameWithoutDelay ()
		{
				UIController.instance.GoToMainMenu ();
				SetupCurrentLevel ();
				gameState = GameState.Menu;
		}

		public void CollectButtonClicked ()
		{
				GoldCount += LastGoldCount;
				UIController.instance.UpdateGoldCount ();
				PrizePanel.instance.panel.SetActive (false);
				// The coroutine is started by its string name, so renaming ShowAdAfterOneSecond
				// would stop it from running.
				StartCoroutine ("ShowAdAfterOneSecond");
		}

		/// <summary>
		/// Goes back to the menu right away, then either shows an ad after 1 s or, when no ad can
		/// be shown, asks for a rating.
		/// </summary>
		IEnumerator ShowAdAfterOneSecond ()
		{
				StartGameWithoutDelay ();
				if (AdvManager.instance.canShowAd ()) {
						yield return new WaitForSeconds (1f);
						AdvManager.instance.showAd ();
				} else {
						Scruting.instance.show ();
				}
		}

		public void CollectX3Success ()
		{
				// The rewarded-ad path pays three times the reward; for example, 80 becomes 240.
				GoldCount += LastGoldCount * 3;
				UIController.instance.UpdateGoldCount ();
				PrizePanel.instance.panel.SetActive (false);
				StartCoroutine (StartGameWithDelay ());
				Scruting.instance.show ();
		}

		public void spendGold (int amount)
		{
				// Subtracts the amount with no balance check here, then refreshes the gold
				// display.
				GoldCount -= amount;
				UIController.instance.UpdateGoldCount ();
		}
}
