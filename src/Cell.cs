/*
 * Per-cell data bundled with the UI images, grayscale effects and animators that display the cell,
 * plus availability, arrested and rent flags.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets Unity serialize cells inline inside a containing component or list.
/// </summary>
[System.Serializable]
public class Cell
{
    [Header("Settings")]
    public int index;
    public bool available;
    public bool arrested;
    public bool rent;
    public Image fillImage;
    public Image iconImage;
    public _2dxFX_GrayScale fillGray;
    public _2dxFX_GrayScale iconGray;
    public Animator anim;
    public Animator iconAnim;
    public Image arestedGrid;
    public GameObject arestedBorder;

    public Cell() { }
}
