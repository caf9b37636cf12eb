/*
 * Drives the whole game flow as a singleton: a status machine (preloading, intro, directions,
 * playing, died, game over, ads, video reward) that swaps UI panels through their MyAnimations
 * components, keeps score and diamond counts, and stores them in PlayerPrefs. Update first runs
 * the two preloading steps, then takes one queued input location per frame. That input goes to
 * myDelegate_HandleInput while playing or on directions; on other screens a touch-up is only used
 * to leave the video-reward screen. Button handlers set myIgnoreNextTouchUp so the same tap is not
 * handled again by Update, and Update clears the flag at the end of every frame. MyChangeStatus is
 * the single place where screens change, the best score is updated and prefs are saved at game
 * over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// Inheriting Singleton&lt;MyGameManager&gt; provides the Instance that MyPlayerManager and
/// _MyShow_TimeBonus reach this object through.
/// </summary>
public class MyGameManager : Singleton<MyGameManager> {

	/// <summary>
	/// Only read in MyLoadPrefs and written in MySavePrefs under the key "Cool Down Timer"; nothing
	/// else in this class changes it.
	/// </summary>
	public float myCoolDownTimer;

	public MyGameMode myGameMode;
	public enum MyGameMode {
		Challenge,
		Endless
	};

	public delegate void MyDelegate_GameStatusChanged (MyGameStatus status);
	/// <summary>
	/// Called at the very end of MyChangeStatus with the final status, which is Directions when a
	/// Playing request was redirected.
	/// </summary>
	public MyDelegate_GameStatusChanged myDelegate_GameStatusChanged;

	public delegate void MyDelegate_HandleInput (MyInput input, MyInput.MyLocation location);
	/// <summary>
	/// When this returns true, MyChangeStatus turns a request for Playing into Directions.
	/// </summary>
	public delegate bool MyDelegate_ShouldShowDirectionsAfterIntro ();

	public MyDelegate_ShouldShowDirectionsAfterIntro myDelegate_ShouldShowDirectionsAfterIntro;
	/// <summary>
	/// Update calls this without a null check whenever the status is Playing or Directions and
	/// input is queued, so it must be assigned before either status is reached.
	/// </summary>
	public MyDelegate_HandleInput myDelegate_HandleInput;

	/// <summary>
	/// Its default value is the first member, PreloadingStart, which makes Update begin with
	/// MyPreloadStart.
	/// </summary>
	public MyGameStatus myGameStatus;
	public enum MyGameStatus {
		PreloadingStart,
		PreloadingEnd,
		Intro,
		Directions,
		ShowingAd,
		ShowingVideoReward,
		Playing,
		Died,
		GameOver
	};
		
	public GameObject myUI_Canvas;
	public GameObject myUI_Preloading;
	public GameObject myUI_Intro;
	public GameObject myUI_Directions;
	public GameObject myUI_Playing;
	public GameObject myUI_Died;
	public GameObject myUI_GameOver;
	public GameObject myUI_VideoReward;
	public Text myShadowStatusText;

	public MyAnimations myAnimations_Preloading;
	public MyAnimations myAnimations_Intro;
	public MyAnimations myAnimations_Directions;
	public MyAnimations myAnimations_Playing;
	public MyAnimations myAnimations_Died;
	public MyAnimations myAnimations_GameOver;
	public MyAnimations myAnimations_VideoReward;

	public Light myDirectionalLight;

	public GameObject myVideoRewardParticleSystem;

	public GameObject myTimeBonus;
	public GameObject myTimeBonus_DiamondHit;

	public int myNumGamesPlayedForAds;

	/// <summary>
	/// Recomputed every Update: the value goes 0 to 1 and back over two seconds, and
	/// myDiamondVertical maps it onto 0 to 0.5, e.g. Time.time 1.3 gives PingPong 0.7 and a
	/// vertical offset of 0.35.
	/// </summary>
	public float myDiamondLerp = 0.0f;
	public float myDiamondVertical = 0.0f;

	public MyInput myInput;
	public MySound mySound;

	public Font myFont;
	public Font myFontBold;

	public Color myColorText;
	public Color myColorTextShadow;
	public Color myColorBallChoice;
	public Color myColorBackground;
	public Color myDarkTextColor;

	public Vector2 myTextShadowDistance;

	public GameObject myButtonShare;
	public GameObject myButtonUnlockAll;
	public GameObject myButtonRemoveAds;
	public GameObject myButtonRestoreIAP;
	public GameObject myButtonShadowsOnOff;

	public bool myDarkMode;

	public Sprite myShadowsOffSprite;
	public bool myShadowsAreOff;

	public int myDiamondsCollected;
	/// <summary>
	/// Not serialized, so no inspector value applies; the value always comes from PlayerPrefs in
	/// MyLoadPrefs.
	/// </summary>
	[System.NonSerialized]
	public int myBestScore;
	public int myGamesPlayed;

	public Text myText_Intro_Title;
	public Text myText_Intro_BestScore;
	public Text myTextScoreGameOver;
	public Text myTextDiamonds;
	public Text myTextScore;
	public Text myTextYouDied;
	public Text myTextYouDiedReason;

	public Button myButton_Intro_Play;
	public Button myButton_Sound;
	public Button myButton_Leaderboard;

	public bool myTestingMode = false;

	public bool myBadBlocksMisaligned = false;

	public MyCommon myCommon;

	public int myScore;

	/// <summary>
	/// Set by every button handler that calls MyCommonButtonActions and cleared at the end of each
	/// Update, so a touch-up in the same frame as a button press does not also trigger the generic
	/// screen-tap handling.
	/// </summary>
	bool myIgnoreNextTouchUp = false;

	public float distance = 25f;

	/// <summary>
	/// Caches sibling components and the MyAnimations on each UI panel root; every panel object
	/// must carry a MyAnimations component or the later MyAnimateIn/Out calls fail.
	/// </summary>
	void Awake() {
		

		mySound = GetComponent<MySound> ();

		myInput = GetComponent<MyInput> ();
		myCommon = GetComponent<MyCommon> ();

		myAnimations_Died = myUI_Died.GetComponent<MyAnimations> ();
		myAnimations_Directions = myUI_Directions.GetComponent<MyAnimations> ();
		myAnimations_GameOver = myUI_GameOver.GetComponent<MyAnimations> ();
		myAnimations_Intro = myUI_Intro.GetComponent<MyAnimations> ();
		myAnimations_Playing = myUI_Playing.GetComponent<MyAnimations> ();
		myAnimations_Preloading = myUI_Preloading.GetComponent<MyAnimations> ();
		myAnimations_VideoReward = myUI_VideoReward.GetComponent<MyAnimations> ();

		myUI_Preloading.SetActive (true);
	}

	void Start () {
		myUI_Canvas.SetActive (true);
		myUI_Intro.SetActive (true);

		myButtonUnlockAll.SetActive (false);
		myButtonRemoveAds.SetActive (false);
		myButtonRestoreIAP.SetActive (false);
		myButtonShadowsOnOff.SetActive (true);

		MyLoadPrefs ();
		MySetShadowsOnOffButtonStatus ();
	}

	/// <summary>
	/// PlayerPrefs.GetInt and GetFloat return 0 for keys that were never saved, so a first run
	/// starts with zero games, diamonds and best score; the key strings must match MySavePrefs
	/// exactly.
	/// </summary>
	void MyLoadPrefs () {

		myNumGamesPlayedForAds = PlayerPrefs.GetInt ("Num Games Played For Ads");
		myDiamondsCollected = PlayerPrefs.GetInt ("Diamonds Collected");
		myGamesPlayed = PlayerPrefs.GetInt ("Games Played");
		myBestScore = PlayerPrefs.GetInt ("Best Score");
		myCommon.myRemoveAdsPurchased = PlayerPrefsX.GetBool ("Remove Ads Purchased");
		myCommon.myUnlockAllPurchased = PlayerPrefsX.GetBool ("Unlock All Purchased");
		myShadowsAreOff = PlayerPrefsX.GetBool ("Shadows Off");

		myCoolDownTimer = PlayerPrefs.GetFloat ("Cool Down Timer");

	}

	/// <summary>
	/// Runs on quit, on pause and at every game over: it writes all counters and flags, flushes
	/// them with PlayerPrefs.Save, then reports the stored best score through myCommon.
	/// </summary>
	public void MySavePrefs () {
	
		PlayerPrefs.SetInt ("Num Games Played For Ads", myNumGamesPlayedForAds);
		PlayerPrefs.SetInt ("Diamonds Collected", myDiamondsCollected);
		PlayerPrefs.SetInt ("Games Played", myGamesPlayed);
		PlayerPrefs.SetInt ("Best Score", myBestScore);
		PlayerPrefsX.SetBool ("Remove Ads Purchased", myCommon.myRemoveAdsPurchased);
		PlayerPrefsX.SetBool ("Unlock All Purchased", myCommon.myUnlockAllPurchased);
		PlayerPrefsX.SetBool ("Shadows Off", myShadowsAreOff);

		PlayerPrefs.SetFloat ("Cool Down Timer", myCoolDownTimer);

		PlayerPrefs.Save();

		myCommon.MyGameCenter_ReportScore (myBestScore);

	}

	void OnApplicationQuit () {
		MySavePrefs ();
	}

	/// <summary>
	/// Only saves when the application is being paused; resuming passes false and does nothing.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			MySavePrefs ();
		}
	}

	/// <summary>
	/// Applies myShadowsAreOff to three places at once: button sprite, status text and light
	/// shadows; a null overrideSprite makes the Image fall back to its own sprite.
	/// </summary>
	void MySetShadowsOnOffButtonStatus () {

		if (myShadowsAreOff) {

			myButtonShadowsOnOff.GetComponent<Image> ().overrideSprite = myShadowsOffSprite;
			myShadowStatusText.text = "SHADOWS ARE OFF";
			myDirectionalLight.shadows = LightShadows.None;

		} else {

			myButtonShadowsOnOff.GetComponent<Image> ().overrideSprite = null;
			myShadowStatusText.text = "SHADOWS ARE ON";
			myDirectionalLight.shadows = LightShadows.Hard;

		}

	}

	/// <summary>
	/// Shared by the button handlers: plays the click sound, clears queued input and sets the flag
	/// that makes Update skip this frame's touch-up.
	/// </summary>
	void MyCommonButtonActions () {
		mySound.MyPlaySound (mySound.myAudioButton);
		myIgnoreNextTouchUp = true;
		myInput.MyClearInputQueue ();
	}

	public void MyButtonAction_ShadowsOnOff () {
		MyCommonButtonActions ();
		myShadowsAreOff = !myShadowsAreOff;
		MySetShadowsOnOffButtonStatus ();
		myShadowStatusText.GetComponent<MyText> ().MyAppearThenFadeOut ();
	}

	/// <summary>
	/// Unlike the other handlers it skips MyCommonButtonActions and acts only while on the
	/// game-over screen.
	/// </summary>
	public void MyButtonAction_Continue () {
		if (myGameStatus == MyGameStatus.GameOver) {
			MyChangeStatus (MyGameStatus.Intro, true);
		}
	}
	public void MyButtonAction_RemoveAds () {
		MyCommonButtonActions ();
	}

	public void MyButtonAction_UnlockAll () {
		MyCommonButtonActions ();
	}

	public void MyButtonAction_RestoreInAppPurchase () {
		MyCommonButtonActions ();
	}

	public void MyButtonAction_Help () {
		MyCommonButtonActions ();
		MyChangeStatus (MyGameStatus.Directions, true);
	}

	public void MyButtonAction_Retry () {
		MyCommonButtonActions ();
		MyChangeStatus (MyGameStatus.Intro, true);
	}

	public void MyButtonAction_Share () {
		MyCommonButtonActions ();
		myCommon.MyShare_Score (myScore);
	}

	public void MyButtonAction_Rate () {
		MyCommonButtonActions ();
		myCommon.MyRate ();
	}

	public void MyButtonAction_Play () {
		MyCommonButtonActions ();
		myGameMode = MyGameMode.Challenge;
		MyChangeStatus (MyGameStatus.Playing, true);
	}

	public void MyButtonAction_PlayEndless () {
		MyCommonButtonActions ();
		myGameMode = MyGameMode.Endless;
		MyChangeStatus (MyGameStatus.Playing, true);
	}

	public void MyButtonAction_EndGame () {
		MyCommonButtonActions ();
		MyChangeStatus (MyGameStatus.GameOver, true);
	}

	/// <summary>
	/// Counts a finished game for ads before going to Intro, where MyChangeStatus also asks
	/// myCommon to show an interstitial.
	/// </summary>
	public void MyButtonAction_Home () {
		MyCommonButtonActions ();
		myCommon.MyIncrementNumGamesPlayedForAds ();
		MyChangeStatus (MyGameStatus.Intro, true);
	}

	public void MyButtonAction_Facebook () {
		MyCommonButtonActions ();
		myCommon.MyOpenFacebook ();
	}


	public void MyButtonAction_Twitter () {
		MyCommonButtonActions ();
		myCommon.MyOpenTwitter ();
	}

	public void MyButtonAction_Leaderboard () {
		MyCommonButtonActions ();
		myCommon.MyButtonAction_Leaderboard ();
	}

	/// <summary>
	/// Only hides the bonus object; MyHide_TimeBonus also stops its particle system.
	/// </summary>
	public void MyReset_TimeBonus () {
		myTimeBonus.SetActive (false);
	}
	public void MyHide_TimeBonus () {
		myTimeBonus.SetActive (false);
		ParticleSystem diamondParticleSystem = myTimeBonus_DiamondHit.GetComponent <ParticleSystem> ();
		diamondParticleSystem.Stop ();
	}
		
	/// <summary>
	/// The coroutine runs on the MovementEffects Timing scheduler, which is why it returns
	/// IEnumerator&lt;float&gt;.
	/// </summary>
	public void MyShow_TimeBonus () {
		MovementEffects.Timing.RunCoroutine (_MyShow_TimeBonus ());
	}

	/// <summary>
	/// Each call adds one diamond, shows the bonus for two seconds and then hides it; stopping
	/// before playing restarts the particle burst even if it is still running.
	/// </summary>
	IEnumerator<float> _MyShow_TimeBonus () {
		
		MyGameManager.Instance.mySound.MyPlaySound (MyGameManager.Instance.mySound.myAudioTimeBonus);

		ParticleSystem diamondParticleSystem = myTimeBonus_DiamondHit.GetComponent <ParticleSystem> ();

		myTimeBonus.SetActive (true);
		diamondParticleSystem.Stop ();
		diamondParticleSystem.Play ();
		myDiamondsCollected++;
		yield return Timing.WaitForSeconds (2f);
		MyHide_TimeBonus ();

	}

	/// <summary>
	/// Turns every panel on while the status is PreloadingStart; because frameCount is 1 on the
	/// first frame, this repeats on frame one and only switches to PreloadingEnd from frame two, so
	/// MyPreloadEnd runs on the next Update.
	/// </summary>
	void MyPreloadStart () {

		myUI_Intro.SetActive (true);
		myUI_Directions.SetActive (true);
		myUI_Playing.SetActive (true);
		myUI_Died.SetActive (true);
		myUI_GameOver.SetActive (true);
		myUI_VideoReward.SetActive (true);

		if (Time.frameCount > 1) {
			myGameStatus = MyGameStatus.PreloadingEnd;
		}
	}

	/// <summary>
	/// Hides every panel except Intro and sets Intro directly, so unlike MyChangeStatus it sends no
	/// status notification and requests no interstitial.
	/// </summary>
	void MyPreloadEnd () {	
		myUI_Preloading.SetActive (false);
		myUI_Intro.SetActive (true);
		myUI_Directions.SetActive (false);
		myUI_Playing.SetActive (false);
		myUI_Died.SetActive (false);
		myUI_GameOver.SetActive (false);
		myUI_VideoReward.SetActive (false);
		myGameStatus = MyGameStatus.Intro;
	}

	/// <summary>
	/// Runs every Update and after an unlock; the game-over text uses rich-text size tags around
	/// both numbers.
	/// </summary>
	public void MyUpdateScoreText () {

		myTextYouDiedReason.text = "SCORE: " + myScore;
		myText_Intro_BestScore.text = "BEST: " + myBestScore;
		myTextScoreGameOver.text = "SPINS\n<size=30>" + myScore + "</size>\nBEST\n<size=30>" + myBestScore + "</size>";
		myTextScore.text = string.Empty + myScore;
		myTextDiamonds.text = string.Empty + myDiamondsCollected;

	}

	/// <summary>
	/// Shows the video-reward screen, adds 20 diamonds and plays the bonus sound.
	/// </summary>
	public void MyGetVideoReward () {
		myInput.MyClearInputQueue ();
		MyChangeStatus (MyGameStatus.ShowingVideoReward, true);
		myDiamondsCollected += 20;
		mySound.MyPlaySound (MyGameManager.Instance.mySound.myAudioTimeBonus);
	}

	/// <summary>
	/// Does the same as MyGetVideoReward: reward screen, 20 diamonds, bonus sound.
	/// </summary>
	public void MyAdmob_GetVideoReward (int rewards) {
		myInput.MyClearInputQueue ();
		MyChangeStatus (MyGameStatus.ShowingVideoReward, true);
		myDiamondsCollected += 20;
		mySound.MyPlaySound (MyGameManager.Instance.mySound.myAudioTimeBonus);
	}

	/// <summary>
	/// Clears queued input, then animates out every screen except video reward, and
	/// animates the target screen in. Listeners are told last with the final status.
	/// </summary>
	public void MyChangeStatus (MyGameStatus status, bool animated) {

		myInput.MyClearInputQueue ();

		// The delegate is evaluated before the status test, so it is called on every status
		// change, not only on requests for Playing.
		if (myDelegate_ShouldShowDirectionsAfterIntro != null) {
			if (myDelegate_ShouldShowDirectionsAfterIntro () && status == MyGameStatus.Playing) {
				status = MyGameStatus.Directions;
			}
		}
		myGameStatus = status;

		// All five main screens are animated out before the target is animated in; the
		// video-reward panel is not among them, so the Intro branch switches it off directly.
		myAnimations_Intro.MyAnimateOut ();

		myAnimations_Playing.MyAnimateOut ();
		myAnimations_Died.MyAnimateOut ();
		myAnimations_GameOver.MyAnimateOut ();
		myAnimations_Directions.MyAnimateOut ();

		// Each return to Intro zeroes the score, re-allows interstitials and asks myCommon to show
		// one.
		if (status == MyGameStatus.Intro) {
			myUI_VideoReward.SetActive (false);
			myCommon.myAds_InterstitialCanShow = true;
			myScore = 0;
			myAnimations_Intro.MyAnimateIn (animated);
			myCommon.MyAds_ShowInterstitial ();
		}

		if (status == MyGameStatus.Directions) {
			myAnimations_Directions.MyAnimateIn (animated);
		}

		// Interstitials are blocked for as long as the game is being played.
		if (status == MyGameStatus.Playing) {
			myAnimations_Playing.MyAnimateIn (animated);
			myCommon.myAds_InterstitialCanShow = false;
		}

		if (status == MyGameStatus.Died) {
			myAnimations_Died.MyAnimateIn (animated);
		}

		if (status == MyGameStatus.ShowingVideoReward) {
			myAnimations_VideoReward.MyAnimateIn (animated);
			myVideoRewardParticleSystem.GetComponent <ParticleSystem> ().Play ();
		}

		if (status == MyGameStatus.GameOver) {
			
			// Only Challenge mode touches the best score and the heading; Endless leaves both
			// unchanged. With score 12 and best 10 the best becomes 12 and "NEW RECORD!" shows;
			// with 10 and 10 the strict comparison gives "TIME'S UP!".
			if (myGameMode == MyGameMode.Challenge) {
				if (myScore > myBestScore) {
					myBestScore = myScore;
					myTextYouDied.text = "NEW RECORD!";
				} else {
					myTextYouDied.text = "TIME'S UP!";
				}
			}

			myAnimations_GameOver.MyAnimateIn (animated);
			// The games-played count and the ads counter both rise before the save, so they are
			// stored together with the new best score.
			myGamesPlayed++;
			myCommon.MyIncrementNumGamesPlayedForAds ();
			MySavePrefs ();
		}

		if (myDelegate_GameStatusChanged != null) {
			myDelegate_GameStatusChanged (status);
		}
	}

	void Update () {

		// Frame rate and vsync are applied again every frame.
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 1;

		float lerpRange = 1f;
		float animationOffSet = 0.5f;
		myDiamondLerp = Mathf.PingPong (Time.time, lerpRange) / lerpRange;
		myDiamondVertical = Mathf.Lerp (0f, animationOffSet, myDiamondLerp); 

		if (myGameStatus == MyGameStatus.PreloadingStart) {
			MyPreloadStart ();
		} else if (myGameStatus == MyGameStatus.PreloadingEnd) {
			MyPreloadEnd ();
		}

		myInput.MyUpdate ();
		// Only one queued location is consumed per frame; any others wait for later frames unless
		// a status change clears the queue.
		MyInput.MyLocation myLocation = myInput.MyGetAndClearFirstQueueItem ();
		// Input is ignored while an ad is showing; None means the queue was empty.
		if (myGameStatus != MyGameStatus.ShowingAd &&
			myLocation != MyInput.MyLocation.None) {
			
			bool touchUp = myInput.MyInputIsAnywhere_TouchUp (myLocation);

			if (myGameStatus == MyGameStatus.Playing || myGameStatus == MyGameStatus.Directions) {
				myDelegate_HandleInput (myInput, myLocation);
			} else { //Game is somewhere else

				// Outside play, only a touch-up counts, and only when no button handler ran this
				// frame.
				if (touchUp && !myIgnoreNextTouchUp) {
					
					mySound.MyPlaySound (mySound.myAudioButton);

					if (myGameStatus == MyGameStatus.ShowingVideoReward) {
						MyChangeStatus (MyGameStatus.Intro, true);
					}
				}

			}
		}

		// Cleared after input handling, so the flag only suppresses the frame in which a button
		// was pressed.
		myIgnoreNextTouchUp = false;

		MyUpdateScoreText ();

	}

	/// <summary>
	/// Closing either kind of ad returns to Intro without animation.
	/// </summary>
	public void MyAdClosed_RewardedVideo () {
		MyChangeStatus (MyGameStatus.Intro, false);
	}

	public void MyAdClosed_Interstitial ()
	{
		MyChangeStatus (MyGameStatus.Intro, false);
	}

	/// <summary>
	/// Entering ShowingAd makes Update drop all input until an ad-closed callback changes the
	/// status.
	/// </summary>
	public void MyAdOpened () {
		myInput.MyClearInputQueue ();
		MyChangeStatus (MyGameStatus.ShowingAd, true);
	}

}
