/*
 * Loads the scene at build index 1 in the background. It lets that scene activate only once
 * loading reaches its hold point and LocalizationManager reports ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    AsyncOperation async; 

    private void Start()
    {
        StartCoroutine(Load());    
    }

    IEnumerator Load() {
        async = SceneManager.LoadSceneAsync (1);
        async.allowSceneActivation = false;
        while(!async.isDone)
        {
            // While activation is held back, Unity stops progress at 0.9 until it is allowed, so a
            // value above 0.8 means the load is complete.
            if (async.progress > 0.8f && LocalizationManager.instance.GetIsReady())
            {
                async.allowSceneActivation = true;
            }
            yield return null;
        }       
    }

}
