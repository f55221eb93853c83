/*
 * Singleton that holds the tower and path points; Awake sets it early enough for other scripts'
 * Start methods to read it.
 */
using UnityEngine;
using DG.Tweening;

public class PlatformController : MonoBehaviour
{
		public Transform point1, point2, point3;
		public GameObject lastStage;
		public static PlatformController instance;

		private void Awake ()
		{
				instance = this;
		}
	
}
