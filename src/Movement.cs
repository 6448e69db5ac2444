/*
 * Slides the object along x toward 55 at speed units per second.
 */
using UnityEngine;

public class Movement : MonoBehaviour {
    public float speed;

    void Update() {
        transform.position = Vector3.MoveTowards(transform.position, new Vector2(55, transform.position.y), speed * Time.deltaTime);
    }
}
