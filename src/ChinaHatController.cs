/*
 * While enabled, spawns a hat from its own list at this object's position every two seconds, with
 * a particle burst and a sound. Turns itself off once the game is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChinaHatController : MonoBehaviour {

	public GameObject hat;
	public ParticleSystem particleChinaHat;
	public AudioSource source;

	List<GameObject> hatList = new List<GameObject>();


	void OnEnable () {

		if (hatList.Count < 1) {
			Aldator.AddOne (hat, hatList);
		}

		// Stopping first keeps a second SpawnHat loop from starting when the object is re-enabled.
		StopAllCoroutines ();
		StartCoroutine (SpawnHat ());

	}


	IEnumerator SpawnHat(){

		while (true) {

			if (GameManager.instance.gameOver) {
				yield return null;
			}

			GameObject go = Aldator.GetOne (hatList);
			particleChinaHat.Play ();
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
