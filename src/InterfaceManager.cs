/*
 * Handles the in-game popups and buttons: pause, mute, home, rate, continue and restart. Pause
 * toggles Time.timeScale and the mixer, and is ignored during game over or skill selection. At
 * game over, GameManager picks ShowGameOverAds or ShowGameOver. Watching the video leads through
 * Ads back to ContinueGame, while declining falls through to the normal game over popup. The mute
 * state is stored in the Volume key as 0 or 1 and also indexes the mute sprites and colours.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InterfaceManager : MonoBehaviour {

	public static InterfaceManager instance;

	public PopupController pausePopupController;
	public PopupController gameOverAdsPopupController;
	public PopupController gameOverPopupController;

	[Header("Popup Gameobjects")]
	public GameObject pausePopup;
	public GameObject gameOverAdsPopup;
	public GameObject gameOverPopup;

	public GameObject gameOverAdsCloseButton;//close after delay


	public GameObject textGameOver,textBestScore,medalDefault,medalBestScore;
	public Text gameOverScore;


	[Header("Mute Settings")]
	public Sprite[] sprites_mute;
	public Color[] colors_mute;
	public Image[] button_muteColor;
	public Image[] button_muteIcon;


	void Start () {
		instance = this;

		// With no saved key, the listener volume is left as it is and 1 is stored.
		if (PlayerPrefs.HasKey ("Volume")) {
			AudioListener.volume = PlayerPrefs.GetInt ("Volume");
		} else {
			PlayerPrefs.SetInt ("Volume", 1);
		}

		InitMuteButton ();

	}
		
	public void Pause(){

		if (GameManager.instance.gameOver || GameManager.instance.skillSelection) {
			return;
		}

		GameObject player = GameObject.FindGameObjectWithTag ("Player");

		// A time scale of 0 means paused; resuming restores 0.6 if slow motion is on, otherwise 1.
		if (Time.timeScale == 0) {

			Time.timeScale = SkillManager.instance.slowMotion ? 0.6f : 1;
			pausePopupController.Close ();
			if (player != null) {
				player.GetComponent<PlayerController> ().RunAnimation (true);
			}
			AudioController.instance.MixerVolume(true);

		} else {

			Time.timeScale = 0;
			pausePopup.SetActive (true);

			if (player != null) {
				player.GetComponent<PlayerController> ().RunAnimation (false);
			}
				
			AudioController.instance.MixerVolume(false);
		}


	}




	public void Mute(){
		
		if (AudioListener.volume == 0) {
			PlayerPrefs.SetInt ("Volume", 1);
			AudioListener.volume = 1;
			InitMuteButton ();
		} else {
			PlayerPrefs.SetInt ("Volume", 0);
			AudioListener.volume = 0;
			InitMuteButton ();
		}

	}



	public void Home(){
		SceneManager.LoadScene (1);
	}



	public void Rate(){
		//Open Rate Panel in Android
		//Open rate link in IOS

		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("market://details?id=com.Aldator.WaitVictor");
		} else {
			Application.OpenURL ("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
		}

	}


	public void ContinueGame(){

		//Continue in Action
		HideOnlyGameOverAds();
		GameManager.instance.ContinueGame();

	}





	public void Restart(){

		//From Game OverPopup
		ShowGameOver (false);
		GameManager.instance.RestartGame ();
	}

	public void WatchVideoToContinue(){
		Ads.instance.PlayRewarded(Ads.rewardType.play);
	}



	public void ShowGameOverAds(bool show){
		if (show) {

			gameOverAdsCloseButton.SetActive (false);

			gameOverAdsPopup.SetActive (true);
			// The close button appears after two seconds; Invoke finds the method by name, so
			// renaming it breaks this call.
			Invoke ("ShowGameOverAdsCloseButton", 2);

		} else {

			gameOverAdsCloseButton.SetActive (false);
			gameOverAdsPopupController.Close ();
			ShowGameOver (true);

		}
	}

	public void HideOnlyGameOverAds(){
		gameOverAdsCloseButton.SetActive (false);
		gameOverAdsPopupController.Close ();
	}

	public void ShowGameOver(bool show){
		//From Game Manager, if any Score will be updated
		
		if (show) {
			textGameOver.SetActive (false);
			textBestScore.SetActive (false);
			medalDefault.SetActive (false);
			medalBestScore.SetActive (false);

			// Only a strictly higher score counts as a best; a tie shows the default text and
			// medal. The stored Score is what GameManager displays as the best score.
			if (GameManager.instance.info_score > PlayerPrefs.GetInt ("Score")) {

				//New Block Texts
				textBestScore.SetActive (true);
				medalBestScore.SetActive (true);

				PlayerPrefs.SetInt ("Score", GameManager.instance.info_score);

			} else {

				textGameOver.SetActive (true);
				medalDefault.SetActive (true);

			}

			gameOverScore.text = GameManager.instance.info_score.ToString ();
			gameOverPopup.SetActive (true);
		} else {
			gameOverPopupController.Close ();
		}

	}





	public void InitMuteButton(){

		foreach (Image img in button_muteColor) {
			// Volume is 0 or 1, so both arrays need at least two entries.
			img.color = colors_mute[ PlayerPrefs.GetInt("Volume") ];
		}

		foreach (Image img in button_muteIcon) {
			img.sprite = sprites_mute[ PlayerPrefs.GetInt("Volume") ];
		}

	}





	void ShowGameOverAdsCloseButton(){
		gameOverAdsCloseButton.SetActive (true);
	}



}
