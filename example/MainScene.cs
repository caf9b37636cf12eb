/*
 * Builds the whole main scene in code, so the game's scripts find the same objects and references
 * they would get from a saved scene. Start registers two scene builders with the host and loads
 * the loader, and MainScene is made by Build. Build makes the camera, light and event system, then
 * the game manager object with its five components, then the spinner under a Cube object, then a
 * canvas of full-screen panels, one per game state, each stored on MyGameManager. The helpers
 * build on one another: Make parents an object, Panel adds a sized RectTransform, and Label,
 * Button, Screen and Slider are all built from Panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// Does the host's part of the main scene: its objects and components, with every reference that
/// Unity's inspector would hold. Art is blank placeholders. The UI canvas is centred on the world
/// origin, one unit a pixel, on a 1080 x 1920 screen.
/// </summary>
public static class MainScene
{
	/// <summary>Registers the loader scene (one MySceneLoader) and "MainScene", and loads the loader.</summary>
	public static void Start()
	{
		Host.RegisterScene("Loader", () => new GameObject("Scene Loader", typeof(MySceneLoader)));
		Host.RegisterScene("MainScene", Build);
		Host.LoadScene("Loader");
	}

	/// <summary>
	/// Parents with worldPositionStays false, so the new object keeps its zero local position and
	/// sits on its parent's origin. With true, the stub's SetParent would hold the world position
	/// at the origin instead, so BG under BG Parent (at z 50) would end up at local z -50.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.SetParent(parent, false);
		return g;
	}

	/// <summary>A UI object: a RectTransform of the given size at (x, y) in its parent.</summary>
	static GameObject Panel(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
	{
		// RectTransform goes into the list so the GameObject constructor makes it the transform;
		// the other components are added after it. With the default centred anchors and pivot,
		// sizeDelta is the full size and (x, y) is the centre's offset from the parent's centre: a
		// 160 x 100 button at (-100, -700) spans x -180 to -20 and y -750 to -650.
		GameObject g = Make(name, parent, components.Append(typeof(RectTransform)).ToArray());
		var rt = (RectTransform)g.transform;
		rt.localPosition = new Vector3(x, y, 0);
		rt.sizeDelta = new Vector2(width, height);
		return g;
	}

	static Text Label(string name, Transform parent, float x, float y, string text = "")
	{
		// Every label is 600 x 80, whatever its text; the empty default leaves the text for
		// scripts to fill in.
		Text label = Panel(name, parent, x, y, 600, 80, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Button(string name, Transform parent, float x, float y)
	{
		// Buttons are 160 x 100 with Image, Button and MyButton, and are tagged MyUI like the
		// sliders and unlock buttons.
		GameObject button = Panel(name, parent, x, y, 160, 100, typeof(Image), typeof(Button), typeof(MyButton));
		button.tag = "MyUI";
		return button;
	}

	/// <summary>A screen with MyAnimations and one MyAnimate panel that comes in from the top.</summary>
	static Transform Screen(string name, Transform canvas, out GameObject screen)
	{
		// The screen and its inner panel both cover the whole 1080 x 1920 canvas. The caller gets
		// the screen through out, to store on MyGameManager, and the inner panel as the return
		// value, so every label and button of a screen is parented under the MyAnimate panel that
		// myTop points at.
		screen = Panel(name, canvas, 0, 0, 1080, 1920, typeof(MyAnimations));
		GameObject panel = Panel(name + " Panel", screen.transform, 0, 0, 1080, 1920, typeof(MyAnimate));
		screen.GetComponent<MyAnimations>().myTop = panel;
		return panel.transform;
	}

	static Material Material(string name) => new Material(Shader.Find("Standard")) { name = name };

	static AudioSource Audio(string name, Transform parent) => Make(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();

	static GameObject Part(string name, Transform parent, Material material)
	{
		GameObject part = Make(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
		part.GetComponent<MeshRenderer>().sharedMaterial = material;
		return part;
	}

	static void Build()
	{
		var camera = Make("Main Camera", null, typeof(Camera));
		// Tagged MainCamera and set 10 units back on z, in front of the canvas plane and the
		// spinner at the origin.
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Light light = Make("Directional Light", null, typeof(Light)).GetComponent<Light>();
		Make("EventSystem", null, typeof(EventSystem));

		// These five components share one object; MyCommon's Awake finds MyGameManager and
		// MyAppSpecific with GetComponent, so they must stay together here.
		GameObject managerObject = Make("GameManager", null, typeof(MyGameManager), typeof(MySound), typeof(MyInput), typeof(MyCommon), typeof(MyAppSpecific));
		MyGameManager manager = managerObject.GetComponent<MyGameManager>();
		MySound sound = managerObject.GetComponent<MySound>();
		sound.myAudioButton = Audio("Audio Button", managerObject.transform);
		sound.myAudioGlitch = Audio("Audio Glitch", managerObject.transform);
		sound.myAudioTimeBonus = Audio("Audio Time Bonus", managerObject.transform);
		sound.myAudioSpinnerStart = Audio("Audio Spinner Start", managerObject.transform);
		sound.myAudioSpinnerGoing = Audio("Audio Spinner Going", managerObject.transform);
		sound.mySpriteOff = new Sprite { name = "Sound Off" };
		manager.myDirectionalLight = light;
		manager.myShadowsOffSprite = new Sprite { name = "Shadows Off" };
		manager.myDarkTextColor = new Color(0.2f, 0.2f, 0.2f);

		GameObject cubeObject = Make("Cube", null, typeof(MyCube), typeof(MySmoothMove));
		MyCube cube = cubeObject.GetComponent<MyCube>();
		BuildSpinner(cube, cubeObject.transform);

		GameObject canvas = Panel("Canvas", null, 0, 0, 1080, 1920);
		manager.myUI_Canvas = canvas;
		Label("Loading", Screen("Preloading", canvas.transform, out manager.myUI_Preloading), 0, 0, "LOADING");

		Transform intro = Screen("Intro", canvas.transform, out manager.myUI_Intro);
		manager.myText_Intro_Title = Label("Title", intro, 0, 800, "SPINNER");
		manager.myText_Intro_BestScore = Label("Best Score", intro, 0, 700);
		manager.myTextDiamonds = Label("Gems", intro, 0, 620);
		manager.myButton_Intro_Play = Button("Play", intro, -100, -700).GetComponent<Button>();
		Button("Play Endless", intro, 100, -700);
		Button("Help", intro, -300, -850);
		manager.myButton_Sound = Button("Sound", intro, -100, -850).GetComponent<Button>();
		// The sound toggle is one Button, shared by MyGameManager and MySound.
		sound.myButtonSoundOnOff = manager.myButton_Sound;
		manager.myButtonShadowsOnOff = Button("Shadows", intro, 100, -850);
		manager.myButton_Leaderboard = Button("Leaderboard", intro, 300, -850).GetComponent<Button>();
		Button("Rate", intro, -300, 850);
		Button("Facebook", intro, 300, 850);
		Button("Twitter", intro, 300, 750);
		manager.myButtonShare = Button("Share", intro, -300, 750);
		manager.myButtonUnlockAll = Button("Unlock All", intro, -400, 500);
		manager.myButtonRemoveAds = Button("Remove Ads", intro, -200, 500);
		manager.myButtonRestoreIAP = Button("Restore", intro, 0, 500);
		manager.myShadowStatusText = Label("Shadow Status", intro, 0, 400);
		// MyText's Start sets this label's alpha to 0, so the shadow status stays invisible until
		// MyAppearThenFadeOut is called. The show command skips it meanwhile, because it filters
		// out Text with zero alpha.
		manager.myShadowStatusText.gameObject.AddComponent<MyText>();
		Text fps = Label("FPS", intro, 0, -930);
		// MyFPS writes into the very Text it sits beside.
		fps.gameObject.AddComponent<MyFPS>().myTextFPS = fps;
		BuildCarousel(cube, intro);

		Transform directions = Screen("Directions", canvas.transform, out manager.myUI_Directions);
		Label("Directions Text", directions, 0, 600, "SWIPE AROUND THE SPINNER TO SPIN IT");

		Transform playing = Screen("Playing", canvas.transform, out manager.myUI_Playing);
		cube.myText_Spins = Label("Spins", playing, 0, 850);
		cube.myText_RPM = Label("RPM", playing, 0, 770);
		cube.myTimeObject = Panel("Time", playing, 0, 690, 600, 80);
		// Time Left is a child at the Time panel's centre, so switching cube.myTimeObject's active
		// state takes the label with it.
		cube.myText_Time = Label("Time Left", cube.myTimeObject.transform, 0, 0);
		cube.myRPM_Gauge = Panel("RPM Gauge", playing, 400, 850, 150, 150, typeof(Image));
		cube.myRPM_Needle = Panel("RPM Needle", cube.myRPM_Gauge.transform, 0, 0, 10, 70, typeof(Image));
		Button("End Game", playing, -400, -850);
		cube.myButton_Home = Button("Home", playing, -200, -850);
		cube.myButton_Flip = Button("Flip", playing, 0, -850);
		Button("Max Speed", playing, 200, -850);
		Button("Reset Spins", playing, 400, -850);
		// The three sliders stack at x 0 with y -650, -750 and -550, starting at 0, 1/3 and
		// 0.9375. Only the tilt slider is stored on cube.mySlider; the slider command reaches any
		// of them by name through Commands.Find.
		cube.mySlider = Slider("TiltSlider", playing, -650, 0, cube.MySliderAction);
		Slider("DragSlider", playing, -750, 1 / 3f, cube.MySliderAction_Drag);
		Slider("MaxRPMSlider", playing, -550, 0.9375f, cube.MySliderAction_MaxRPM);

		Transform died = Screen("Died", canvas.transform, out manager.myUI_Died);
		Label("Died Text", died, 0, 500, "YOU DIED");
		manager.myTextYouDiedReason = Label("Reason", died, 0, 400);

		Transform gameOver = Screen("Game Over", canvas.transform, out manager.myUI_GameOver);
		manager.myTextYouDied = Label("Result", gameOver, 0, 600);
		manager.myTextScoreGameOver = Label("Score Game Over", gameOver, 0, 300);
		manager.myTextScore = Label("Score", gameOver, 0, 100);
		Button("Continue", gameOver, -300, -700);
		Button("Retry", gameOver, -100, -700);
		// Home also sits on the Playing screen, and Share on the Intro screen. Commands.Find
		// returns the first object with a name, so the click command can reach only one of each
		// pair.
		Button("Home", gameOver, 100, -700);
		Button("Share", gameOver, 300, -700);

		Transform reward = Screen("Video Reward", canvas.transform, out manager.myUI_VideoReward);
		Label("Reward", reward, 0, 300, "+20 GEMS");
		manager.myVideoRewardParticleSystem = Make("Video Reward Particles", reward, typeof(ParticleSystem));

		// Time Bonus sits straight on the canvas, outside any screen, 300 above the centre. It is
		// deactivated last, after its text and particle children exist, so it starts hidden along
		// with them.
		manager.myTimeBonus = Panel("Time Bonus", canvas.transform, 0, 300, 600, 100);
		Label("Time Bonus Text", manager.myTimeBonus.transform, 0, 0, "TIME BONUS +1 GEM");
		manager.myTimeBonus_DiamondHit = Make("Diamond Hit", manager.myTimeBonus.transform, typeof(ParticleSystem));
		manager.myTimeBonus.SetActive(false);
	}

	static Slider Slider(string name, Transform parent, float y, float value, Action<Slider> action)
	{
		// Sliders are 800 x 60, centred on x and tagged MyUI.
		GameObject sliderObject = Panel(name, parent, 0, y, 800, 60, typeof(Image), typeof(Slider));
		sliderObject.tag = "MyUI";
		Slider slider = sliderObject.GetComponent<Slider>();
		// The value is set before the listener is added, so the starting value calls none of
		// MyCube's handlers.
		slider.value = value;
		// The handler gets the Slider rather than the new value, so the MyCube method reads
		// slider.value itself.
		slider.onValueChanged.AddListener(v => action(slider));
		return slider;
	}

	/// <summary>The spinner's rotating parent, flip container and spinning object with its seven models, LEDs and background.</summary>
	static void BuildSpinner(MyCube cube, Transform cubeObject)
	{
		// The materials come first because Model reads cube.myMaterial_Normal and the LEDs read
		// the LED materials; if they were made later, those parts would get a null material.
		cube.myMaterial_Normal = Material("Normal");
		cube.myMaterial_GlowInTheDark = Material("Glow In The Dark");
		cube.myMaterial_MetallicRainbow = Material("Metallic Rainbow");
		cube.myMaterial_Diamond = Material("Diamond");
		cube.myMaterial_DiamondHit = Material("Diamond Hit");
		cube.myMaterial_LED_Red = Material("LED Red");
		cube.myMaterial_LED_White = Material("LED White");
		cube.myMaterial_LED_Blue = Material("LED Blue");
		cube.myMaterial_LED_Trail_Red = Material("LED Trail Red");
		cube.myMaterial_LED_Trail_White = Material("LED Trail White");
		cube.myMaterial_LED_Trail_Blue = Material("LED Trail Blue");

		cube.myBG_Parent = Make("BG Parent", cubeObject, typeof(MySmoothMove));
		// BG Parent is 50 units along z, on the far side of the spinner from the camera at z -10.
		cube.myBG_Parent.transform.localPosition = new Vector3(0, 0, 50);
		cube.myBG = Part("BG", cube.myBG_Parent.transform, Material("Background"));
		MyGradientBackground background = cube.myBG.AddComponent<MyGradientBackground>();
		// The gradient script's quad is the very object it sits on.
		background.myQuad = cube.myBG;
		background.myTopColor = new Color(0.55f, 0.75f, 0.95f);
		background.myBottomColor = new Color(0.95f, 0.95f, 1f);

		cube.myBlackCircle = Part("Black Circle", cubeObject, Material("Black"));
		// Cube holds Rotating Parent, which holds Flip Container, which holds Spinner, so each
		// level turns on its own and carries the ones below it. Black Circle sits beside Rotating
		// Parent, directly under Cube, so it does not turn with them.
		cube.myRotatingParent = Make("Rotating Parent", cubeObject);
		cube.myFlipContainer = Make("Flip Container", cube.myRotatingParent.transform);
		cube.mySpinner = Make("Spinner", cube.myFlipContainer.transform);
		Transform spinner = cube.mySpinner.transform;
		// Seven models share the one Spinner transform with six LEDs: the front LEDs use the plain
		// LED materials and the back LEDs use the trail materials.
		cube.mySpinner_Standard = Model("Standard", spinner, cube);
		cube.mySpinner_Batman = Model("Batman", spinner, cube);
		cube.mySpinner_Brass = Model("Brass", spinner, cube);
		cube.mySpinner_Shuriken = Model("Shuriken", spinner, cube);
		cube.mySpinner_Wood = Model("Wood", spinner, cube);
		cube.mySpinner_Silver = Model("Silver", spinner, cube);
		cube.mySpinner_Gear = Model("Gear", spinner, cube);
		cube.myFront_LED_1 = Part("Front LED 1", spinner, cube.myMaterial_LED_Red);
		cube.myFront_LED_2 = Part("Front LED 2", spinner, cube.myMaterial_LED_White);
		cube.myFront_LED_3 = Part("Front LED 3", spinner, cube.myMaterial_LED_Blue);
		cube.myBack_LED_1 = Part("Back LED 1", spinner, cube.myMaterial_LED_Trail_Red);
		cube.myBack_LED_2 = Part("Back LED 2", spinner, cube.myMaterial_LED_Trail_White);
		cube.myBack_LED_3 = Part("Back LED 3", spinner, cube.myMaterial_LED_Trail_Blue);
	}

	static GameObject Model(string name, Transform spinner, MyCube cube)
	{
		GameObject model = Make("Spinner " + name, spinner, typeof(MySpinner));
		// myParent is left null, so MySpinner's Update turns nothing for these models.
		MySpinner parts = model.GetComponent<MySpinner>();
		// All four parts share the one Normal material object, so a change made to that material
		// shows on every part of every model.
		parts.myMainPiece = Part("Main Piece", model.transform, cube.myMaterial_Normal);
		parts.myThumbWheel = Part("Thumb Wheel", model.transform, cube.myMaterial_Normal);
		parts.myChangeThumbwheelColor = true;
		parts.myBearings = Part("Bearings", model.transform, cube.myMaterial_Normal);
		parts.myCaps = Part("Caps", model.transform, cube.myMaterial_Normal);
		parts.myLEDLights = Make("LED Lights", model.transform);
		return model;
	}

	/// <summary>The skin carousel with its players, the ball-choice prefab and the unlock buttons.</summary>
	static void BuildCarousel(MyCube cube, Transform intro)
	{
		GameObject carousel = Panel("Carousel", intro, 0, -300, 360, 420, typeof(Image), typeof(MyHorizontalScrollSnap));
		// ScrollRect is not in the list, so it has to come with one of the listed components; if
		// none brought it, scrollRect would be null and the next line would throw.
		ScrollRect scrollRect = carousel.GetComponent<ScrollRect>();
		scrollRect.vertical = false;
		// Content is made 0 x 0 and then stretched by anchors from 0 to 1. Its rect is therefore
		// (1 - 0) × 360 + 0 = 360 wide and 420 high, the carousel's own size.
		scrollRect.content = (RectTransform)Panel("Content", carousel.transform, 0, 0, 0, 0).transform;
		scrollRect.content.anchorMin = Vector2.zero;
		scrollRect.content.anchorMax = Vector2.one;
		carousel.GetComponent<MyHorizontalScrollSnap>().myContent = scrollRect.content;

		GameObject unlock = Panel("Unlock", intro, 0, -550, 300, 100, typeof(MyButtonUnlock), typeof(MyShake));
		MyButtonUnlock buttons = unlock.GetComponent<MyButtonUnlock>();
		// The green and red buttons overlap at the Unlock panel's centre, each 300 x 100, the same
		// size as the panel.
		buttons.myButtonGreen = UnlockButton("Unlock Green", unlock.transform, MyButtonUnlockButton.MyStatus.MyStatusGreen);
		buttons.myButtonRed = UnlockButton("Unlock Red", unlock.transform, MyButtonUnlockButton.MyStatus.MyStatusRed);

		// ScrollObject is a plain object without a RectTransform, under the intro panel.
		// cube.myScrollObject points at it, and the show command reads MyPlayerData from it to
		// find the played skin.
		GameObject players = Make("ScrollObject", intro, typeof(MyPlayerManager), typeof(MyPlayerData));
		players.GetComponent<MyPlayerManager>().myScrollSnap = carousel;
		players.GetComponent<MyPlayerManager>().myButtonUnlockObject = unlock;
		cube.myScrollObject = players;

		// Ball Choice is built at the root, outside the canvas, and deactivated, so it serves only
		// as a template held in cube.myBall_Choice. Because it is inactive, show skips its Cost
		// and Description texts; GetComponentsInChildren leaves out inactive objects by default.
		GameObject choice = Panel("Ball Choice", null, 0, 0, 300, 400, typeof(Image), typeof(MyBallChoice));
		MyBallChoice ballChoice = choice.GetComponent<MyBallChoice>();
		ballChoice.myContainer = Make("Container", choice.transform);
		ballChoice.myLock = Panel("Lock", choice.transform, 0, 0, 100, 100, typeof(Image));
		ballChoice.myTextCost = Label("Cost", ballChoice.myLock.transform, 0, -80);
		ballChoice.myTextDescription = Label("Description", choice.transform, 0, -170);
		choice.SetActive(false);
		cube.myBall_Choice = choice;
	}

	static GameObject UnlockButton(string name, Transform parent, MyButtonUnlockButton.MyStatus status)
	{
		// Unlike Button, this lists CanvasRenderer and has no MyButton; the status set on
		// MyButtonUnlockButton is what tells the two unlock buttons apart.
		GameObject button = Panel(name, parent, 0, 0, 300, 100, typeof(Button), typeof(Image), typeof(CanvasRenderer), typeof(MyButtonUnlockButton));
		button.tag = "MyUI";
		button.GetComponent<MyButtonUnlockButton>().myStatus = status;
		return button;
	}
}
