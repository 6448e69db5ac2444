/*
 * Spawns a copy of the splash prefab two seconds after start.
 */
using UnityEngine;

public class LoadSplashScreen : MonoBehaviour {
    public GameObject splash;

    void Start() {
        Invoke("InvokeSplash", 2f);
    }

    void InvokeSplash() {
        Instantiate(splash);
    }
}
