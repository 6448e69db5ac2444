/*
 * Holds the run's state flags, speed settings, score and bone totals, and drives a round from
 * level choice to game over. InitLevel leads to StartGame, which opens skill selection, and
 * StartPlaying then starts the run. GameOver either offers a rewarded continue or shows the game
 * over screen. ContinueGame resumes without clearing the score, while RestartGame resets score and
 * speed before returning to skill selection. Other managers read gameOver and skillSelection to
 * gate their own behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public static GameManager instance;

	[Header ("Debug")]
	public bool debug;
	public int debugSkillDuration;
	public int debugSkillCast;

	[Header ("Level Settings")]
	[Range(1,3)]
	public int level;
	public GameObject backgroundLayers;

	[Header ("Game States")]
	public bool gameStart;
	public bool gameOver;
	public bool skillSelection;

	[Header ("Gameplay")]
	public float gameSpeed, extraSpeed,staticSpeed,spawnMinDistance;
	public float scoreBeforeGoldBone;
	public float scoreBeforeFlyEnemy;
	public float scoreBeforeGift;

	[Header ("Information")]
	public int info_score;
	public int info_bones;
	public Text bestScore;

	[Header ("Ads Settings")]
	public bool wasContinueGame;

	[Header ("Gameplay UI")]
	public  Animator anim_currentScoreText;
	public Animator anim_currentBonesText;
	public Text text_currentScoreText;
	public Text text_currentBonesText;

	public Vector3 rightBorder;

	[Header ("System UI")]
	public GameObject UI_start;
	public GameObject UI_selectSkills;

	void OnEnable(){

		instance = this;

		bestScore.text = PlayerPrefs.GetInt ("Score").ToString ("n0");
	}

	// Use this for initialization
	void Start () {

		Time.timeScale = 1;
		//If device don't hibernate
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		info_bones = PlayerPrefs.GetInt ("Bones");
		text_currentBonesText.text = info_bones.ToString ("n0");

		// Treats the RightBorder object's position as screen coordinates and converts it to world
		// space.
		rightBorder = Camera.main.ScreenToWorldPoint (GameObject.Find ("RightBorder").gameObject.transform.position);

		PlayerPrefs.SetString ("Level_1","Unlock");
	}

	public void InitLevel(int l){
		level = l;
		backgroundLayers.SetActive (true);
		UI_start.SetActive(false);
		StartGame ();
	}




	public void StartGame(){
		Time.timeScale = 1;
		SpawnManager.instance.ClearLevel ();

		skillSelection = true;
		UI_selectSkills.SetActive (true);
		SkillManager.instance.ShowInActiveCells (true);


	}

	public void StartPlaying(){
		//Action Start Here
		gameStart = true;
		gameOver = false;
		skillSelection = false;

		UI_selectSkills.SetActive (false);
		LevelManager.instance.SpawnVehicle ();
		LevelManager.instance.SpawnPlayer ();
		PerkManager.instance.RestartPerks ();

		AudioController.instance.PlayBackground ();
		SkillManager.instance.ShowInActiveCells (false);
		SkillManager.instance.CastSelectedSkills ();
	}


	public void ContinueGame(){
		Time.timeScale = 1;
		gameStart = true;
		gameOver = false;
		wasContinueGame = true;
		SpawnManager.instance.ClearLevel ();
		LevelManager.instance.ContinueLevel ();
		AudioController.instance.PlayBackground ();
	}



	public void RestartGame(){
	// From Interface When Dead
		gameSpeed = 4;
		spawnMinDistance = 6;
		info_score = 0;
		text_currentScoreText.text = info_score.ToString("n0");
		LevelManager.instance.ClearLevel ();
		wasContinueGame = false;
		SkillManager.instance.RestartSkillsWithGameRestart ();
		StartGame ();
	}



	public void GameOver(){

		// Stops a second call from awarding perk bones again.
		if (gameOver) {
			return;
		}

		gameOver = true;
		AudioController.instance.StopBackground ();
		System.GC.Collect ();

		if(PerkManager.instance.getPerk ("10 for 50").active){
			// Integer division pays 10 bones per full 50 points. For example, a score of 137 gives
			// 20, which AddBone doubles if Great Multiplier is active.
			AddBone (info_score / 50 * 10);
		}

		if (PerkManager.instance.getPerk ("Rich").active) {
			AddBone (PerkManager.instance.ActiveCount () * 10);
		}

		// A continue is offered only once per run, since ContinueGame sets wasContinueGame and
		// only RestartGame clears it.
		if (info_score > 50 && !wasContinueGame && Ads.instance.Ready()) {
			InterfaceManager.instance.ShowGameOverAds (true);
		} else {
			InterfaceManager.instance.ShowGameOver (true);
		}



	}




	public void AddScore(int score){
		//Game Disable Score Raise

		info_score += score;

		// The score still grows after game over, but speed, UI and sky spawns stay unchanged.
		if (gameOver) {
			return;
		}
		// Each call raises speed by 0.01 up to 10 and lowers spawn spacing by 0.01 down to 2. From
		// the reset values, those limits are reached after 600 and 400 calls.
		gameSpeed = Mathf.Clamp (gameSpeed + 0.01f, 4, 10);
		spawnMinDistance = Mathf.Clamp (spawnMinDistance - 0.01f, 2, 6);

		text_currentScoreText.text = info_score.ToString ("n0");
		anim_currentScoreText.SetTrigger ("AddNum");


		// At most one sky spawn happens per call, checked in this order. For example, if both the
		// fly-enemy and gold-bone thresholds divide the score, only the fly enemy spawns.
		if (LevelManager.instance.ClearSky() && info_score % scoreBeforeFlyEnemy == 0) {
			LevelManager.instance.SpawnSkyEnemy ();
		} else if (LevelManager.instance.ClearSky() && info_score % scoreBeforeGoldBone == 0) {
			LevelManager.instance.SpawnSkyGold ();
		} else if (LevelManager.instance.ClearSky() && info_score % scoreBeforeGift == 0) {
			LevelManager.instance.SpawnSkyGift ();
		}



	}

	public void AddBone(int bone){
		//Double Score Power up
		if (PerkManager.instance.getPerk ("Great Multiplier").active) {
			bone *= 2;
		}

		info_bones += bone;
		// WriteBones saves the total under the Bones key, which Ads also reads when paying bone
		// rewards.
		WriteBones (info_bones);

	}

	public void WriteBones(int bones){
		text_currentBonesText.text = bones.ToString ("n0");
		PlayerPrefs.SetInt ("Bones", bones);
		anim_currentBonesText.SetTrigger ("AddNum");
	}







}
