/*
 * Spawns a dynamite from its list at this object's position every two seconds while enabled.
 * Deactivates itself when the game is over, which stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dynamite : MonoBehaviour {

	public GameObject dynamite;
	public AudioSource source;

	List<GameObject> dynamiteList = new List<GameObject>();

	void OnEnable () {

		// The list is seeded only when empty, so re-enabling reuses it.
		if (dynamiteList.Count < 1) {
			Aldator.AddOne (dynamite, dynamiteList);
		}


		StopAllCoroutines ();
		StartCoroutine (SpawnDynamite ());
	}


	IEnumerator SpawnDynamite(){

		while (true) {
			
			if (GameManager.instance.gameOver) {
				yield return null;
			}

			GameObject go = Aldator.GetOne (dynamiteList);

			go.SetActive (true);
			go.transform.position = gameObject.transform.position;
			source.Play ();

			yield return new WaitForSeconds (2f);
		}
	}

	void Update(){

		if (GameManager.instance.gameOver) {
			gameObject.SetActive (false);
		}

	}

	void OnDisable(){
		StopAllCoroutines ();
	}
}
