/*
 * Serializable perk data with flags, editable in Unity's Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Perk{
	public string name;
	public bool available;
	public bool active;
	/// <summary>
	/// Inspector edits the description in a 3-to-10-line box.
	/// </summary>
	[TextArea(3,10)]
	public string description;
}
