/*
 * Closes a popup by playing its close animation and the background fade, then deactivates the
 * popup object half a second later.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
    public GameObject mainPopup;
    public Animator backgroundAnim;
    Animator anim;

    void Start ()
    {
        anim = GetComponent<Animator>();
    }

    public void Close()
    {
        // Acts only while layer 0 is in Open, so repeated calls during closing neither restart the
        // animations nor schedule another deactivation.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            anim.Play("Close");
            backgroundAnim.Play("FadeHide");
            // The delay lets the close animation play before the popup is hidden.
            Invoke("DisablePopup", 0.5f);
        }
    }

    void DisablePopup()
    {
        mainPopup.SetActive(false);
    }
}
