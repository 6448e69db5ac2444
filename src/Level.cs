using UnityEngine;
/// <summary>
/// Serializable lets Unity's inspector edit Levels held in component fields or arrays.
/// </summary>
[System.Serializable]
public class Level{
	public Sprite[] layer0; //layer 0 (ex sky, etc) //back
	public Sprite[] layer1; //layer 1 (ex. background, etc) //back
	public Sprite[] layer2; //layer 2  //objects
	public Sprite[] layer3; //layer 3 //front front
	public GameObject vehicle;
	public GameObject SkyEnemy;
	public GameObject SkyGold;
	public GameObject SkyGift;
    public AudioClip[] bacgkroundMusic;
}
