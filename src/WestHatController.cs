/*
 * Turns the hat toward nearby enemies, bones and socks in front of it, and eases it back to its
 * starting rotation when none are close.
 */
using UnityEngine;

public class WestHatController : MonoBehaviour
{
    Quaternion targetRotation;
    private void Start()
    {
        // The rotation at start is the rest pose the hat returns to.
        targetRotation = transform.rotation;
    }

    private void Update()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] bones = GameObject.FindGameObjectsWithTag("Bone");
        GameObject[] socks = GameObject.FindGameObjectsWithTag("Socks");

        LookAtObject(enemies);
        LookAtObject(bones);
        LookAtObject(socks);

        // With nothing tagged at all, the loops do nothing, so the hat eases back here instead.
        if (enemies.Length + bones.Length + socks.Length == 0)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 2.0f * Time.deltaTime);
        }
    }

    void LookAtObject(GameObject[] objs) {
        foreach (var item in objs)
        {
            // Only objects at or right of the hat and under 4 units away are aimed at. Each one is
            // handled in turn, so a later match overrides an earlier one.
            if (item.transform.position.x >= gameObject.transform.position.x && Vector3.Distance(transform.position, item.transform.position) < 4){
                Vector3 relative = item.transform.position - transform.position;
                float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
                // Subtracts 45 degrees from the direction angle, e.g. a target straight to the
                // right gives 0 and so a -45 degree tilt.
                transform.rotation = Quaternion.AngleAxis(angle - 45, Vector3.forward);
            }
            else {
                targetRotation *= Quaternion.AngleAxis(0, Vector3.up);
                // Moves a share of 2 × deltaTime toward rest each frame, about 3% per frame at 60
                // frames per second.
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 2.0f * Time.deltaTime);
            }
        }
    }
}
