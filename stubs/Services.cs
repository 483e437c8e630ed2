// Stand-ins for the services outside the game: the app store (no payment is ever taken here), the platform's
// ad plugin (nothing is shown; a rewarded video counts as watched at once) and analytics. Each logs what it is asked.
using System;
using UnityEngine;

namespace Dordevel.Purchasing
{
	public class PurchaseInfo
	{
		readonly string id;
		public PurchaseInfo(string id, string price) { this.id = id; PriceString = price; }
		public string PriceString { get; }
		public bool IsMyID(string id) => this.id == id;
	}

	public class Purchaser
	{
		public static Purchaser Instance { get; } = new Purchaser();
		public bool IsShopAvailable() => true;
		public PurchaseInfo[] GetPurchasesInfo() => new[] { new PurchaseInfo("hints10", "$0.99"), new PurchaseInfo("hints20", "$1.99"), new PurchaseInfo("hints30", "$2.99"), new PurchaseInfo("hintsinfinity", "$4.99"), new PurchaseInfo("specialoffer", "$3.99") };
		public void BuyProductWithId(string id) => Debug.Log("[store] " + id + ": unpaid, the stand-in takes no payment");
	}
}

namespace Dordevel
{
	public static class DordevelLocator
	{
		static readonly AdPlugin plugin = new AdPlugin();
		public static AdPlugin getPlugin() => plugin;
	}

	public class AdPlugin
	{
		bool disabled;
		public void ShowInterstitial() => Show("interstitial");
		public void ShowBanner() => Show("banner");
		public void HideBanner() => Debug.Log("[ads] banner hidden");
		public void DisableAds() => disabled = true;
		void Show(string ad) => Debug.Log(disabled ? "[ads] off" : "[ads] " + ad);

		public void ShowRewardedVideoAd(Action onRewarded)
		{
			Debug.Log("[ads] rewarded video");
			onRewarded();
		}
	}
}

public static class GameAnalytics
{
	public static void Log(string name, params object[] keysAndValues) => Debug.Log("[analytics] " + name + " " + string.Join(" ", keysAndValues));
}
