/*
 * Plays looping background music, ambient loops and one-shot effects, and mutes through an exposed
 * mixer parameter. Music runs as a coroutine chain: PlayBackground stops any earlier chain, and
 * playMusic waits, plays a random track, then calls PlayBackground again when the track ends. Each
 * effect goes to the first idle source in a small pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using DG.Tweening;

public class AudioController : MonoBehaviour {

	public static AudioController instance;

	public AudioMixer mixer;
	public AudioSource sourceBackground,sourceMenu,sourceRain,sourceSakura;
	public AudioSource[] sourceFX;


	public AudioClip skillStart,skillBusy,skillArrested,gameOverPunch,
	frozenBag,pandaDown,pandaUp,kiss,timeWarp,headCollider,bommbSpawn;

	/// <summary>
	/// -80 is the decibel value MixerVolume sets to silence sound; 0 is full level.
	/// </summary>
	float LowerVolumeBound = -80f;

	// Use this for initialization
	void Start () {
		instance = this;

		mixer.SetFloat ("Volume", 0f);
	}
	


	public void PlayBackground() {
		if (sourceMenu.isPlaying) {
			// Fades the menu source to 0 over one second, then stops it.
			DG.Tweening.DOTween.To (() => sourceMenu.volume, x => sourceMenu.volume = x, 0, 1f).OnComplete(delegate {
				sourceMenu.Stop();
			});
		}

		// Stopping all coroutines here ends any earlier playMusic, so only one music chain runs.
		StopBackground ();

		StartCoroutine (playMusic (LevelManager.instance.getBackgroundMusic ()));
	}



	public void MixerVolume(bool state){

		if (state) {
			mixer.SetFloat ("Volume", 0f);
			if (!sourceBackground.isPlaying) {
				PlayBackground ();
			}
		} else {
			mixer.SetFloat ("Volume", LowerVolumeBound);
		}

	}


	public void StopBackground() {
		sourceBackground.Stop ();
		StopAllCoroutines ();
	}

	IEnumerator playMusic(AudioClip[] array) {
		yield return new WaitForSeconds(2);

		// Random.Range with ints excludes the upper bound, so every index is valid; the array must
		// not be empty.
		sourceBackground.clip = array [Random.Range (0,array.Length)];
		sourceBackground.Play ();

		yield return new WaitForSeconds(sourceBackground.clip.length);

		PlayBackground ();
	}


	public void LoopSakura(bool state){
		if (state) {
			sourceSakura.Play ();
		} else {
			sourceSakura.Stop ();
		}
	}

	public void LoopRain(bool state){

		if (state) {
			sourceRain.Play ();
		} else {
			sourceRain.Stop ();
		}
	}



	public void FX_gameOverPunch(){
		playIt (gameOverPunch);
	}

	public void FX_frozenBag(){
		playIt (frozenBag);
	}

	public void FX_pandaDown(){
		playIt (pandaDown);
	}

	public void FX_pandaUp(){
		playIt (pandaUp);
	}

	public void FX_kiss(){
		playIt (kiss);
	}

	public void FX_timeWarp(){
		playIt (timeWarp);
	}

	public void FX_headCollider(){
		playIt (headCollider);
	}

	public void FX_bombSpawn(){
		playIt (bommbSpawn);
	}

	public void SkillStart(){
		playIt (skillStart);
	}

	public void SkillBusy(){
		playIt (skillBusy);
	}

	public void SkillArrested(){
		playIt (skillArrested);
	}

	void playIt(AudioClip cl){
		// If every source in sourceFX is playing, the clip is not played.
		foreach (AudioSource s in sourceFX) {

			if (!s.isPlaying) {
				s.clip = cl;
				s.Play ();
				break;
			}
		}
	}


}
