/*
 * Counts launches in static fields that outlive this component. On each Start it either shows a
 * promotion banner whose image is already loaded or, when Aldator.Online() is true, fetches JSON
 * from json_path and then downloads the image for the current screen orientation. Click closes the
 * banner and opens a store page. Close sets viewed, which stops later showing or fetching.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class KNET : MonoBehaviour
{
	public string json_path;
	public GameObject KNET_CANVAS;
	public GameObject closeButton;
	public Image imageBanner;

	public static int launchCount = 0;
	public static bool viewed = false;
	public static Sprite loadedImage = null; 

	private static string bundle; 
	private static string appId; 

	void Start()
	{
		launchCount++;

        if (!viewed)
        {
            // Only launch 4 passes both bounds; earlier launches download the image into the
            // static field.
            if (loadedImage && launchCount > 3 && launchCount < 5)
            {
                Show();
            }
            else if (Aldator.Online())
            {
                StartCoroutine(DownloadJsonFile());
            }
        }

        // Together with the even check below, ads go to launches 2, 6, 8, 10 and so on, while
        // launch 4 is skipped.
        if (launchCount == 2 || launchCount > 5)
        { 
            if (launchCount % 2 == 0 && 
                !PlayerPrefs.HasKey("remove_ad") && Ads.instance.ReadyBanner())
            {
                ShopManager.instance.Loader(true);
                Ads.instance.PlayBanner();
            }
        }
	}
		
	IEnumerator DownloadJsonFile()
	{		
		WWW www = new WWW(json_path);
		yield return www;

		if (www.error == null)
		{
			ParseJSON(www.text);
		}
	}

	void ParseJSON(string data)
	{
		GameData gameData = GameData.CreateFromJSON(data);

		// Skips promoting the running app itself; bundle and appId stay static so Click can read
		// them later.
		if (gameData != null && Application.identifier != gameData.bundle)
		{
			bundle = gameData.bundle;
			appId = gameData.appId.ToString();

			if (Application.platform == RuntimePlatform.Android)
			{
				if (bundle.Length < 1)
					return;
			}
			else if (appId.Length < 1)
			{
				return;
			}

			if (Screen.orientation == ScreenOrientation.Portrait)
			{
				StartCoroutine(LoadImage(gameData.imageVertical));
			}
			else
			{
				StartCoroutine(LoadImage(gameData.imageHorizontal));
			}
		}
	}

	IEnumerator LoadImage(string url)
	{
		WWW www = new WWW(url);

		yield return www;

		if (www.error != null)
			yield break;

		loadedImage = Sprite.Create(www.texture, 
			new Rect(0, 0, www.texture.width, www.texture.height), 
			new Vector2(0, 0));
	}

	void Show()
	{
		KNET_CANVAS.SetActive(true);
		Invoke("ShowCloseButton", 2); // 2 seconds
		imageBanner.sprite = loadedImage;
	}

	public void Click()
	{
		Close();

		if (Application.platform == RuntimePlatform.Android)
		{
			if (bundle.Length > 0)
			{
				Application.OpenURL("market://details?id=" + bundle);
			}
		}
		else if (appId.Length > 0)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/" + appId);
		}
	}

	public void Close()
	{
		viewed = true;

		// Cancels a pending ShowCloseButton when the banner is closed within two seconds.
		CancelInvoke();
		KNET_CANVAS.SetActive(false);
	}

	private void ShowCloseButton()
	{
		closeButton.SetActive(true);
	}
}
