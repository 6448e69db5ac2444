/*
 * Each time the object is enabled, gives it a random bag sprite (if any are set) and tags it
 * Enemy.
 */
using UnityEngine;

public class BagController : MonoBehaviour {

	public Sprite[] bags;
	public SpriteRenderer layer;

	void OnEnable () {

		if (bags.Length > 0) {
			layer.sprite = bags[Random.Range (0, bags.Length)];
		}

		this.gameObject.tag = "Enemy";

		
	}
	



}
