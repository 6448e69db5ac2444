/*
 * Shows Chartboost rewarded videos and interstitials, and pays out the reward the player asked for
 * when a rewarded video completes. A Play method records the reward kind in type, plus any gift or
 * bone data, then starts the video. didCompleteRewardedVideo later reads that shared state, so the
 * last Play call decides the payout. Gift and bone rewards are limited by a Unix timestamp saved
 * in PlayerPrefs; the continue reward is not. Interstitial callbacks only hide the shop loader.
 */
using UnityEngine;
using System;
using DG.Tweening;
using ChartboostSDK;

public class Ads : MonoBehaviour {

	public static Ads instance;

	public enum rewardType{play,bones,gifts};
	public rewardType type;
	string giftID;
	Item itemScript;
	int bonesValue;


	/// <summary>
	/// Handlers are attached here and detached in OnDisable, so re-enabling the object never
	/// registers them twice.
	/// </summary>
	void OnEnable () {
		instance = this;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}


	void OnDisable()
	{
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}


	void Start(){

		Chartboost.setAutoCacheAds(true);
		Chartboost.cacheInterstitial(CBLocation.HomeScreen);
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}
		
	/// <summary>
	/// Returns true when no time was ever saved (GetInt yields 0) or more than 600 seconds have
	/// passed. For example, if 1000 was saved, it is false at 1600 and true at 1601.
	/// </summary>
	bool TimePassed(){

		DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int timestamp = (int)(DateTime.UtcNow - time).TotalSeconds;
		if (timestamp > (PlayerPrefs.GetInt ("AdsTime") + 600) || PlayerPrefs.GetInt ("AdsTime") == 0) {
			return true;
		} else {
		return false;
		}

	}


	void SaveTime(){
		DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int timestamp = (int)(DateTime.UtcNow - time).TotalSeconds;

		PlayerPrefs.SetInt ("AdsTime", timestamp);

	}

	/// <summary>
	/// Unlike PlayGift and PlayBones, this neither checks the cooldown nor shows the loader.
	/// </summary>
	public void PlayRewarded(rewardType r){
		type = r;
		Chartboost.showRewardedVideo(CBLocation.Default);

	}


	public void PlayGift(rewardType r,string id,Item inst){
		//Gift
		if (TimePassed ()) {

			type = r;
			giftID = id;
			itemScript = inst;
			ShopManager.instance.Loader (true);
			Chartboost.showRewardedVideo(CBLocation.Default);

		} else {

			ShopManager.instance.ShowMessage (LocalizationManager.instance.GetLocalizedValue ("ads_delay"));

		}
	}



	public void PlayBones(rewardType r,int value){
		if (TimePassed ()) {

			type = r;
			bonesValue = value;
			ShopManager.instance.Loader (true);
			Chartboost.showRewardedVideo(CBLocation.Default);


		} else {

			ShopManager.instance.ShowMessage (LocalizationManager.instance.GetLocalizedValue ("ads_delay"));

		}
	}



	public bool Ready(){

		if(Chartboost.hasRewardedVideo(CBLocation.Default)){
				return true;
			}


		return false;

	}


	public void PlayBanner(){
		Chartboost.showInterstitial(CBLocation.HomeScreen);

	}


	public bool ReadyBanner(){
		return Chartboost.hasInterstitial(CBLocation.HomeScreen);

	}









	/// <summary>
	/// Hides the loader shown by PlayGift or PlayBones, then rewards according to type. Only the
	/// gift and bone cases save the cooldown time.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward){

		ShopManager.instance.Loader (false);
		switch (type) {

		case rewardType.play:
				InterfaceManager.instance.ContinueGame ();
			break;

		case rewardType.gifts:
				//save timeout
				SaveTime();
				//deduce gift
				string priceKey = "gift_" + giftID + "_price";
				// Lowers the stored gift price by one; Init then refreshes the item from it.
				PlayerPrefs.SetInt (priceKey, PlayerPrefs.GetInt (priceKey) - 1);
				//reload gift
				itemScript.Init ();
			break;

		case rewardType.bones:
				//Save timeout
				SaveTime();
				//add bones
				// Adds to the bone count saved in PlayerPrefs, not to GameManager's info_bones.
				ShopManager.instance.UpdateBones (PlayerPrefs.GetInt ("Bones") + bonesValue);
				ShopManager.instance.ParticleBones ();


			break;
		}
	}


	void didDisplayInterstitial(CBLocation location){

		ShopManager.instance.Loader (false);

	}


	void didCloseInterstitial(CBLocation location){

		ShopManager.instance.Loader (false);

	}

	void didClickInterstitial(CBLocation location){

		ShopManager.instance.Loader (false);

	}





}
