/*
 * Turns its object off five seconds after each enable, and re-enabling restarts the timer.
 */
using UnityEngine;

public class LifeTime : MonoBehaviour {
    private void OnEnable() {
        CancelInvoke();
        Invoke("InvokeDisable", 5f);
    }

    void InvokeDisable() {
        gameObject.SetActive(false);
    }

    private void OnDisable() {
        CancelInvoke();
    }
}
