/*
 * Runs one spinning toy. It gives the player manager a 32-entry catalogue of names, colours and
 * spinner models through delegates, and it restyles the on-screen spinner (mySpinnerForReal) when
 * the choice changes. Each frame, Update turns swipe input into a rotation in degrees per frame
 * and bleeds that speed toward zero by a drag taken from myMaxSpeed and mySecondsToDecelerate. It
 * also adds the turns to mySpinCounter as the score and drives the RPM needle, sound volume,
 * challenge countdown and a three-phase LED colour cycle. Status changes arrive through the game
 * manager's delegate, and UI sliders and buttons adjust speed, drag, tilt and a timed flip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;

public class MyCube : Singleton<MyCube>
{
    /// <summary>
    /// Local status. It becomes Playing only at the end of _MyStartGame, and it gates input,
    /// scoring and the countdown.
    /// </summary>
    public MyGameStatus myGameStatus;
	public GameObject myRPM_Needle;
	public GameObject myRPM_Gauge;
	public MyInput myInput;

	/// <summary>
	/// LED base colours, filled in Start from hues of 0, 130 and 230 degrees at full saturation and
	/// value, then rotated across the LED materials in Update.
	/// </summary>
	Color myColor_LED_Red;
	Color myColor_LED_White;
	Color myColor_LED_Blue;
 	Color myColor_LED_Trail_Red;
	Color myColor_LED_Trail_White;
	Color myColor_LED_Trail_Blue;

	public GameObject myBall_Choice, mySpinner_Standard, mySpinner_Batman, mySpinner_Brass, mySpinner_Shuriken, mySpinner_Wood, mySpinner_Silver, mySpinner_Gear;
	public List<MyPlayerInfo> myPlayers;
	public GameObject myBlackCircle;
	public Material myMaterial_Diamond, myMaterial_DiamondHit;
	public GameObject myBG_Parent, myBG;
	public GameObject myRotatingParent;
	public Material myMaterial_MetallicRainbow;
	public Material myMaterial_LED_Red, myMaterial_LED_White, myMaterial_LED_Blue, myMaterial_LED_Trail_Red, myMaterial_LED_Trail_White, myMaterial_LED_Trail_Blue;
	public GameObject myFront_LED_1, myFront_LED_2, myFront_LED_3, myBack_LED_1, myBack_LED_2, myBack_LED_3;

	public GameObject myButton_Home;
	public GameObject myButton_Flip;
	public Slider mySlider;
	public GameObject myFlipContainer;

	/// <summary>
	/// Fetched in Start; Update fetches it again if it is still null.
	/// </summary>
	MyGameManager myGameManager;

	public GameObject myScrollObject, myScrollObject_Color, myScrollObject_Bearing, myScrollObject_LED;
	public MyPlayerManager myPlayerManager;
	public MySmoothMove mySmoothMove, mySmoothMove_BG;
    public Material myMaterial_Normal, myMaterial_GlowInTheDark;

	public enum MyGameStatus
	{
		NotPlaying,
		Playing
	}

	public void Start()
    {
    	// Must exist before the first Update, because MyRPM appends to it.
    	myRPMValues = new List<float>();
		myColor_LED_Red = MyColor(0f, 255f, 255f);
		myColor_LED_White = MyColor(130f, 255f, 255f);
		myColor_LED_Blue = MyColor(230f, 255f, 255f);

		myColor_LED_Trail_Red = MyColor(0f, 255f, 255f);
		myColor_LED_Trail_White = MyColor(130f, 255f, 255f);
		myColor_LED_Trail_Blue = MyColor(230f, 255f, 255f);

		mySmoothMove = GetComponent<MySmoothMove>();
		mySmoothMove_BG = myBG_Parent.GetComponent<MySmoothMove>();

		myGameManager = Singleton<MyGameManager>.Instance;
		myInput = myGameManager.myInput;

		myPlayerManager = myScrollObject.GetComponent<MyPlayerManager>();
		// These subscriptions let the player manager on myScrollObject ask for names, models and
		// costs, and report changes.
		myPlayerManager.myPlayerDelegate_MyPlayerNames += Handle_MyDelegate_MyPlayerNames;
		myPlayerManager.myPlayerDelegate_MyPlayerChanged += Handle_MyDelegate_MyPlayerChanged;
		myPlayerManager.myPlayerDelegate_MyPlayerChoice += Handle_MyDelegate_MyPlayerChoice;
		myPlayerManager.myPlayerDelegate_MyPlayerBall += Handle_MyDelegate_MyPlayerBall;
		myPlayerManager.myPlayerDelegate_MyPlayerCost += Handle_MyDelegate_MyPlayerCost;

		myGameManager.myDelegate_ShouldShowDirectionsAfterIntro += Handle_MyDelegate_ShouldShowDirectionsAfterIntro;
		myGameManager.myDelegate_GameStatusChanged += Handle_MyDelegate_GameStatusChanged;
		myGameManager.myDelegate_HandleInput += Handle_MyDelegate_HandleInput;

		// Set before styling so the call below takes the branch that swaps the visible model,
		// background and lighting for index 0.
		mySpinnerForReal = mySpinner_Standard;
		MyStyleSpinnerForBallNum(mySpinnerForReal, 0);
    }

	List<string> Handle_MyDelegate_MyPlayerNames()
	{
		return MyPlayerNames();
	}

	/// <summary>
	/// Holds 32 names. The same index is used with MyColors and MySpinnerForNum, so a ballNum
	/// outside 0..31 throws.
	/// </summary>
	List<string> MyPlayerNames()
	{
		List<string> myNames = new List<string>()
		{
			"Black",
			"Gear",
			"Metallic Rainbow",
			"Wood",
			"Silver",
			"Gold",
			"Shuriken",

			"White",
			"Red",
			"Orange",
			"Yellow",
			"Green",
			"Blue",
			"Purple",
			"Pink",

			"Glow White",
			"Glow Red",
			"Glow Orange",
			"Glow Yellow",
			"Glow Green",
			"Glow Blue",
			"Glow Purple",
			"Glow Pink",

			"LED Black",
			"LED White",
			"LED Red",
			"LED Orange",
			"LED Yellow",
			"LED Green",
			"LED Blue",
			"LED Purple",
			"LED Pink"
		};

		return myNames;
	}

	void Handle_MyDelegate_MyPlayerChanged(int playerNum)
	{
		MyStyleSpinnerForBallNum(mySpinnerForReal, playerNum);
	}

	/// <summary>
	/// Converts hue in degrees and saturation and value on a 0..255 scale to Unity's 0..1 HSV. For
	/// example, MyColor(230, 255, 255) becomes HSV(0.639, 1, 1).
	/// </summary>
	Color MyColor(float hue, float sat, float vib)
	{
		return Color.HSVToRGB(hue/360f, sat/255f, vib/255f);
	}

	/// <summary>
	/// Builds a fresh 32-entry list on every call. It is read by position with the same ballNum as
	/// MyPlayerNames.
	/// </summary>
	List<Color> MyColors()
	{
		Color myBlack = new Color(0, 0, 0);
		Color myGray = new Color(0.7f, 0.7f, 0.7f);

		Color myGear = MyColor(00, 245, 225);
		Color myShuriken = MyColor(20, 255, 255);
		Color myGold = MyColor(50, 225, 180);
		Color myWood = MyColor(134, 203, 125);
		Color mySilver = MyColor(221, 255, 255);
		Color myDarkPurple = MyColor(236, 184, 140);
		Color myPink = MyColor(350, 160, 255);

		// Shared saturation for the bright palette, 220/255 ≈ 0.86.
		float mySat = 220;
		Color myRed = MyColor(0, mySat, 255);
		Color myOrange = MyColor(5, mySat, 255);
		Color myYellow = MyColor(50, mySat, 255);
		Color myGreen = MyColor(125, mySat, 255);
		Color myBlue = MyColor(221, mySat, 255);
		Color myPurple = MyColor(236, mySat, 255);
		Color myGlowPink = MyColor(350, mySat, 255);

		List<Color> myColors = new List<Color>()
		{
			myBlack,
			mySilver,
			myGray,
			myGray,
			myGray,
			myGray,
			myGray,
			myGray,

			myGear,
			myShuriken,
			myGold,
			myWood,
			mySilver,
			myDarkPurple,
			myPink,

			myGray,
			myRed,
			myOrange,
			myYellow,
			myGreen,
			myBlue,
			myPurple,
			myGlowPink,

			myBlack,
			myGray,
			myGear,
			myShuriken,
			myGold,
			myWood,
			mySilver,
			myDarkPurple,
			myPink
		};

		return myColors;
	}

	/// <summary>
	/// Picks material and lighting flags from the name at ballNum, then applies the material and
	/// colour to whichever spinner parts exist. Only when spinnerObject is the live spinner does it
	/// also swap the visible model, background, light intensity and camera HDR, so clones from
	/// Handle_MyDelegate_MyPlayerBall can be styled without touching the scene.
	/// </summary>
	public void MyStyleSpinnerForBallNum(GameObject spinnerObject, int ballNum)
	{
		Color myColor = MyColors()[ballNum];

		Material myMaterial = myMaterial_Normal;

		// Defaults for plain entries. The name checks below override them in order, so a later
		// matching check wins.
		bool myShowLEDLights = false;
		bool myShowBearings = true;
		bool myShowCaps = false;
		bool myDarkMode = true;
		bool myHDR = false;
		float myDirectionalLightIntensity = 1.5f;

		myBlackCircle.SetActive(false);

		string myName = MyPlayerNames()[ballNum];

		// Substring test: every "Glow ..." entry gets the glow material with emission at three
		// times its colour, a dim light and the black circle.
		if (myName.Contains("Glow"))
		{
			myMaterial = myMaterial_GlowInTheDark;
			// Emission is set on the shared glow material, so it holds the colour of the last glow
			// entry styled.
			myMaterial_GlowInTheDark.SetColor("_EmissionColor", 3 * MyColors()[ballNum]);
			myDarkMode = false;
			myHDR = true;
			myDirectionalLightIntensity = 0.25f;
			myBlackCircle.SetActive(true);
		}

		// Every "LED ..." entry swaps bearings for LED lights and dims the light.
		if (myName.Contains("LED"))
		{
			myShowLEDLights = true;
			myShowBearings = false;
			myDarkMode = false;
			myHDR = true;
			myDirectionalLightIntensity = 0.25f;
		}

		// Exact match on the whole name.
		if (myName == "Shuriken")
		{
			myDarkMode = true;
			myHDR = true;
		}

		if (myName == "Metallic Rainbow")
		{
			myMaterial = myMaterial_MetallicRainbow;
		}

		// A spinner without MySpinner still reaches the scene branch below. Each part is optional
		// and skipped when null.
		MySpinner mySpinner = spinnerObject.GetComponent<MySpinner>();
		if (mySpinner != null)
		{
			if (mySpinner.myLEDLights != null)
			{
				mySpinner.myLEDLights.SetActive(myShowLEDLights);
			}

			if (mySpinner.myBearings != null)
			{
				mySpinner.myBearings.SetActive(myShowBearings);
			}

			if (mySpinner.myCaps != null)
			{
				mySpinner.myCaps.SetActive(myShowCaps);
			}

			if (mySpinner.myMainPiece != null)
			{
				mySpinner.myMainPiece.GetComponent<MeshRenderer>().material = myMaterial;
				mySpinner.myMainPiece.GetComponent<MeshRenderer>().material.color = myColor;
			}

			// The thumbwheel is recoloured only when the spinner opts in through
			// myChangeThumbwheelColor.
			if (mySpinner.myThumbWheel != null && mySpinner.myChangeThumbwheelColor)
			{
				mySpinner.myThumbWheel.GetComponent<MeshRenderer>().material = myMaterial;
				mySpinner.myThumbWheel.GetComponent<MeshRenderer>().material.color = myColor;
			}
		}

		// All seven models are hidden first and then the one for ballNum is shown, so exactly one
		// stays active.
		if (spinnerObject == mySpinnerForReal)
		{
			mySpinner_Batman.SetActive(false);
			mySpinner_Shuriken.SetActive(false);
			mySpinner_Standard.SetActive(false);
			mySpinner_Brass.SetActive(false);
			mySpinner_Wood.SetActive(false);
			mySpinner_Silver.SetActive(false);
			mySpinner_Gear.SetActive(false);

			MySpinnerForNum(ballNum).SetActive(true);

			// A true local myDarkMode selects the gradient background and sets the manager's
			// myDarkMode to false. Otherwise the background is a single colour and the flag is
			// true, which Update reads to tint the diamond materials.
			if (myDarkMode)
			{
				myGameManager.myDarkMode = false;
				myBG.GetComponent<MyGradientBackground>().MySetGradientColor();
			}
			else
			{
				myGameManager.myDarkMode = true;
				myBG.GetComponent<MyGradientBackground>().MySetSingleColor();
			}

			myGameManager.myDirectionalLight.intensity = myDirectionalLightIntensity;
			Camera.main.allowHDR = myHDR;
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Every call returns a new active clone of myBall_Choice; playerNum is not read.
	/// </summary>
	GameObject Handle_MyDelegate_MyPlayerChoice(int playerNum)
	{
		GameObject myWheelObject = Instantiate(myBall_Choice);
		myWheelObject.SetActive(true);
		return myWheelObject;
	}

	/// <summary>
	/// The first matching substring wins, with the standard model as fallback. For example, index 5
	/// ("Gold") gives mySpinner_Brass, and "Glow Red" gives mySpinner_Standard.
	/// </summary>
	GameObject MySpinnerForNum(int num)
	{
		if (MyPlayerNames()[num].Contains("Bat"))
		{
			return mySpinner_Batman;
		}
		else if (MyPlayerNames()[num].Contains("Shuriken"))
		{
			return mySpinner_Shuriken;
		}
		else if (MyPlayerNames()[num].Contains("Gold"))
		{
			return mySpinner_Brass;
		}
		else if (MyPlayerNames()[num].Contains("Wood"))
		{
			return mySpinner_Wood;
		}
		else if (MyPlayerNames()[num].Contains("Silver"))
		{
			return mySpinner_Silver;
		}
		else if (MyPlayerNames()[num].Contains("Gear"))
		{
			return mySpinner_Gear;
		}
		else
		{
			return mySpinner_Standard;
		}
	}

	/// <summary>
	/// Clones the model for num, turns it 180 degrees about Z and activates the clone. Activation
	/// is needed because MyStyleSpinnerForBallNum may have deactivated the template.
	/// </summary>
	public GameObject Handle_MyDelegate_MyPlayerBall(int num)
	{
		GameObject myWheel = Instantiate(MySpinnerForNum(num));
		myWheel.transform.Rotate(new Vector3(0, 0, 180));

		myWheel.SetActive(true);
		return myWheel;
	}

	/// <summary>
	/// Every entry costs 200.
	/// </summary>
	int Handle_MyDelegate_MyPlayerCost(int playerNum)
	{
		return 200;
	}

	bool Handle_MyDelegate_ShouldShowDirectionsAfterIntro()
	{
		return false;
	}

    /// <summary>
    /// Runs under the MovementEffects Timing scheduler, and each yield waits one frame. It logs the
    /// level start, shows the timer only in Challenge mode and clears the spin count. It then waits
    /// half a second before setting Playing, so input and scoring stay off until then.
    /// </summary>
    IEnumerator<float> _MyStartGame()
	{
		if (myGameManager.myGameMode == MyGameManager.MyGameMode.Challenge)
    	{
    		myGameManager.myCommon.MyLogLevelStarted("Challenge");
    		myTimeObject.SetActive(true);
    	}
    	else
    	{
    		myGameManager.myCommon.MyLogLevelStarted("Endless");
    		myTimeObject.SetActive(false);
    	}

    	mySpinCounter = 0;
		myTimeBeforeStart = 0.5f;
		while (myTimeBeforeStart > 0)
		{
			myTimeBeforeStart -= Time.deltaTime;
			yield return 0f;
		}

		myGameStatus = MyGameStatus.Playing;
	}

	/// <summary>
	/// Lerp clamps its factor to 0..1, so volume is full from a quarter of myMaxSpeed upward. At a
	/// 625 max, a 78 RPM average gives about 0.5.
	/// </summary>
	void MySetVolumeForRPM()
	{
		float myDesiredVolume = Mathf.Lerp(0f, 1f, (MyRPM() / myMaxSpeed) * 4f);
		myGameManager.mySound.myAudioSpinnerStart.volume = myDesiredVolume;
		myGameManager.mySound.myAudioSpinnerGoing.volume = myDesiredVolume;
	}

	/// <summary>
	/// Plays the start clip, waits 0.27 seconds, then plays the looping clip. The wait uses
	/// myTimeBeforeStart, the same field as _MyStartGame's delay.
	/// </summary>
	IEnumerator<float> _MyStartSpinnerSound()
	{
		myTimeBeforeStart = 0.27f;
		MySetVolumeForRPM();
		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioSpinnerStart);
		// Set before the wait so Update does not start the loop sound over the start sound.
		myAudioIsPlaying = true;

		while (myTimeBeforeStart > 0)
		{
			myTimeBeforeStart -= Time.deltaTime;
			yield return 0f;
		}

		myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioSpinnerGoing);
	}

	/// <summary>
	/// Every status change zeroes rotation and resets the time bonus. Playing also clears the
	/// score, sets 30 seconds and starts the delayed start; any other status drops local status at
	/// once and silences the spinner.
	/// </summary>
	void Handle_MyDelegate_GameStatusChanged(MyGameManager.MyGameStatus status)
	{
		MyStopSpinnerSpeed();
		myGameManager.MyReset_TimeBonus();

		if (status == MyGameManager.MyGameStatus.Playing)
		{
			myGameManager.myScore = 0;
			myTimeValue = 30;
			Timing.RunCoroutine(_MyStartGame());
		}
		else
		{
			myGameStatus = MyGameStatus.NotPlaying;
			MyStopSound();
		}
	}

	/// <summary>
	/// Clearing myAudioIsPlaying lets Update start the loop clip again once the spinner moves.
	/// </summary>
	void MyStopSound()
	{
		if (myCoroutine_StartSpinnerSound != null)
		{
			Timing.KillCoroutines(myCoroutine_StartSpinnerSound);
		}

		myGameManager.mySound.myAudioSpinnerStart.Stop();
		myGameManager.mySound.myAudioSpinnerGoing.Stop();
		myAudioIsPlaying = false;
	}

	void Handle_MyDelegate_HandleInput(MyInput input, MyInput.MyLocation location)
	{
	}

	void MyStopSpinnerSpeed()
	{
		myRotationSpeed = 0f;
	}

	/// <summary>
	/// mySpinner is the object rotated each frame. mySpinnerForReal is the model that
	/// MyStyleSpinnerForBallNum compares against.
	/// </summary>
	public GameObject mySpinner, mySpinnerForReal;
	public Text myText_RPM, myText_Spins, myText_Time;
	public GameObject myTimeObject;
	public float myTimeValue;
	/// <summary>
	/// Defaults are a 20-second stop from a 625 RPM top speed; the sliders replace both.
	/// </summary>
	float mySecondsToDecelerate = 20, myMaxSpeed = 625;
	public bool myIsSpinning;
	public bool mySpinShouldContinue;
	public bool mySpinCanContinue;
	public bool myAudioIsPlaying;
	public int myScreenshotNumber;

	float myDrag;
	public float mySliderPosition, myTimeBeforeStart;
	public MovementEffects.CoroutineHandle myCoroutine_StartSpinnerSound;
	/// <summary>
	/// mySpinCounter counts turns as a float, and its floor is the score. myRPM holds the last
	/// average from MyRPM.
	/// </summary>
	public float mySpinCounter, myRPM;
	float myTimer;
	bool myTimerShouldCount;

	public bool myIsFlipping;
	/// <summary>
	/// Degrees added to mySpinner's Z rotation per frame, not per second; the sign gives the
	/// direction.
	/// </summary>
	public float myRotationSpeed;
	public List<float> myRPMValues;

	public float myTimeFactor;

	/// <summary>
	/// myHiddenFlipSlider runs 0..1 over a flip and stays at 1 afterwards, feeding
	/// MyUpdateVerticalPosition.
	/// </summary>
	public float myHiddenFlipTime, myHiddenFlipSlider;
	public float myFlipTime;
	public bool myIsFlipped;
	public bool myFlipHalfWay, myIsFlippedAtStart;
	public MovementEffects.CoroutineHandle myCoroutine_ButtonFlip;

	public bool myIAmReallyFlipped;
	public bool mySliderIsFlipped;

	/// <summary>
	/// Seconds into the LED colour cycle, wrapped at 0.75.
	/// </summary>
	float pingPongColor;

 	int myLEDCounter;

 	void Update()
	{
		// Speed lost per second. For example, 625 / 20 / 10 = 3.125, and the top speed
		// MyRotationSpeedForRPM(625) is 62.5, so a full-speed spin stops after 20 seconds.
		myDrag = myMaxSpeed / mySecondsToDecelerate / 10;

		// Stops the MyButtonAction_MaxSpeed timer once the spinner is at rest.
		if (myRotationSpeed == 0)
		{
			myTimerShouldCount = false;
		}

		MyCheckIfIAmFlipped();

		// Animates a flip over 0.5 seconds: the container turns 180 degrees from its starting
		// side, and myIsFlipped toggles once past halfway. Lerp clamps at 1, which ends the flip.
		if (myIsFlipping)
		{
			myHiddenFlipTime += Time.deltaTime;

			myFlipTime = 0.5f;
			myHiddenFlipSlider = Mathf.Lerp(0, 1, myHiddenFlipTime/myFlipTime);
			if (!myIsFlippedAtStart)
			{
				myFlipContainer.transform.localEulerAngles = new Vector3((myHiddenFlipSlider * 180), 0, 0);
			}
			else
			{
				myFlipContainer.transform.localEulerAngles = new Vector3((myHiddenFlipSlider * 180) + 180, 0, 0);
			}

			if (myHiddenFlipSlider > 0.5f)
			{
				if (!myFlipHalfWay)
				{
					myFlipHalfWay = true;
					myIsFlipped = !myIsFlipped;
				}
			}

			if (myHiddenFlipSlider == 1)
			{
				myIsFlipping = false;
			}

			MyUpdateLEDStatus();
		}

		MyUpdateVerticalPosition();

		// Ratio of this frame to a 60 fps frame: 1 at 60 fps, 2 at 30 fps.
		myTimeFactor = Time.deltaTime/0.01666666666f;

		if (myGameManager == null)
		{
			myGameManager = Singleton<MyGameManager>.Instance;
		}

		if (myGameManager.myDarkMode)
		{
			myMaterial_Diamond.color = myGameManager.myDarkTextColor;
			myMaterial_DiamondHit.color = myGameManager.myDarkTextColor;
		}
		else
		{
			myMaterial_Diamond.color = Color.white;
			myMaterial_DiamondHit.color = Color.white;
		}

		MyUpdateRotationFromInput();

		float myMaxDegrees = 360;
		// The needle sits at 0 at rest and turns to -180 degrees at myMaxSpeed.
		float myRPM_Degrees = (-myRPM/myMaxSpeed) * 180;
		myRPM_Needle.transform.rotation = Quaternion.identity;
		myRPM_Needle.transform.Rotate(0, 0, myRPM_Degrees);

		mySpinner.transform.Rotate(new Vector3(0, 0, myRotationSpeed));

		// Spin count before and after this frame's turn. A bonus fires only when the whole part
		// reaches a multiple of 25, for example going from 24.9 to 25.1.
		int myCurrentDisplayCP = (int)Mathf.Floor(mySpinCounter);
		mySpinCounter += (Mathf.Abs(myRotationSpeed)/myMaxDegrees);
		int myDisplayCP = (int)Mathf.Floor(mySpinCounter);

		if (myGameStatus == MyGameStatus.Playing)
		{
			if (myDisplayCP > myCurrentDisplayCP && myDisplayCP % 25 == 0)
			{
				myGameManager.MyShow_TimeBonus();
			}

			myGameManager.myScore = myDisplayCP;
		}

		// At rest the spinner is silenced. While it moves, volume follows RPM, and the loop clip
		// starts if nothing is flagged as playing.
		if (myRotationSpeed == 0)
		{
			if (myCoroutine_StartSpinnerSound != null)
			{
				Timing.KillCoroutines(myCoroutine_StartSpinnerSound);
			}

			MyStopSound();
		}
		else
		{
			MySetVolumeForRPM();

			if (myAudioIsPlaying == false)
			{
				myGameManager.mySound.MyPlaySound(myGameManager.mySound.myAudioSpinnerGoing);
				myAudioIsPlaying = true;
			}
		}

		if (myGameStatus == MyGameStatus.Playing)
		{
			if (myGameManager.myGameMode == MyGameManager.MyGameMode.Challenge)
    		{
				myTimeValue -= Time.deltaTime;
			}
		}

		// Only Challenge mode counts myTimeValue down above; running out logs the end and requests
		// GameOver.
		if (myTimeValue <= 0 && myGameStatus == MyGameStatus.Playing)
		{
			myGameManager.myCommon.MyLogLevelEnded("Challenge");
			myGameManager.MyChangeStatus(MyGameManager.MyGameStatus.GameOver, true);
		}

		// Drag moves speed toward zero from either direction and clamps at zero, so the spin never
		// reverses.
		float myChange = myDrag * Time.deltaTime;

		if (myRotationSpeed < 0)
		{
			myRotationSpeed += myChange;

			if (myRotationSpeed > 0)
			{
				myRotationSpeed = 0;
			}
		}

		if (myRotationSpeed > 0)
		{
			myRotationSpeed -= myChange;

			if (myRotationSpeed < 0)
			{
				myRotationSpeed = 0;
			}
		}

		double myMaxSpeedRounded = System.Math.Round(myMaxSpeed, 0);
		double myToDecelerate = System.Math.Round(mySecondsToDecelerate, 0);

		if (myTimerShouldCount)
		{
			myTimer += Time.deltaTime;
		}

		myText_Spins.text = "SPINS " + myDisplayCP;
		myText_Time.text = "TIME LEFT " + Mathf.RoundToInt(myTimeValue) + "s";
		myText_RPM.text = "RPM " + System.Math.Round(MyRPM(), 0) + " (MAX " + myMaxSpeedRounded + " DRAG " + myToDecelerate + "s TIME " + System.Math.Round(myTimer, 1) + ")";

		float myMod = 0.05f;
		float myAlpha = Mathf.PingPong(Time.time, myMod)/myMod;

		if (myLEDCounter == 0)
		{
			myAlpha = 1;
		}
		else
		{
			myAlpha = 0;
		}

		myAlpha = 1;

		int myLEDCounterMax = 2;
		myLEDCounter++;
		if (myLEDCounter > myLEDCounterMax)
		{
			myLEDCounter = 0;
		}

		float myBrightness = 4f;
		float myTrailBrightness = 4f;
		float myLEDCounterMod = 0.25f;

		// Three 0.25-second phases shift red, white and blue one place across the three LED
		// materials and their trails. Emission is four times the colour.
		if (pingPongColor <= 1 * myLEDCounterMod)
		{
			myMaterial_LED_Red.color = myColor_LED_Red;
			myMaterial_LED_White.color = myColor_LED_White;
			myMaterial_LED_Blue.color = myColor_LED_Blue;
			myMaterial_LED_Trail_Red.color = myColor_LED_Trail_Red;
			myMaterial_LED_Trail_White.color = myColor_LED_Trail_White;
			myMaterial_LED_Trail_Blue.color = myColor_LED_Trail_Blue;
			myMaterial_LED_Red.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Red);
			myMaterial_LED_White.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_White);
			myMaterial_LED_Blue.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Blue);
			myMaterial_LED_Trail_Red.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_Red);
			myMaterial_LED_Trail_White.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_White);
			myMaterial_LED_Trail_Blue.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_Blue);
		}
		else if (pingPongColor <= 2 * myLEDCounterMod)
		{
			myMaterial_LED_Red.color = myColor_LED_White;
			myMaterial_LED_White.color = myColor_LED_Blue;
			myMaterial_LED_Blue.color = myColor_LED_Red;
			myMaterial_LED_Trail_Red.color = myColor_LED_Trail_White;
			myMaterial_LED_Trail_White.color = myColor_LED_Trail_Blue;
			myMaterial_LED_Trail_Blue.color = myColor_LED_Trail_Red;
			myMaterial_LED_Red.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_White);
			myMaterial_LED_White.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Blue);
			myMaterial_LED_Blue.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Red);
			myMaterial_LED_Trail_Red.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_White);
			myMaterial_LED_Trail_White.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_Blue);
			myMaterial_LED_Trail_Blue.SetColor("_EmissionColor", myTrailBrightness * myColor_LED_Trail_Red);
		}
		else
		{
			myMaterial_LED_Red.color = myColor_LED_Blue;
			myMaterial_LED_White.color = myColor_LED_Red;
			myMaterial_LED_Blue.color = myColor_LED_White;
			myMaterial_LED_Trail_Red.color = myColor_LED_Trail_Blue;
			myMaterial_LED_Trail_White.color = myColor_LED_Trail_Red;
			myMaterial_LED_Trail_Blue.color = myColor_LED_Trail_White;
			myMaterial_LED_Red.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Blue);
			myMaterial_LED_White.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_Red);
			myMaterial_LED_Blue.SetColor("_EmissionColor", myAlpha * myBrightness * myColor_LED_White);
			myMaterial_LED_Trail_Red.SetColor("_EmissionColor", myAlpha * myTrailBrightness * myColor_LED_Trail_Blue);
			myMaterial_LED_Trail_White.SetColor("_EmissionColor", myAlpha * myTrailBrightness * myColor_LED_Trail_Red);
			myMaterial_LED_Trail_Blue.SetColor("_EmissionColor", myAlpha * myTrailBrightness * myColor_LED_Trail_White);
		}

		// Adds real seconds and wraps back to the first phase after three phases.
		pingPongColor += Time.deltaTime;

		if (pingPongColor >= myLEDCounterMod * 3)
		{
			pingPongColor = 0;
		}
	}

	/// <summary>
	/// A slider past halfway turns the spinner upside down, and a completed flip does the same, so
	/// the two cancel. For example, myIsFlipped true with the slider at 0.8 gives
	/// myIAmReallyFlipped false, which MyUpdateRotationFromInput uses to invert swipes.
	/// </summary>
	public void MyCheckIfIAmFlipped()
	{
		mySliderIsFlipped = mySliderPosition > 0.5f;

		if (myIsFlipped)
		{
			myIAmReallyFlipped = mySliderPosition < 0.5f;
		}
		else
		{
			myIAmReallyFlipped = mySliderPosition > 0.5f;
		}
	}

	/// <summary>
	/// Clearing the swipe status keeps the same touch from also being read as a spin. Maps the
	/// slider's 0..1 to 15..30 seconds to stop.
	/// </summary>
	public void MySliderAction_Drag(Slider slider)
	{
		myInput.mySwipeStatus = MyInput.MySwipeStatus.None;
		mySecondsToDecelerate = Mathf.Lerp(15, 30, slider.value);
	}

	/// <summary>
	/// Maps 0..1 to 250..650 RPM and immediately spins at the new top speed.
	/// </summary>
	public void MySliderAction_MaxRPM(Slider slider)
	{
		myInput.mySwipeStatus = MyInput.MySwipeStatus.None;
		myMaxSpeed = Mathf.Lerp(250, 650, slider.value);
		myRotationSpeed = MyRotationSpeedForRPM(myMaxSpeed);
	}

	/// <summary>
	/// Tilts the rotating parent 0..180 degrees about X with the slider and reactivates the back
	/// LEDs.
	/// </summary>
	public void MySliderAction(Slider slider)
	{
		myInput.mySwipeStatus = MyInput.MySwipeStatus.None;
		mySliderPosition = slider.value;

		float myAngle = mySliderPosition * 180;
		myRotatingParent.transform.localEulerAngles = new Vector3(myAngle, 0, 0);

		MyUpdateLEDStatus();
	}

	/// <summary>
	/// The offset along -Z is 0.5 plus 4 times the larger of sin(slider·π) and sin(flip·π). It
	/// peaks at 4.5 when either value is 0.5 and returns to 0.5 at 0 and 1.
	/// </summary>
	public void MyUpdateVerticalPosition()
	{
		float myBase = 0.5f;
		float myAmplitute = 4.0f;

		float myFactor1 = 0.5f;
		float myValue1 = mySliderPosition * (2 * Mathf.PI) * myFactor1;
		float myValue2 = myHiddenFlipSlider * (2 * Mathf.PI) * myFactor1;

		float myValue3 = Mathf.Sin(myValue1);
		float myValue4 = Mathf.Sin(myValue2);
		myRotatingParent.transform.localPosition = new Vector3(0, 0, -(myBase + myAmplitute * Mathf.Max(myValue3, myValue4)));
	}

	/// <summary>
	/// Also clears the timer shown in the RPM text.
	/// </summary>
	public void MyButtonAction_ResetSpins()
	{
		mySpinCounter = 0;
		myRotationSpeed = 0;
		myTimer = 0;
	}

	/// <summary>
	/// Presses during a flip are ignored. The starting side is recorded so Update rotates from it.
	/// </summary>
	public void MyButtonAction_Flip()
	{
		if (myIsFlipping == false)
		{
			myFlipHalfWay = false;
			myIsFlippedAtStart = myIsFlipped;
			myIsFlipping = true;
			myHiddenFlipTime = 0;
		}
	}

	void MyUpdateLEDStatus()
	{
		bool myIsOn = true;
		myBack_LED_1.SetActive(myIsOn);
		myBack_LED_2.SetActive(myIsOn);
		myBack_LED_3.SetActive(myIsOn);
	}

	/// <summary>
	/// Starts the timer shown in the RPM text; Update stops it when the speed decays to zero.
	/// </summary>
	public void MyButtonAction_MaxSpeed()
	{
		myRotationSpeed = MyRotationSpeedForRPM(myMaxSpeed);
		myTimerShouldCount = true;
	}

	/// <summary>
	/// Acts only while Playing. During a swipe, the speed is the input's angle delta, inverted when
	/// myIAmReallyFlipped is true and clamped to ±MyRotationSpeedForRPM(myMaxSpeed). When the swipe
	/// ends, the sound restarts from the start clip.
	/// </summary>
	public void MyUpdateRotationFromInput()
	{
		if (myGameStatus == MyGameStatus.Playing)
		{
			if (myInput.mySwipeStatus == MyInput.MySwipeStatus.InProgress)
			{
				float myAngle = myInput.myDeltaAngle;
				if (myIAmReallyFlipped)
				{
					myAngle = -myAngle;
				}

				myRotationSpeed = myAngle;
				float myMax = MyRotationSpeedForRPM(myMaxSpeed);

				if (myRotationSpeed > 0)
				{
					myRotationSpeed = Mathf.Min(myMax, myRotationSpeed);
				}
				else if (myRotationSpeed < 0)
				{
					myRotationSpeed = Mathf.Max(-myMax, myRotationSpeed);
				}
			}

			if (myInput.mySwipeStatus == MyInput.MySwipeStatus.Ended)
			{
				MyStopSound();
				myCoroutine_StartSpinnerSound = Timing.RunCoroutine(_MyStartSpinnerSound());
			}
		}
	}

	/// <summary>
	/// Divides degrees per frame by 0.1 (62.5 gives 625 RPM), then averages the last 15 samples.
	/// Each call appends a sample, and Update calls this up to twice per frame. The count is never
	/// zero because a sample is added first.
	/// </summary>
	float MyRPM()
	{
		float myFactor = 1;
		float myDegreesPerSecondToRPM = myFactor/10;
		float myNowRPM = Mathf.Abs(myRotationSpeed/myDegreesPerSecondToRPM);
		myRPMValues.Add(myNowRPM);
		if (myRPMValues.Count > 15)
		{
			myRPMValues.RemoveAt(0);
		}

		int myCounter = 0;
		float myNowRPM2 = 0;
		foreach (float myF in myRPMValues)
		{
			myCounter++;
			myNowRPM2 += myF;
		}

		myRPM = myNowRPM2/myCounter;
		return myRPM;
	}

	/// <summary>
	/// Inverse of MyRPM's scale: 625 RPM gives 62.5 degrees per frame.
	/// </summary>
	float MyRotationSpeedForRPM(float rpm)
	{
		float myFactor = 1;
		float myDegreesPerSecondToRPM = myFactor/10;
		return myDegreesPerSecondToRPM * rpm;
	}
}
