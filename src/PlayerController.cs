/*
 * Fires ball prefabs from startPoint toward platform point1 while the mouse or touch is held, and
 * shows the selected drone skin. Shooting is blocked in the menu, when GameController.CanShoot is
 * false, or when SkinManager disallows it, and shots are at least 0.05 s apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
		public GameObject ball;
		public Transform startPoint;
		private Vector3 startPosition;
		private Vector3 startRotation;
		private float _time;
		private float _lastShootTime;
		private Vector3 lookDirection;
		public static PlayerController instance;
		public List<GameObject> dronesSkinList;

		void Awake ()
		{
				instance = this;
				startPosition = this.transform.position;
				startRotation = this.transform.eulerAngles;
		}

		float distance;

		// Use this for initialization
		void Start ()
		{
				distance = (PlatformController.instance.point1.position - transform.position).magnitude;
				lookDirection = PlatformController.instance.point1.position - transform.position;
				droneSkinChanged ();
		}

		public void StartGame ()
		{
				// Starting the clock at -0.2 s delays the first shot: _time must exceed 0.05,
				// about 0.25 s after StartGame.
				_time = -0.2f;
				_lastShootTime = 0;
				lookDirection = PlatformController.instance.point1.position - transform.position;
		}

		// Update is called once per frame
		void Update ()
		{
				if (GameController.gameState == GameState.Menu || !GameController.CanShoot || !SkinManager.instance.shootingAllowed ())
						return;

				_time += Time.deltaTime;

				if (Input.GetMouseButton (0)) {
						// Mouse y counts from the bottom of the screen, so on a 1920 px screen
						// presses above y = 1440 do not fire.
						if (Input.mousePosition.y < Screen.height * 0.75f && _time - _lastShootTime > 0.05f) {
								Shoot ();
						}
				}
		}

		void Shoot ()
		{

				//mermi yarat ve firlat
				_lastShootTime = _time;

				GameObject _ball = Instantiate (ball);
				_ball.transform.position = startPoint.position;

				// The direction passed is point1 minus the player position, not normalized.
				_ball.GetComponent<BallScript> ().Init (lookDirection);
		}

		public void droneSkinChanged ()
		{
				// A saved skin index past the end of the list falls back to the last skin;
				// otherwise only the matching skin is enabled.
				if (SkinManager.instance.LAST_SELECTED_DRONES_SKIN_GRID_ITEM >= dronesSkinList.Count) {
						for (int i = 0; i < dronesSkinList.Count; i++) {
								GameObject prefab = dronesSkinList [i];
								prefab.SetActive (false);

								if (i == dronesSkinList.Count - 1) {
										prefab.SetActive (true);
								}
						}
				} else {
						for (int i = 0; i < dronesSkinList.Count; i++) {
								GameObject prefab = dronesSkinList [i];
								prefab.SetActive (false);

								if (i == SkinManager.instance.LAST_SELECTED_DRONES_SKIN_GRID_ITEM) {
										prefab.SetActive (true);
								}
						}
				}

		}
}
