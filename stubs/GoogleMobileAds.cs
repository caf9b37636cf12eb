// Stand-in for Google's mobile ads SDK (GoogleMobileAds.Api): an interstitial that, once loaded,
// shows by printing its ad unit and raising opened, then closed. No ad is fetched.
using System;
using UnityStandIn;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string myAdUnitId;
		bool myLoaded;

		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { myAdUnitId = adUnitId; }

		public void LoadAd(AdRequest request) => myLoaded = true;

		public void Show()
		{
			if (myLoaded)
			{
				myLoaded = false;
				Host.Print("Interstitial ad shown: " + myAdUnitId);
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
