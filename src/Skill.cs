/*
 * A plain serializable record of one skill's settings, state flags, icon and description, with no
 * behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class Skill
{
    [Header("Settings")]
    public string name;
    /// <summary>
    /// Range only limits Inspector editing to 1–3; code can still assign other values.
    /// </summary>
    [Range(1, 3)]
    public int level;
    public int duration;
    public int cast;
    public bool available;
    public int cellIndex;
    public int cellIndexBeforeRestart;
    [Header("States")]
    public bool inProgress;
    public bool inCast;

    [Header("Interface")]
    public Sprite icon;

    [Header("Info")]
    public string description;
}
