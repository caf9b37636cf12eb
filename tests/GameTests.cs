/*
 * Drives the main scene through the SceneTest harness, with one fact per game job. Each fact steps
 * host frames and runs scripted commands (taps, swipes, clicks, sliders, keys), then asserts on
 * the manager, the cube, the ball carousel, prefs and host output. Every fact starts from a reset
 * host and empty prefs, so any prefs a fact needs are written before StartGame. Restart, or
 * Host.Reset followed by StartGame, is how a fact checks what survives a relaunch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Status = MyGameManager.MyGameStatus;

/// <summary>The game's jobs G1–G16, through the main scene as the example sets it up.</summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// The carousel has no "selected index" to read, so the centred ball is found as the choice
	/// whose world x is nearest zero, wherever the snap left it.
	/// </summary>
	static MyBallChoice Centred() => Players.myBallChoices.OrderBy(b => Mathf.Abs(b.transform.position.x)).First();
	/// <summary>
	/// The name of the player the game has put in play, compared below with names stored under
	/// "Unlocked Players".
	/// </summary>
	static string Played() => Players.myPlayerData.MySelectedPlayer();

	[Fact]
	public void G1_LaunchPreloadsEveryScreenThenShowsTheIntro()
	{
		// MainScene.Start and explicit frames are used instead of StartGame so that the preloading
		// state can be seen. After two frames every screen is still active, and the third frame
		// hides them and enters Intro.
		MainScene.Start();
		Host.Frame(2);
		Assert.Equal(Status.PreloadingEnd, Manager.myGameStatus);
		Assert.True(Manager.myUI_GameOver.activeSelf && Manager.myUI_Directions.activeSelf && Manager.myUI_VideoReward.activeSelf);

		Host.Frame();
		Assert.Equal(Status.Intro, Manager.myGameStatus);
		Assert.False(Manager.myUI_Preloading.activeSelf || Manager.myUI_GameOver.activeSelf || Manager.myUI_Playing.activeSelf);
		// With empty prefs the best score and gem count both start at zero.
		Assert.Equal("BEST: 0", Manager.myText_Intro_BestScore.text);
		Assert.Equal("0", Manager.myTextDiamonds.text);
		// The carousel builds one choice per content child, 32 of each, spaced 360 units apart.
		// The 2 is the decimal precision of the spacing check.
		Assert.Equal(32, Players.myBallChoices.Count);
		Assert.Equal(32, Players.myScrollSnapScript.myContent.childCount);
		Assert.Equal(360, Players.myBallChoices[1].transform.position.x - Players.myBallChoices[0].transform.position.x, 2);
		Assert.True(Cube.mySpinner_Standard.activeSelf);
		Assert.Equal(Color.black, Cube.mySpinner_Standard.GetComponent<MySpinner>().myMainPiece.GetComponent<MeshRenderer>().sharedMaterial.color);
	}

	[Fact]
	public void G2_TheCarouselSnapsToTheNearestBallOrScrollsToATappedOneAndPlaysItWhenUnlocked()
	{
		// Only "Gear" is unlocked before launch, so ball 1 can be played but ball 2 stays locked.
		PlayerPrefsX.SetStringArray("Unlocked Players", new[] { "Gear" });
		StartGame();

		// After the swipe and 300 frames of settling, ball 1 sits at x 0 and is scaled up to 1.2
		// while its neighbour shrinks to 0.8. Centring an unlocked ball plays it at once and swaps
		// the standard spinner for the Gear one.
		Run("swipe 540 660 300 660 40", "frames 300");
		MyBallChoice centred = Centred();
		Assert.Equal(1, centred.myBallNum);
		Assert.Equal(0, centred.transform.position.x, 0);
		Assert.Equal(1.2f, centred.transform.localScale.x, 3);
		Assert.Equal(0.8f, Players.myBallChoices[0].transform.localScale.x, 3);
		Assert.Equal("Gear", Played());
		Assert.True(Cube.mySpinner_Gear.activeSelf && !Cube.mySpinner_Standard.activeSelf);

		// Tapping a neighbour scrolls to it. Ball 2 shows its lock and is not played, so Gear
		// stays in play.
		Run("tap 900 660", "frames 120");
		Assert.Equal(2, Centred().myBallNum);
		Assert.True(Centred().myLock.activeSelf);
		Assert.Equal("Gear", Played());

		// Two tap-and-wait pairs step back two places from ball 2 to ball 0. Ball 0 plays as
		// "Black" without any unlock entry.
		Run("tap 180 660", "frames 120", "tap 180 660", "frames 120");
		Assert.Equal(0, Centred().myBallNum);
		Assert.Equal("Black", Played());
		Assert.True(Cube.mySpinner_Standard.activeSelf);
	}

	[Fact]
	public void G3_UnlockingSpendsTwoHundredGemsOrShakesWithFewer()
	{
		StartGame();
		// From ball 0 one tap centres ball 1, the locked Gear ball in this fact.
		Run("tap 900 660", "frames 120");
		// The unlock button shows one of two overlays by alpha: red while gems are short, green
		// once they suffice.
		CanvasRenderer green = Find<CanvasRenderer>("Unlock Green"), red = Find<CanvasRenderer>("Unlock Red");
		Assert.Equal(1f, red.GetColor().a);
		Assert.Equal(0f, green.GetColor().a);

		// 199 is one below the 200 price. The click takes nothing, plays the glitch sound and
		// shakes the button, and the ball stays locked.
		Manager.myDiamondsCollected = 199;
		Run("click ScrollObject MyButtonAction_Unlock", "frames 3");
		Assert.Equal(199, Manager.myDiamondsCollected);
		Assert.True(Manager.mySound.myAudioGlitch.isPlaying);
		Assert.True(Find<MyShake>("Unlock").myIsShaking);
		Assert.False(Players.MyBallIsUnlocked(1));

		// Raising gems to 250 flips the overlays within 30 frames without any click. The paid
		// unlock then leaves 250 - 200 = 50 gems, appends Gear to the saved array, hides green and
		// plays Gear.
		Manager.myDiamondsCollected = 250;
		Run("frames 30");
		Assert.Equal(1f, green.GetColor().a);
		Assert.Equal(0f, red.GetColor().a);
		Run("click ScrollObject MyButtonAction_Unlock", "frames 30");
		Assert.Equal(50, Manager.myDiamondsCollected);
		Assert.Contains("Gear", PlayerPrefsX.GetStringArray("Unlocked Players"));
		Assert.Equal(0f, green.GetColor().a);
		Assert.Equal("Gear", Played());
	}

	[Fact]
	public void G4_AChallengeRoundSpinsForThirtySecondsThenKeepsTheRecord()
	{
		StartGame();
		// A swipe straight after Play is ignored, and speed stays 0 until the 30-frame wait has
		// passed.
		Run("click GameManager MyButtonAction_Play", "swipe 140 1360 940 1360 10");
		Assert.Equal(0, Cube.myRotationSpeed);

		// The start sound plays first. The looping sound only takes over after 60 more frames.
		Run("frames 30", "swipe 140 1360 940 1360 10");
		Assert.True(Cube.myRotationSpeed < 0);
		Assert.True(Manager.mySound.myAudioSpinnerStart.isPlaying);
		Assert.False(Manager.mySound.myAudioSpinnerGoing.isPlaying);
		Run("frames 60");
		Assert.True(Manager.mySound.myAudioSpinnerGoing.isPlaying);
		Assert.StartsWith("SPINS ", Cube.myText_Spins.text);
		Assert.True(Cube.myRPM > 0);
		Assert.True(Cube.myRPM_Needle.transform.localEulerAngles.z > 0);
		// About 90 frames in, the 30-second countdown is below 29 and its text starts with "TIME
		// LEFT 2".
		Assert.True(Cube.myTimeValue < 29);
		Assert.StartsWith("TIME LEFT 2", Cube.myText_Time.text);
		// Speed is negative here, so a larger value 60 frames later means its magnitude has
		// shrunk: the spin is slowing.
		float speed = Cube.myRotationSpeed;
		Run("frames 60");
		Assert.True(Cube.myRotationSpeed > speed);

		// 1700 more frames finish the round. Any positive score beats the empty-prefs best of 0,
		// so it shows "NEW RECORD!", fills both SPINS and BEST in the game-over text, and is
		// stored in "Best Score".
		Run("frames 1700");
		int score = Manager.myScore;
		Assert.Equal(Status.GameOver, Manager.myGameStatus);
		Assert.True(score > 0);
		Assert.Equal("NEW RECORD!", Manager.myTextYouDied.text);
		Assert.Equal("SPINS\n<size=30>" + score + "</size>\nBEST\n<size=30>" + score + "</size>", Manager.myTextScoreGameOver.text);
		Assert.Equal(score, PlayerPrefs.GetInt("Best Score"));
		// The leaderboard click reports the stored score together with the leaderboard id.
		Run("click GameManager MyButtonAction_Leaderboard");
		Assert.Equal("Leaderboard: YOUR_LEADERBOARD_ID " + score, Host.Output.Last());

		// A second round with no swipe ends with "TIME'S UP!" and leaves the best unchanged.
		Run("click GameManager MyButtonAction_Continue", "click GameManager MyButtonAction_Play", "frames 1900");
		Assert.Equal("TIME'S UP!", Manager.myTextYouDied.text);
		Assert.Equal(score, Manager.myBestScore);
	}

	[Fact]
	public void G5_AnEndlessRoundHasNoCountdownAndLeavesTheBestScore()
	{
		// Best 7 is seeded before launch. After 2000 frames the endless round is still Playing
		// with no countdown shown, and ending it by hand records a score above 7 without touching
		// the best or the pref.
		PlayerPrefs.SetInt("Best Score", 7);
		StartGame();
		Run("click GameManager MyButtonAction_PlayEndless", "frames 30", "swipe 140 1360 940 1360 10", "frames 2000");
		Assert.Equal(Status.Playing, Manager.myGameStatus);
		Assert.False(Cube.myTimeObject.activeSelf);

		int score = Manager.myScore;
		Run("click GameManager MyButtonAction_EndGame");
		Assert.Equal(Status.GameOver, Manager.myGameStatus);
		Assert.True(score > 7);
		Assert.Equal(7, Manager.myBestScore);
		Assert.Equal(7, PlayerPrefs.GetInt("Best Score"));
	}

	[Fact]
	public void G6_TheSpinnerControlsTiltFlipDragAndSpeed()
	{
		StartGame();
		// 40 frames clear the 30-frame wait after Play.
		Run("click GameManager MyButtonAction_Play", "frames 40");

		// Half tilt turns the rotating parent to 90 degrees on x and moves it to z -4.5. The
		// slider goes back to 0 so the later checks run untilted.
		Run("slider TiltSlider 0.5", "frames 1");
		Assert.Equal(90, Cube.myRotatingParent.transform.localEulerAngles.x, 1);
		Assert.Equal(-4.5f, Cube.myRotatingParent.transform.localPosition.z, 3);
		Run("slider TiltSlider 0");

		// The flip is still running at frame 15 and done by frame 35. It leaves the flip container
		// upside down, its up vector at y -1.
		Run("click Cube MyButtonAction_Flip", "frames 15");
		Assert.True(Cube.myIsFlipping);
		Run("frames 20");
		Assert.False(Cube.myIsFlipping);
		Assert.True(Cube.myIsFlipped);
		Assert.Equal(-1, (Cube.myFlipContainer.transform.localRotation * Vector3.up).y, 3);

		// Full drag and minimum max RPM show as MAX 250 and DRAG 30s in the RPM text.
		Run("slider DragSlider 1", "slider MaxRPMSlider 0", "frames 1");
		Assert.Contains("(MAX 250 DRAG 30s", Cube.myText_RPM.text);
		Assert.True(Cube.myRotationSpeed > 24.9f);

		// Max speed fills the readout's time field and drives the looping sound at full volume.
		Run("click Cube MyButtonAction_MaxSpeed", "frames 60");
		Assert.Contains("TIME 1", Cube.myText_RPM.text);
		Assert.Equal(1f, Manager.mySound.myAudioSpinnerGoing.volume);
		Assert.True(Manager.mySound.myAudioSpinnerGoing.isPlaying);

		// The red LED material keeps changing colour while the spinner turns.
		Color before = Cube.myMaterial_LED_Red.color;
		Run("frames 20");
		Assert.NotEqual(before, Cube.myMaterial_LED_Red.color);

		// Reset zeroes the spin count and speed and stops the looping sound.
		Run("click Cube MyButtonAction_ResetSpins", "frames 1");
		Assert.Equal("SPINS 0", Cube.myText_Spins.text);
		Assert.Equal(0, Cube.myRotationSpeed);
		Assert.False(Manager.mySound.myAudioSpinnerGoing.isPlaying);
	}

	[Fact]
	public void G7_SoundOffIsSilentShowsItsSpriteAndIsKept()
	{
		StartGame();
		// The button-click source is captured first, so a Help click after sound-off can be
		// checked for silence.
		AudioSource click = Manager.mySound.myAudioButton;
		Run("click GameManager MyButtonAction_Sound");
		Assert.Same(Manager.mySound.mySpriteOff, Manager.mySound.myButtonSoundOnOff.GetComponent<Image>().overrideSprite);
		Run("click GameManager MyButtonAction_Help");
		Assert.False(click.isPlaying);

		// After a relaunch the off sprite is still shown and clicks stay silent, so the setting
		// was saved. Turning sound back on plays the click and clears the override sprite to null.
		Restart();
		Assert.Same(Manager.mySound.mySpriteOff, Manager.mySound.myButtonSoundOnOff.GetComponent<Image>().overrideSprite);
		Run("click GameManager MyButtonAction_Retry");
		Assert.False(Manager.mySound.myAudioButton.isPlaying);
		Run("click GameManager MyButtonAction_Sound");
		Assert.True(Manager.mySound.myAudioButton.isPlaying);
		Assert.Null(Manager.mySound.myButtonSoundOnOff.GetComponent<Image>().overrideSprite);
	}

	[Fact]
	public void G8_ShadowsToggleShowTheirStatusThenFadeAndAreKept()
	{
		StartGame();
		// Turning shadows off removes them from the light, swaps the button sprite and shows the
		// status text at full alpha, which fades to 0 within 150 frames.
		Run("click GameManager MyButtonAction_ShadowsOnOff", "frames 1");
		Assert.Equal(LightShadows.None, Manager.myDirectionalLight.shadows);
		Assert.Same(Manager.myShadowsOffSprite, Manager.myButtonShadowsOnOff.GetComponent<Image>().overrideSprite);
		Assert.Equal("SHADOWS ARE OFF", Manager.myShadowStatusText.text);
		Assert.Equal(1f, Manager.myShadowStatusText.color.a);
		Run("frames 150");
		Assert.Equal(0f, Manager.myShadowStatusText.color.a);

		// The off setting survives a relaunch, and toggling again restores hard shadows.
		Restart();
		Assert.Equal(LightShadows.None, Manager.myDirectionalLight.shadows);
		Run("click GameManager MyButtonAction_ShadowsOnOff");
		Assert.Equal(LightShadows.Hard, Manager.myDirectionalLight.shadows);
		Assert.Equal("SHADOWS ARE ON", Manager.myShadowStatusText.text);
	}

	[Fact]
	public void G9_KeyPPausesAndResumes()
	{
		StartGame();
		// P sets the time scale to 0, and Time.time then stays fixed across 10 frames. A second P
		// restores a scale of 1.
		Run("key P");
		Assert.Equal(0f, Time.timeScale);
		float time = Time.time;
		Run("frames 10");
		Assert.Equal(time, Time.time);
		Run("key P");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void G10_HelpRetryContinueAndHomeNavigate()
	{
		StartGame();
		// Help opens Directions. Retry returns to Intro within 60 frames and hides the directions
		// animation.
		Run("click GameManager MyButtonAction_Help");
		Assert.Equal(Status.Directions, Manager.myGameStatus);
		Assert.True(Manager.myAnimations_Directions.myTop.activeInHierarchy);

		Run("click GameManager MyButtonAction_Retry", "frames 60");
		Assert.Equal(Status.Intro, Manager.myGameStatus);
		Assert.False(Manager.myAnimations_Directions.myTop.activeInHierarchy);
		// Continue during a round keeps Playing. Home then returns to Intro with the ad counter at
		// 1.
		Run("click GameManager MyButtonAction_Play", "click GameManager MyButtonAction_Continue");
		Assert.Equal(Status.Playing, Manager.myGameStatus);
		Run("click GameManager MyButtonAction_Home");
		Assert.Equal(Status.Intro, Manager.myGameStatus);
		Assert.Equal(1, Manager.myNumGamesPlayedForAds);
		Assert.True(Manager.myAnimations_Intro.myTop.activeInHierarchy);

		// Continue from a finished round goes to Intro.
		Run("click GameManager MyButtonAction_Play", "click GameManager MyButtonAction_EndGame", "click GameManager MyButtonAction_Continue");
		Assert.Equal(Status.Intro, Manager.myGameStatus);
	}

	[Fact]
	public void G11_LinksAndTheLeaderboardReachTheHost()
	{
		StartGame();
		// The score is set directly so the share text can be checked for "42". The last five
		// output lines come back in click order: Share, Rate, Facebook, Twitter, Leaderboard.
		Manager.myScore = 42;
		Run("click GameManager MyButtonAction_Share", "click GameManager MyButtonAction_Rate",
			"click GameManager MyButtonAction_Facebook", "click GameManager MyButtonAction_Twitter", "click GameManager MyButtonAction_Leaderboard");
		// The store link is built from the app number on MyAppSpecific.
		string store = "https://play.google.com/store/apps/details?id=" + Manager.GetComponent<MyAppSpecific>().myAppNumber;
		string[] lines = Host.Output.TakeLast(5).ToArray();
		Assert.StartsWith("OpenURL: https://twitter.com/intent/tweet?text=I%20got%2042%20spins%20in%20", lines[0]);
		Assert.EndsWith(System.Uri.EscapeDataString(store), lines[0]);
		Assert.Equal("OpenURL: " + store, lines[1]);
		Assert.Equal("OpenURL: https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(store), lines[2]);
		Assert.StartsWith("OpenURL: https://twitter.com/intent/tweet?text=", lines[3]);
		Assert.Equal("Leaderboard: ", lines[4]);
	}

	[Fact]
	public void G12_AnInterstitialShowsOnceTheCountReachesThreeButNotWithRemoveAds()
	{
		StartGame();
		var statuses = new System.Collections.Generic.List<Status>();
		// The listener records every status change, which shows the ad detour the third Home
		// takes.
		Manager.myDelegate_GameStatusChanged += s => statuses.Add(s);
		Run("click GameManager MyButtonAction_Home", "click GameManager MyButtonAction_Home");
		// Two Home clicks raise the ad counter without showing an ad.
		Assert.Equal(0, Printed("Interstitial ad shown"));

		// The third Home shows the interstitial with its id and resets the counter to 0. That
		// click raises ShowingAd and then Intro twice.
		Run("click GameManager MyButtonAction_Home");
		Assert.Equal(1, Printed("Interstitial ad shown: YOUR_ADMOB_INTERSTITIAL_ID"));
		Assert.Equal(new[] { Status.Intro, Status.Intro, Status.ShowingAd, Status.Intro, Status.Intro }, statuses);
		Assert.Equal(Status.Intro, Manager.myGameStatus);
		Assert.Equal(0, Manager.myNumGamesPlayedForAds);

		// With remove-ads bought, three more Home clicks show no further ad, so the total stays at
		// 1.
		Manager.myCommon.myRemoveAdsPurchased = true;
		Run("click GameManager MyButtonAction_Home", "click GameManager MyButtonAction_Home", "click GameManager MyButtonAction_Home");
		Assert.Equal(1, Printed("Interstitial ad shown"));
	}

	[Fact]
	public void G13_ARewardedVideoGivesTwentyGemsAndClosesToTheIntro()
	{
		StartGame();
		// The reward adds 20 gems, updates the gem text, and shows the reward screen with its
		// particles.
		Run("click GameManager MyGetVideoReward", "frames 1");
		Assert.Equal(20, Manager.myDiamondsCollected);
		Assert.Equal(Status.ShowingVideoReward, Manager.myGameStatus);
		Assert.True(Manager.myAnimations_VideoReward.myTop.activeInHierarchy);
		Assert.True(Manager.myVideoRewardParticleSystem.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("20", Manager.myTextDiamonds.text);

		// Closing the ad returns to Intro and hides the reward screen.
		Run("click GameManager MyAdClosed_RewardedVideo");
		Assert.Equal(Status.Intro, Manager.myGameStatus);
		Assert.False(Manager.myUI_VideoReward.activeSelf);

		// The second reward path also adds 20 gems, giving 40. After one frame and a tap the game
		// is in Intro.
		Run("click GameManager MyAdmob_GetVideoReward 1");
		Assert.Equal(40, Manager.myDiamondsCollected);
		Run("frames 1", "tap 540 300");
		Assert.Equal(Status.Intro, Manager.myGameStatus);
	}

	[Fact]
	public void G14_ProgressComesBackAfterARestart()
	{
		// An int array of unlocked balls is seeded before launch. It is read back after relaunch
		// as players 7 and 9 unlocked and 8 locked.
		PlayerPrefsX.SetIntArray("Unlocked Balls", new[] { 1, 1, 0, 1 });
		StartGame();
		Run("click GameManager MyGetVideoReward", "click GameManager MyAdClosed_RewardedVideo", "click GameManager MyButtonAction_ShadowsOnOff");
		// The full round sets a best score, and the later unlock buys ball 1. The "pause" command
		// runs before the reset, which comes without the quit that Restart sends.
		Run("click GameManager MyButtonAction_Play", "frames 30", "swipe 140 1360 940 1360 10", "frames 1900");
		int best = Manager.myBestScore;
		Run("click GameManager MyButtonAction_Continue", "frames 150", "tap 900 660", "frames 120");
		Manager.myDiamondsCollected += 200;
		Run("click ScrollObject MyButtonAction_Unlock", "pause");
		int gems = Manager.myDiamondsCollected;

		// The relaunch must restore gems, best score, one game played, shadows off, and each
		// unlock.
		Host.Reset();
		StartGame();
		Assert.Equal(gems, Manager.myDiamondsCollected);
		Assert.Equal(best, Manager.myBestScore);
		Assert.Equal(1, Manager.myGamesPlayed);
		Assert.True(Manager.myShadowsAreOff);
		MyPlayerData data = Players.myPlayerData;
		Assert.True(data.MyPlayerIntIsUnlocked(1));
		Assert.True(data.MyPlayerIntIsUnlocked(7) && data.MyPlayerIntIsUnlocked(9));
		Assert.False(data.MyPlayerIntIsUnlocked(8));
	}

	[Fact]
	public void G15_DarkModeColoursButtonsAndGems()
	{
		// "Glow White" is unlocked so that scrolling to it plays it. Before that, the Play button
		// and the gem material are white.
		PlayerPrefsX.SetStringArray("Unlocked Players", new[] { "Glow White" });
		StartGame();
		Image play = Find<Image>("Play");
		Assert.Equal(Color.white, play.color);
		Assert.Equal(Color.white, Cube.myMaterial_Diamond.color);

		// MyScrollTo(15) moves the carousel directly. Playing Glow White turns on dark mode, which
		// recolours the button and gems with the dark text colour.
		Players.myScrollSnapScript.MyScrollTo(15);
		Run("frames 120");
		Assert.Equal("Glow White", Played());
		Assert.True(Manager.myDarkMode);
		Assert.Equal(Manager.myDarkTextColor, play.color);
		Assert.Equal(Manager.myDarkTextColor, Cube.myMaterial_Diamond.color);

		// A translucent button returns to white at half alpha when dark mode ends.
		play.GetComponent<MyButton>().myIsTranslucent = true;
		Players.myScrollSnapScript.MyScrollTo(0);
		Run("frames 120");
		Assert.Equal(new Color(1, 1, 1, 0.5f), play.color);
	}

	[Fact]
	public void G16_TheFPSReadoutShowsRateAndResolution()
	{
		StartGame();
		Run("frames 200");
		// After 200 frames the readout shows the host's 60 fps and its 1080 x 1920 screen at 60Hz.
		Assert.Equal("(60.0 fps) 1080 x 1920 @ 60Hz", Find<Text>("FPS").text);
	}
}
