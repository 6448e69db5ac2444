/*
 * Parses a JSON string into four public string fields using Unity's JsonUtility.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{
	public string bundle;

	public string appId;

	public string imageVertical;

	public string imageHorizontal;

	public static GameData CreateFromJSON(string jsonString)
	{
		// JsonUtility fills fields whose names exactly match the JSON keys.
		return JsonUtility.FromJson<GameData>(jsonString);
	}
}
