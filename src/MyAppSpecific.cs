/*
 * Holds the app's fixed identifiers and fills them in Awake: display name, app ID, project ID,
 * leaderboard ID, ad unit IDs and in-app purchase product IDs for both app stores.
 */
using System;
using UnityEngine;


public class MyAppSpecific :
   MonoBehaviour
{
   /// <summary>
   /// NonSerialized keeps these out of the Inspector and scene data, so their values come from
   /// Awake rather than the scene, and they read as null before it runs.
   /// </summary>
   [NonSerialized]
   public string
      myGameName;

   [NonSerialized]
   public string
      myAppNumber;

   [NonSerialized]
   public string
      myUnityProjectID;

   [NonSerialized]
   public string
      myLeaderboard;

   [NonSerialized]
   public string
      myAdmobBannerID;

   [NonSerialized]
   public string
      myAdmobInterstitialID;

   [NonSerialized]
   public string
      myAdmobRewardedVideoID;

   [NonSerialized]
   public string
      myRemoveAds_AppleAppStore;

   [NonSerialized]
   public string
      myRemoveAds_GooglePlay;

   [NonSerialized]
   public string
      myUnlockAll_AppleAppStore;

   [NonSerialized]
   public string
      myUnlockAll_GooglePlay;

   void Awake()
   {
      myGameName = "Fidget Spinner Pro";

      myUnityProjectID =
         "YOUR_UNITY_PROJECT_ID";

      // Each purchase uses one identical product ID on both stores.
      myRemoveAds_AppleAppStore =
         "com.velsavo.fidgetspinner.iap.removeads";

      myRemoveAds_GooglePlay =
         "com.velsavo.fidgetspinner.iap.removeads";

      myUnlockAll_AppleAppStore =
         "com.velsavo.fidgetspinner.iap.unlockall";

      myUnlockAll_GooglePlay =
         "com.velsavo.fidgetspinner.iap.unlockall";

      myAdmobBannerID =
         "YOUR_ADMOB_BANNER_ID";

      myAdmobInterstitialID =
         "YOUR_ADMOB_INTERSTITIAL_ID";

      myAppNumber =
         "com.velsavo.fidgetspinner";

      myLeaderboard =
         "YOUR_LEADERBOARD_ID";
   }
}
