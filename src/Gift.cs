/*
 * A rewarded-ad bonus screen. When enabled, it reads the stored time of the last reward and counts
 * down until Consts.timeBetweenRewardAds minutes have passed. It then polls Appodeal until a
 * rewarded video is loaded and enables the button; pressing it shows the ad. The Appodeal
 * callbacks either grant a random reward through CalcReward, which saves a new timestamp and
 * restarts the cycle, or go back to polling for a loaded ad. The loadingAnim flag is shared:
 * CheckLoadAdVideo clears it to end the dots animation in TxtLoadingAnim.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class Gift : MonoBehaviour, IRewardedVideoAdListener {
	public Text txt_name, txt_main;
	public Button btn_AdMobVideo;
	public Image img_AdMobVideo, img_Bonus;

	public bool loadingAnim;

	EffectMaster effectMaster;

	DateTime dateLastAd;

	/// <summary>
	/// Horizontal positions for txt_main, one per display state; every state change moves the text
	/// to its position before setting the new text.
	/// </summary>
	float posX_txt_main_wait = 125f, posX_txt_main_load = 150f, posX_txt_main_ready = 135f, posX_txt_main_received = 95f, posX_txt_main_internet = 10f;

	void Start () {
		effectMaster = new EffectMaster ();
		effectMaster.LoadSpriteAll ();
	}

	void Update () {
		GetKeyCode ();
	}

	void GetKeyCode() {
		// Escape acts only while this page is active and after the back-press interval has passed
		// since the last recorded press; the time is recorded before Back runs so a held key
		// doesn't repeat.
		if (Input.GetKey(KeyCode.Escape) && (Time.time - Global.TimePressActivePage) > Consts.timePressBtnBack) {
			if(Global.numActivePage != Consts.ActivePage.Gift)
				return;
			
			Global.TimePressActivePage = Time.time;
			Back ();
		}   
	}

	void OnEnable() {
		// Offline, the button stays disabled with a message, and neither the countdown nor the ad
		// callbacks are started.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			txt_main.transform.localPosition = new Vector3 (posX_txt_main_internet, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
			txt_main.text = Global.langSystem.s_needInternet;
			img_AdMobVideo.gameObject.SetActive (true);
			btn_AdMobVideo.interactable = false;

			return;
		}


		DateTime date;
		// A missing or unparseable stored value falls back to 2000-01-01, which puts the cooldown
		// end in the past, so the countdown loop exits at once.
		if (DateTime.TryParseExact (Global.dateLastAd.GetValue (), "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			dateLastAd = date;
		else
			dateLastAd = DateTime.ParseExact ("01-01-2000 00:00:00", "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture);

		StartCoroutine (CheckChanceAdVideoPlay ());

		InitAds ();
	}

	public void InitAds() {
		Appodeal.setRewardedVideoCallbacks (this);
	}



	public IEnumerator CheckChanceAdVideoPlay() {
		txt_name.text = Global.langSystem.s_freeBonus;
		img_AdMobVideo.gameObject.SetActive (true);
		img_Bonus.gameObject.SetActive (false);
		btn_AdMobVideo.interactable = false;

		yield return null;

		txt_main.transform.localPosition = new Vector3 (posX_txt_main_load, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
		// Formatting and reparsing drops fractional seconds, so "now" is compared at the same
		// whole-second precision as the stored timestamp, which is also written from UtcNow.
		DateTime dateNow = DateTime.ParseExact (DateTime.UtcNow.ToString ("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture), "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		while (dateNow < (dateLastAd.AddMinutes (Consts.timeBetweenRewardAds))) {
			dateNow = DateTime.ParseExact (DateTime.UtcNow.ToString ("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture), "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
			TimeSpan ts = dateLastAd.AddMinutes (Consts.timeBetweenRewardAds) - dateNow;
			// Each part is padded to two digits, e.g. 1 h 5 min 3 s remaining shows 01:05:03.
			txt_main.text = ""  + (ts.Hours < 10 ? "0" + ts.Hours : "" + ts.Hours) + ":" + (ts.Minutes < 10 ? "0" + ts.Minutes : "" + ts.Minutes) + ":" + (ts.Seconds < 10 ? "0" + ts.Seconds : "" + ts.Seconds);
			yield return null;
			yield return StartCoroutine (Global.Wait (1f));
		}

		txt_main.text = Global.langSystem.s_loading;
		StartCoroutine (TxtLoadingAnim ());
		StartCoroutine (CheckLoadAdVideo ());

		yield return null;
	}

	public IEnumerator TxtLoadingAnim() {
		loadingAnim = true;
		int cnt = 0;
		while (loadingAnim) {
			// cnt cycles 0, 1, 2, 3, so the loading text gets zero to three trailing dots, one
			// step per half second.
			if (cnt >= 4)
				cnt = 0;

			yield return null;
			yield return StartCoroutine (Global.Wait (.5f));
			// Checked again after the wait so that an animation stopped during the wait does not
			// overwrite the ready text set by CheckLoadAdVideo.
			if (!loadingAnim)
				yield break;
			txt_main.transform.localPosition = new Vector3 (posX_txt_main_load, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
			txt_main.text = Global.langSystem.s_loading;
			for (int i = 0; i < cnt; i++)
				txt_main.text += ".";
			cnt++;
		}

		yield return null;
	}

	public IEnumerator CheckLoadAdVideo() {
		bool check = true;

		while (check) {
			if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO))
				check = false;
			yield return null;
			yield return StartCoroutine (Global.Wait (1f));
		}
		// Clearing this flag is what ends the running TxtLoadingAnim loop at its next check.
		loadingAnim = false;
		StopCoroutine (TxtLoadingAnim ());
		txt_main.transform.localPosition = new Vector3 (posX_txt_main_ready, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
		txt_main.text = Global.langSystem.s_bonus_ready;
		btn_AdMobVideo.interactable = true;

		yield return null;
	}

	public void PlayAdVideo() {
		StartCoroutine (CheckShowAdVideo ());

	}

	public IEnumerator CheckShowAdVideo() {
		bool check = true;
		btn_AdMobVideo.interactable = false;
		txt_main.transform.localPosition = new Vector3 (posX_txt_main_wait, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
		txt_main.text = Global.langSystem.s_wait + "...";
		yield return null;
		// Unlike CheckLoadAdVideo, this polls every frame with no one-second wait.
		while (check) {
			if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO))
				check = false;
			
			yield return null;
		}
		Appodeal.show (Appodeal.REWARDED_VIDEO);
		yield return null;
	}

	public void Back() {
		if (AudioMaster.instance)
			AudioMaster.instance.PlaySoundClick ();

		Global.numActivePage = Consts.ActivePage.MainMenu;
		// Hides both this object and its parent, returning to the main menu page set above.
		gameObject.SetActive (false);
		gameObject.transform.parent.gameObject.SetActive (false);
	}


	public void onRewardedVideoLoaded ()
	{
	}

	public void onRewardedVideoFailedToLoad ()
	{
		// A load failing after the bonus was shown ready disables the button and restarts polling, so
		// the button is only usable again once a later load succeeds; during the countdown or a
		// running poll nothing more is started.
		if (btn_AdMobVideo.interactable) {
			btn_AdMobVideo.interactable = false;
			StartCoroutine (CheckLoadAdVideo ());
		}
	}

	public void onRewardedVideoShown ()
	{
	}

	public void onRewardedVideoFinished (int amount, string name)
	{
		// Each completed video grants one reward, increments the free-bonus counter and runs the
		// achievement check.
		StartCoroutine (CalcReward ());
		Global.cnt_freeBonus++;
		Global.GetAchievmentFreeBonus ();
	}

	public void onRewardedVideoClosed (bool finished)
	{
		// Closed before the end: no reward, the bonus is offered again once an ad is loaded.
		if (!finished)
			StartCoroutine (CheckLoadAdVideo ());
	}

	public IEnumerator CalcReward() {
		// The integer overload excludes the upper bound, giving 1 to 99. A roll equal to an id in
		// any effect list grants that effect. Otherwise it maps to a coin type: 1–49 silver, 50–59
		// gold, 60–64 dollar, 65–99 bronze. For example, 55 with no matching effect becomes gold,
		// which adds 100 money.
		int num = UnityEngine.Random.Range (1, 100);
		if ((Global.num_effects_positive.Where (w => w == num).Count () + Global.num_effects_balls.Where (w => w == num).Count () + Global.num_effects_monet.Where (w => w == num).Count () + Global.num_effects_shootBall.Where (w => w == num).Count () + Global.num_effects_weapon.Where (w => w == num).Count ()) == 0) {
			if (num < 50)
				num = Consts.t_e_monet_silver;
			else if (num < 60)
				num = Consts.t_e_monet_gold;
			else if (num < 65)
				num = Consts.t_e_monet_dollar;
			else
				num = Consts.t_e_monet_bronze;
		}

		if (num == Consts.t_e_monet_dollar)
			Global.dollar += 10;
		else if (num == Consts.t_e_monet_gold)
			Global.money += 100;
		else if (num == Consts.t_e_monet_silver)
			Global.money += 50;
		else if (num == Consts.t_e_monet_bronze)
			Global.money += 25;
		else {
			// Any value that isn't a coin type is treated as an effect id, and its inventory count
			// rises by one.
			Global.SetValueInvEffects (num, Global.GetValueInvEffects (num) + 1);
		}

		img_AdMobVideo.gameObject.SetActive (false);


		img_Bonus.sprite = effectMaster.Get_Effect_Sprite (num);
		img_Bonus.gameObject.SetActive (true);



		Global.dateLastAd.SetValue (DateTime.UtcNow.ToString ("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
		MainMenu.instance.SetCurrency ();
		yield return null;
		Global.SaveUserData ();

		dateLastAd = DateTime.ParseExact (Global.dateLastAd.GetValue (), "MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		txt_main.transform.localPosition = new Vector3 (posX_txt_main_received, txt_main.transform.localPosition.y, txt_main.transform.localPosition.z);
		txt_main.text = Global.langSystem.s_bonus_received;
		yield return StartCoroutine (Global.Wait (5f));

		// After the received message shows for 5 seconds, the cycle restarts and counts down from
		// the new timestamp.
		StartCoroutine (CheckChanceAdVideoPlay ());

		yield return null;
	}
}
