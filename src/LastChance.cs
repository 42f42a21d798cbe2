/*
 * Runs the last-chance window that trades a rewarded video for continuing the game. On enable it
 * marks itself as the active page, sets its texts and registers as the video callback listener.
 * PlayVideo polls until a video is loaded, then covers the screen and shows it. A finished video
 * continues the game, a video closed early restores the window, and Escape or Back ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using Firebase.Auth;

public class LastChance : MonoBehaviour, IRewardedVideoAdListener {

	public Text txt_name;
	public Text txt_lostLives;
	public Text txt_main;
	public Button btn_AdMobVideo;

	void Start(){
		Appodeal.initialize ("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
	}
	void Update () {
		GetKeyCode ();
	} 
	private void GetKeyCode(){
		// Escape acts only while this page is in front and after Consts.timePressBtnBack has
		// passed since the last press; storing the time stops a held key from repeating.
		if (Input.GetKey (KeyCode.Escape) && Time.time - Global.TimePressActivePage > Consts.timePressBtnBack) {
			switch (Global.numActivePage) {
			case Consts.ActivePage.LastChance:
				Global.TimePressActivePage = Time.time;
				Back ();
				break;
			}
		}
	}

	void OnEnable(){
		Global.numActivePage = Consts.ActivePage.LastChance;
		txt_name.text = Global.langSystem.s_lastChance;
		txt_lostLives.text = Global.langSystem.s_lostLives;
		txt_main.text = Global.langSystem.s_lookAdvReceiveBonus;
		btn_AdMobVideo.interactable = true;
		Appodeal.setRewardedVideoCallbacks (this);
	}

	public void Back(){
		GameMaster.instance.GameOver_f ();
	}

	public IEnumerator ContinueGame(float t){
		yield return StartCoroutine (Global.Wait (1f));
		ContinueGame ();
	}

	public void ContinueGame (){
		GameMaster.instance.ContinueGame_f();
	}

	/// <summary>
	/// Holds the running polling coroutine so a failed load can stop and restart it; it is null
	/// once a video is shown.
	/// </summary>
	IEnumerator checkLoadAdVideo;

	public void PlayVideo(){
		StartCoroutine (checkLoadAdVideo = CheckLoadAdVideo ());
	}

	public IEnumerator CheckLoadAdVideo(){
		btn_AdMobVideo.interactable = false;
		txt_main.text = Global.langSystem.s_thereIsLoading + "\n" +
		Global.langSystem.s_pleaseWait;

		bool check = true;
		// Even after a load is detected, the frame wait and the one-second wait still run, so the
		// video starts about a second after it is ready.
		while (check) {
			if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
				check = false;
			}
			yield return null;
			yield return StartCoroutine (Global.Wait (1f));
		}
		checkLoadAdVideo = null;
		// The opaque black screen covers the game while the video plays and is lifted only when it
		// is closed early.
		GameMaster.instance.infoUI.ShowBlackScreen (true);
		Appodeal.show (Appodeal.REWARDED_VIDEO);
		yield return null;
	}

	public void onRewardedVideoLoaded ()
	{

	}

	public void onRewardedVideoFailedToLoad ()
	{
		// A failed load restarts the polling loop, only while the button's one waits.
		if (!btn_AdMobVideo.interactable && checkLoadAdVideo != null) {
			StopCoroutine (checkLoadAdVideo);
			StartCoroutine (checkLoadAdVideo = CheckLoadAdVideo ());
		}
	}

	public void onRewardedVideoShown ()
	{

	}

	public void onRewardedVideoFinished (int amount, string name)
	{
		// The game continues only when the video finishes, after a one-second wait. Closing the
		// video early gives the window back (onRewardedVideoClosed).
		StartCoroutine (ContinueGame (1f));
	}

	public void onRewardedVideoClosed (bool finished)
	{
		if (!finished) {
			GameMaster.instance.infoUI.ShowBlackScreen (false);
			txt_main.text = Global.langSystem.s_lookAdvReceiveBonus;
			btn_AdMobVideo.interactable = true;
		}
	}
}
