/*
 * Runs the in-game HUD and the overlays drawn over play: lives, score and combo counters, the
 * start-of-level banner, the countdown, the tutorial window and the win, game-over and last-chance
 * screens. The win, game-over and last-chance screens all reuse one pause_BG object and differ
 * only by the window number handed to PauseMenuGame.OpenWindow. The level banner and the countdown
 * coroutine both write Global.numActivePage, setting it to GamePlaying when they end, so other
 * scripts can tell which screen is in front.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoUI : MonoBehaviour {

	public GameObject blackScreen;

	public Image darkColor;
	public Image mainBorder;
	public Text txt_Chapter_Level;
	public Text txt_Main;

	public GameObject lives;
	public Text txt_Lives;
	public Text txt_Score;
	public GameObject listEffects;
	public GameObject btn_pause;
	public GameObject pause_BG;
	public GameObject joystick;

	public GameObject combo;
	public Text txt_Combo;
	public Text txt_X;

//	First run
	public GameObject firstRun;

	public Text txt_Counting;
	public AnimationClip[] clipsLives = new AnimationClip[2];

	public GameObject listEffect_main;
	public GridLayoutGroup listEffect_content;

	public Tutorial tutorial;

	/// <summary>
	/// The scene opens with only the dark overlay shown and its animator running; pause, joystick,
	/// countdown and tutorial all start hidden.
	/// </summary>
	void Start() {
		darkColor.gameObject.SetActive (true);
		darkColor.GetComponent<Animator> ().enabled = true;

		pause_BG.SetActive (false);
		joystick.SetActive (false);

		txt_Counting.gameObject.SetActive (false);

		tutorial.gameObject.SetActive(false);
	}

//	ANIMATIONS
	public void ShowBlackScreen(bool b){
		if (b) {
			blackScreen.SetActive (b);

			// Stopping the animation first keeps a fade still in progress from overwriting the
			// opaque black set next.
			blackScreen.GetComponent<Animation> ().Stop ();
			blackScreen.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 1f);
			blackScreen.GetComponent<Image> ().enabled = true;
		} else {
			// Hiding only plays the attached clip; the object itself stays active, so what the
			// player sees depends on that clip.
			blackScreen.GetComponent<Animation> ().Play ();
		}
	}

	public void ShowCountingAnim(){
		StartCoroutine (ShowCounting());
	}
	//	показываем анимации обратного отсчета
	public IEnumerator ShowCounting(){
		Global.numActivePage = Consts.ActivePage.Counting;

		txt_Counting.gameObject.SetActive (true);
		// "3" is shown one frame before the loop starts, so the text is never blank when it first
		// appears.
		txt_Counting.text = 3 + "";
		yield return null;

		for (int i = 3; i >= 1; i--) {
			// Dropping "anim" to false for one frame before setting it true gives the Animator a
			// false-to-true change for every number, so each number of 3, 2, 1 plays its
			// animation.
			txt_Counting.GetComponent<Animator> ().SetBool ("anim", false);
			yield return null;
			txt_Counting.GetComponent<Animator> ().SetBool ("anim", true);
			txt_Counting.text = "" + i;
			yield return Global.Wait (1);
		}
		txt_Counting.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		// Game time resumes only after the last number's wait, about three seconds after the
		// countdown starts.
		Time.timeScale = 1;
	
		txt_Counting.gameObject.SetActive (false);
		Global.numActivePage = Consts.ActivePage.GamePlaying;

		yield return null;
	}

	public void SetVisiblePause_BG(bool b){
		pause_BG.SetActive (b);
	}

	//	WinningBackground
	public void ShowWinner_BG(bool b){
		// Window 2 in PauseMenuGame; passing false hides pause_BG whichever of the windows 2, 3 or
		// 4 it is showing.
		pause_BG.SetActive (b);

		if (b)
			pause_BG.GetComponent<PauseMenuGame> ().OpenWindow (2);
	}

	//	GameOverBackground
	public void ShowGameOver_BG(bool b){
		pause_BG.SetActive (b);

		if (b) {
			pause_BG.GetComponent<PauseMenuGame> ().OpenWindow (3);
		}
	}

	public void ShowLastChance_BG(bool b){
		pause_BG.SetActive (b);

		if (b) {
			pause_BG.GetComponent<PauseMenuGame> ().OpenWindow (4);
		}
	}

	public void ShowFirstRun(bool b){
		// With true the black screen turns opaque black at once; with false firstRun is hidden
		// while the black screen plays its clip.
		ShowBlackScreen (b);
		firstRun.SetActive (b);
	}

	public void ShowStartLevel(string numChapter, string numLevel){
		darkColor.gameObject.SetActive (true);

		// "Hide" false keeps the animator showing the overlay; Hide_ShowStartLevel sets it true to
		// fade it out.
		darkColor.GetComponent<Animator> ().SetBool ("Hide", false);
		darkColor.color = new Color (0, 0, 0, 0.7f);
		darkColor.enabled = true;

		mainBorder.gameObject.SetActive (true);

		txt_Chapter_Level.gameObject.SetActive (true);
		txt_Main.gameObject.SetActive (true);

		// With the default strings, chapter 2 level 5 gives "Chapter 2" and "Level 5" on two
		// lines.
		txt_Chapter_Level.text = Global.langSystem.s_chapter + " " + numChapter + "\n" + Global.langSystem.s_level + " " + numLevel;
		txt_Main.text = Global.langSystem.s_tapToStartGame;
	}

	public void ShowTutorialLevel(){
		darkColor.gameObject.SetActive (true);

		darkColor.GetComponent<Animator> ().SetBool ("Hide", false);
		darkColor.color = new Color (0, 0, 0, 0.7f);
		darkColor.enabled = true;

		mainBorder.gameObject.SetActive (true);

		txt_Chapter_Level.gameObject.SetActive (true);
		txt_Main.gameObject.SetActive (true);

		txt_Chapter_Level.text = Global.langSystem.s_tutorial;
		txt_Main.text = Global.langSystem.s_tapToStartGame;
	}

	public void ShowTutorial(int pageNum){
		darkColor.gameObject.SetActive (true);
		darkColor.GetComponent<Animator> ().SetBool ("Hide", false);
		darkColor.enabled = true;
		darkColor.color = new Color (0, 0, 0, 0.7f);

		tutorial.gameObject.SetActive(true);

		tutorial.OpenWindow (pageNum);
	}
	public void ShowTutorial_AsCoroutine(int pageNum, float t){
		StartCoroutine (ShowTutorial (pageNum, t));
	}
	public IEnumerator ShowTutorial(int pageNum, float t){
		// The page number is recorded at once, before the delay t, even though the window opens
		// only after it.
		GameMaster.instance.pageTutorial = pageNum;
		yield return Global.Wait (t);
		ShowTutorial (pageNum);
		yield return null;
	}

	public void HideTutorial(){
		// The overlay is turned off directly instead of through its "Hide" animation, which is why
		// ShowTutorial turns it back on and resets its colour.
		darkColor.gameObject.SetActive (false);
		tutorial.gameObject.SetActive(false);
	}

	public void ShowStartLevel(int numChapter, int numLevel){
		ShowStartLevel ("" + numChapter, "" + numLevel);
	}

	public void Hide_ShowStartLevel(){
		darkColor.GetComponent<Animator> ().SetBool ("Hide", true);
		mainBorder.gameObject.SetActive (false);

		txt_Chapter_Level.gameObject.SetActive (false);
		txt_Main.gameObject.SetActive (false);

		// Play is marked as running here without starting the countdown.
		Global.numActivePage = Consts.ActivePage.GamePlaying;
	}

//	HUD LiveLost LiveGain
	public void Lives(int value){
		txt_Lives.text = "" + value;
	}

	public void LivesAnim(int a){
		// a picks one of the two clips in clipsLives, so only 0 or 1 is in range.
		lives.GetComponent<Animation> ().clip = clipsLives [a];
		lives.GetComponent<Animation> ().Play ();
	}

	public void Score(int value){
		txt_Score.text = "" + value;
	}

//	показываем до какого числа был комбо в последний раз
	public void Combo(int value) {
		// For 1 or less the number is blanked and the X hidden, but the animation still plays; a
		// combo of 4 shows "4" with the X.
		txt_X.gameObject.SetActive (value > 1 ? true : false);
		txt_Combo.text = value > 1? "" + value : "";
		combo.GetComponent<Animation> ().Play ();
	}
}
