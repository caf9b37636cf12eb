using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Purchase flags, the interstitial ad, the leaderboard, outward links and event logging, on the game
/// manager's object beside MyAppSpecific.
/// </summary>
public class MyCommon : MonoBehaviour {

	/// <summary>
	/// Counted games (game overs and Home presses) between two interstitials.
	/// </summary>
	public const int myNumGamesPlayedForInterstitial = 3;

	public bool myRemoveAdsPurchased;
	public bool myUnlockAllPurchased;
	public bool myAds_InterstitialCanShow;

	MyGameManager myGameManager;
	MyAppSpecific myAppSpecific;

	void Awake () {
		myGameManager = GetComponent<MyGameManager> ();
		myAppSpecific = GetComponent<MyAppSpecific> ();
	}

	public void MyIncrementNumGamesPlayedForAds () {
		myGameManager.myNumGamesPlayedForAds++;
	}

	/// <summary>
	/// Shows one interstitial once enough games are counted, unless Remove Ads is bought; showing it
	/// starts the count again.
	/// </summary>
	public void MyAds_ShowInterstitial () {
		if (!myAds_InterstitialCanShow || myRemoveAdsPurchased || myGameManager.myNumGamesPlayedForAds < myNumGamesPlayedForInterstitial) {
			return;
		}
		myGameManager.myNumGamesPlayedForAds = 0;

		InterstitialAd myInterstitial = new InterstitialAd (myAppSpecific.myAdmobInterstitialID);
		myInterstitial.OnAdOpening += (sender, args) => myGameManager.MyAdOpened ();
		myInterstitial.OnAdClosed += (sender, args) => myGameManager.MyAdClosed_Interstitial ();
		myInterstitial.LoadAd (new AdRequest.Builder ().Build ());
		myInterstitial.Show ();
	}

	public void MyGameCenter_ReportScore (int score) {
		Social.ReportScore (score, myAppSpecific.myLeaderboard, (bool success) => {
			Debug.Log ("Score " + score + " reported to " + myAppSpecific.myLeaderboard + ": " + success);
		});
	}

	public void MyButtonAction_Leaderboard () {
		Social.ShowLeaderboardUI ();
	}

	string MyStoreURL () {
		return "https://play.google.com/store/apps/details?id=" + myAppSpecific.myAppNumber;
	}

	public void MyShare_Score (int score) {
		string myText = "I got " + score + " spins in " + myAppSpecific.myGameName + "! " + MyStoreURL ();
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString (myText));
	}

	public void MyRate () {
		Application.OpenURL (MyStoreURL ());
	}

	public void MyOpenFacebook () {
		Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString (MyStoreURL ()));
	}

	public void MyOpenTwitter () {
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString (myAppSpecific.myGameName + " " + MyStoreURL ()));
	}

	public void MyLogLevelStarted (string level) {
		Debug.Log ("Level started: " + level);
	}

	public void MyLogLevelEnded (string level) {
		Debug.Log ("Level ended: " + level);
	}

	public void MyLogPlayerUnlocked (string player, int cost) {
		Debug.Log ("Player unlocked: " + player + " for " + cost);
	}
}
