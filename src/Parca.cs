/*
 * Spins a tower piece about its Y axis at 40° per second; init maps 0 to one direction and any
 * other value to the opposite one.
 */
using UnityEngine;

public class Parca : MonoBehaviour
{
		int direction;

		public void init (int directionIn)
		{
				if (directionIn == 0)
						direction = -1;
				else
						direction = 1;
		}
		
		// Update is called once per frame
		void Update ()
		{
				transform.Rotate (Vector3.up * Time.deltaTime * 40 * direction);
		}
}
