/*
 * Guards a loading popup: closes it with a message when the device goes offline, checked once per
 * second, or after ten seconds unless it was closed first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loader : MonoBehaviour {
    public PopupController thisPopup;

    private void OnEnable() {
        StopAllCoroutines();
        CancelInvoke();
        Invoke("WentWrong", 10f);
        StartCoroutine(loader());
    }

    IEnumerator loader() {
        while (Aldator.Online()) {
            yield return new WaitForSeconds(1f);
        }
        NoConnection();
    }

    void NoConnection() {
        ShopManager.instance.ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_internet"));
        thisPopup.Close();
    }

    void WentWrong() {
        ShopManager.instance.ShowMessage(LocalizationManager.instance.GetLocalizedValue("msg_wrong"));
        thisPopup.Close();
    }

    /// <summary>
    /// Stopping both timers on disable keeps a closed popup from showing a late message.
    /// </summary>
    private void OnDisable() {
        StopAllCoroutines();
        CancelInvoke();
    }

}
