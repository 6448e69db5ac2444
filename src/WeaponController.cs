/*
 * Fires a pooled shuriken at the first eligible Enemy-tagged object on any frame it can fire, then
 * waits 2 seconds before firing again. Which objects are eligible is set by a window measured from
 * the DistanceLimit object and GameManager.rightBorder.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject amoSuriken;
    GameObject lastTarget;
    bool canFire;
    List<GameObject> surikenList = new List<GameObject>();

    private void OnEnable()
    {
        canFire = true;
        lastTarget = null;
    }
    void Start()
    {
        // Seeds the list once. Later shots draw from it with Aldator.GetOne.
        Aldator.AddOne(amoSuriken, surikenList);
    }

    void Update()
    {
        if (!canFire) return;

        if (lastTarget != null && !lastTarget.activeInHierarchy)
        {
            lastTarget = null;
        }
        GameObject[] bags = GameObject.FindGameObjectsWithTag("Enemy");
        WeaponSuriken(bags);
    }

    void WeaponSuriken(GameObject[] bags) {

        foreach (var item in bags)
        {
            // E.g. DistanceLimit at x 5 gives a window from x -5 to 4, at or above y -2 and left
            // of the right border.
            bool inRange = item.transform.position.y >= -2 &&
                item.transform.position.x <= GameObject.Find("DistanceLimit").gameObject.transform.position.x - 1 &&
                item.transform.position.x >= GameObject.Find("DistanceLimit").gameObject.transform.position.x - 10 &&
                item.transform.position.x < GameManager.instance.rightBorder.x;

            if (!inRange) {
                // An out-of-range object is skipped when DistanceLimit is at or left of the right
                // border. Otherwise it is skipped when it is within 4 of that border, when a
                // shuriken is already flying, or when it was the last target.
                if (GameObject.Find("DistanceLimit").gameObject.transform.position.x <= GameManager.instance.rightBorder.x) continue;
                if (item.transform.position.x >= GameManager.instance.rightBorder.x - 4 || activeBullet() || lastTarget == item) continue;
            }

            Fire(item);
            // Only one shot is fired per call, and the first object that qualifies wins.
            break;
        }    
    }
    void Fire(GameObject bag)
    {
        canFire = false;
        lastTarget = bag;

        GameObject b = Aldator.GetOne(surikenList);
        b.transform.position = gameObject.transform.position;
        b.SetActive(true);
        b.GetComponent<Bullet>().Fire(bag);

        // canFire comes back after 2 seconds.
        Invoke("InvokeContinueFire", 2);
    }

    private void InvokeContinueFire() {
        canFire = true;
    }

    bool activeBullet() {
        foreach (var item in surikenList)
        {
            if (item.activeInHierarchy) {
                return true;
            }
        }
        return false;
    }

    private void DisableBulletList(List<GameObject> l) {
        foreach (var item in l)
        {
            if (item.activeInHierarchy) item.SetActive(false);
        }
    }

    public void DisableAllBullets() {
        DisableBulletList(surikenList);
    }
}
