/*
 * Deactivates the object once it is more than 30 units from the origin in the XY plane.
 */
using UnityEngine;

public class Disabler : MonoBehaviour {

	void Update () {

		if (Vector2.Distance (Vector2.zero, transform.position) > 30) {
			gameObject.SetActive (false);
		}
		
	}
}
