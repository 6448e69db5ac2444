/*
 * Moves a bullet toward its target each frame, or toward (0,50,0) when there is no active target.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public float speed;
	public GameObject target;

	/// <summary>
	/// Because the target is cleared on enable, Fire must be called after the bullet is activated,
	/// or the target is lost.
	/// </summary>
	void OnEnable () {
		target = null;
	}
	

	void Update () {

		if (target) {
			
			if (target.activeInHierarchy) {
				transform.position = Vector3.MoveTowards (transform.position, target.transform.position, speed * Time.deltaTime);
			} else {
				transform.position = Vector3.MoveTowards (transform.position, new Vector3(0,50,0), speed * Time.deltaTime);
			}

		} else {

			transform.position = Vector3.MoveTowards (transform.position, new Vector3(0,50,0), speed * Time.deltaTime);
		}

	}

	public void Fire(GameObject t){
		target = t;
	}
}
