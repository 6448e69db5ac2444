/*
 * Spins the object clockwise at speed times 110 degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
    public float speed;
    void Update()
    {
        gameObject.transform.Rotate(Vector3.forward, speed * -110 * Time.deltaTime);
    }
}
