/*
 * Fires a lightning strike once the object, placed at x 20 on each enable, comes within 3 units of
 * the origin. It slows time to 0.1 and hits every object tagged Enemy that is active at that
 * moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ninja : MonoBehaviour {
    bool activate;

    private void OnEnable() {
        transform.position = new Vector3(20, 0, 0);
        activate = false;
    }

    private void Update() {
        if (activate) return;

        if(Vector3.Distance(transform.position,Vector3.zero) < 3) {
            Time.timeScale = 0.1f;
            activate = true;
            StartCoroutine(ActivateLightings());
        }
    }
    /// <summary>
    /// With the Lightning Strike perk active, each enemy is hidden in an explosion; otherwise it is
    /// knocked down. The wait runs on scaled time, so at 0.1 scale it lasts about one real second
    /// before time returns to 0.6 or 1.
    /// </summary>
    IEnumerator ActivateLightings() {
        GameObject[] bags = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject bag in bags) {
            SpawnManager.instance.PlaceLighting(bag.transform.position);
            if (PerkManager.instance.getPerk("Lightning Strike").active) {
                SpawnManager.instance.PlaceLightingExplosion(bag.transform.position);                
                bag.SetActive(false);
            }
            else {
                bag.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, -6) * GameManager.instance.gameSpeed * 30f);
            }
        }
        yield return new WaitForSeconds(0.1f);

        Time.timeScale = SkillManager.instance.slowMotion ? 0.6f : 1f;
    }
}
