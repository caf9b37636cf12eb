/*
 * Builds the ball-selection carousel from delegate-supplied names, prefabs, models and costs, then
 * tracks each Intro frame which ball sits nearest the scroll centre. That ball drives the unlock
 * button's state and is selected as the player when it is unlocked. Unlocking spends
 * MyGameManager's diamonds and saves through MyPlayerData, which is also saved on pause and quit.
 * All five delegates must be set before Start, since Start and MyCreateBalls call the names,
 * choice, ball and cost delegates without null checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyPlayerManager : MonoBehaviour {

	public delegate void MyPlayerDelegate_MyPlayerChanged (int player);
	public delegate List<string> MyPlayerDelegate_MyPlayerNames ();
	public delegate GameObject MyPlayerDelegate_MyPlayerChoice (int playerNum);
	public delegate GameObject MyPlayerDelegate_MyPlayerBall (int playerNum);
	public delegate int MyPlayerDelegate_MyPlayerCost (int playerNum);

	public GameObject myScrollSnap;
	public GameObject myButtonUnlockObject;

	public MyGameManager myGameManager;
	public MyHorizontalScrollSnap myScrollSnapScript;

	/// <summary>
	/// Not serialized, so these are only ever set from code.
	/// </summary>
	[NonSerialized]
	public MyPlayerDelegate_MyPlayerChanged myPlayerDelegate_MyPlayerChanged;
	[NonSerialized]
	public MyPlayerDelegate_MyPlayerNames myPlayerDelegate_MyPlayerNames;
	[NonSerialized]
	public MyPlayerDelegate_MyPlayerChoice myPlayerDelegate_MyPlayerChoice;
	[NonSerialized]
	public MyPlayerDelegate_MyPlayerBall myPlayerDelegate_MyPlayerBall;
	[NonSerialized]
	public MyPlayerDelegate_MyPlayerCost myPlayerDelegate_MyPlayerCost;

	public MyPlayerData myPlayerData;
	public MyButtonUnlock myButtonUnlock;
	public MyShake myShake;
	public int myCurrentBallTry;
	public List<MyBallChoice> myBallChoices;

	void Awake () {
		myGameManager = Singleton<MyGameManager>.Instance;
		myButtonUnlock = myButtonUnlockObject.GetComponent <MyButtonUnlock> ();
		myShake = myButtonUnlockObject.GetComponent <MyShake> ();
		myScrollSnapScript = myScrollSnap.GetComponent <MyHorizontalScrollSnap> ();
	}

	/// <summary>
	/// The order matters: names are given to MyPlayerData before it loads, loading precedes
	/// building the balls, and the balls exist before the scroll snap starts.
	/// </summary>
	void Start () {
		myPlayerData = GetComponent <MyPlayerData> ();
		myPlayerData.MySetPlayerNames (myPlayerDelegate_MyPlayerNames ());
		myPlayerData.MyLoad ();
		MyCreateBalls ();
		myScrollSnapScript.MyStart ();
	}

	/// <summary>
	/// A purchased unlock-all overrides the per-ball unlock data.
	/// </summary>
	public bool MyBallIsUnlocked (int ball) {
		if (myGameManager.myCommon.myUnlockAllPurchased) {
			return true;
		}
		return myPlayerData.MyPlayerIntIsUnlocked (ball);
	}

	void OnApplicationQuit () {
		MySavePrefs ();
	}

	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			MySavePrefs ();
		}
	}

	/// <summary>
	/// myPlayerData is only assigned in Start, so a pause or quit before then skips the save.
	/// </summary>
	void MySavePrefs () {
		if (myPlayerData != null) {
			myPlayerData.MySave ();
		}
	}

	/// <summary>
	/// Selects the tried ball only if it is unlocked and not already selected, so the change
	/// delegate fires once per real change even though Update calls this every Intro frame.
	/// </summary>
	public void MyCreatePlayer () {
		
		bool ballIsUnlocked = MyBallIsUnlocked (myCurrentBallTry);

		if (ballIsUnlocked && !myPlayerData.MySelectedPlayerMatchesPlayer (myCurrentBallTry)) {
			myPlayerData.MySetSelectedPlayer (myCurrentBallTry);
			myPlayerDelegate_MyPlayerChanged (myCurrentBallTry);
		}

	}
	/// <summary>
	/// The unlock needs at least the cost, e.g. 50 diamonds for a cost of 50 leaves 0; otherwise a
	/// glitch sound plays and the button shakes. The score text is refreshed afterwards so the
	/// diamond count shows the spend.
	/// </summary>
	public void MyButtonAction_Unlock () {

		int playerCost = myPlayerDelegate_MyPlayerCost (myCurrentBallTry);

		if (myGameManager.myDiamondsCollected >= playerCost) {

			string playerName = myPlayerData.MyPlayerName (myCurrentBallTry);

			myPlayerData.MyUnlockPlayerInt (myCurrentBallTry);
			myGameManager.myDiamondsCollected -= playerCost;

			myGameManager.mySound.MyPlaySound (myGameManager.mySound.myAudioButton);

			myGameManager.myCommon.MyLogPlayerUnlocked (playerName, playerCost);

			MySavePrefs ();

		} else {
			
			myGameManager.mySound.MyPlaySound (myGameManager.mySound.myAudioGlitch);
			myShake.MyShakeObject (new Vector3 (15f, 0f, 0f), 0.3f, 1.5f);
		}

		MySavePrefs ();

		myGameManager.MyUpdateScoreText ();
	}
	/// <summary>
	/// Only active on the Intro screen; myBallChoices must not be empty because index 0 is the
	/// starting candidate, and the strict comparison keeps the earlier ball on ties.
	/// </summary>
	void Update () {

		if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Intro) {

			MyBallChoice myClosestBall = myBallChoices [0];

			foreach (MyBallChoice myBallChoice in myBallChoices) {
				if (myBallChoice.myDistanceFromZero < myClosestBall.myDistanceFromZero) {
					myClosestBall = myBallChoice;
				}
			}

			myCurrentBallTry = myClosestBall.myBallNum;

			bool ballIsUnlocked = MyBallIsUnlocked (myCurrentBallTry);

			if (ballIsUnlocked) {
				myButtonUnlock.MyChangeStatus (MyButtonUnlock.MyButtonUnlockStatus.MyBallIsUnlocked);
			} else {

				// A locked ball shows whether the current diamonds cover its cost.
				if (myGameManager.myDiamondsCollected >= myPlayerDelegate_MyPlayerCost (myCurrentBallTry)) {
					myButtonUnlock.MyChangeStatus (MyButtonUnlock.MyButtonUnlockStatus.MyBallIsLockedCanUnlock);
				} else {
					myButtonUnlock.MyChangeStatus (MyButtonUnlock.MyButtonUnlockStatus.MyBallIsLockedCannotUnlock);
				}
			}

			MyCreatePlayer ();
		}
	}

	/// <summary>
	/// Adds one choice per player name without clearing the list first; SetParent with false keeps
	/// each prefab's local layout inside the scroll content, and spaces in names become line breaks
	/// in the description.
	/// </summary>
	public void MyCreateBalls () {
		
		for (int i = 0; i < myPlayerData.MyPlayerNames ().Count; i++) {

			GameObject ballChoice = myPlayerDelegate_MyPlayerChoice (i);
			ballChoice.transform.SetParent (myScrollSnapScript.myContent, false);

			MyBallChoice myBallChoice = ballChoice.GetComponent <MyBallChoice> ();

			myBallChoice.myPlayerManager = this;
			myBallChoice.myBallNum = i;

			myBallChoice.myTextCost.text = myPlayerDelegate_MyPlayerCost (i).ToString ();
			myBallChoice.myTextDescription.text = myPlayerData.MyPlayerName (i).Replace (" ", "\n");

			myBallChoice.MyChangeBall (myPlayerDelegate_MyPlayerBall (i));

			myBallChoices.Add (myBallChoice);

		}
		
	}




}
