// Stand-ins that log calls: the store (takes no payment), ads (a video counts as watched), analytics.
using System;
using System.Linq;
using UnityEngine;

namespace Dordevel.Purchasing
{
	public class PurchaseInfo
	{
		internal string id;
		public string PriceString { get; internal set; }
		public bool IsMyID(string id) => this.id == id;
	}

	public class Purchaser
	{
		public static Purchaser Instance { get; } = new();
		public bool IsShopAvailable() => true;
		public PurchaseInfo[] GetPurchasesInfo() => "hints10 hints20 hints30 hintsinfinity specialoffer".Split(' ').Select((id, i) => new PurchaseInfo { id = id, PriceString = "$" + i + ".99" }).ToArray();
		public void BuyProductWithId(string id) => Debug.Log("[store] " + id + ": not paid");
	}
}

namespace Dordevel
{
	public class DordevelLocator
	{
		static readonly DordevelLocator plugin = new();
		bool disabled;
		public static DordevelLocator getPlugin() => plugin;
		public void ShowInterstitial() => Debug.Log("[ads] interstitial" + (disabled ? " off" : ""));
		public void ShowBanner() => Debug.Log("[ads] banner" + (disabled ? " off" : ""));
		public void HideBanner() => Debug.Log("[ads] no banner");
		public void DisableAds() => disabled = true;
		public void ShowRewardedVideoAd(Action onRewarded) { Debug.Log("[ads] video"); onRewarded(); }
	}
}

public static class GameAnalytics
{
	public static void Log(string name, params object[] keysAndValues) => Debug.Log("[analytics] " + name + " " + string.Join(" ", keysAndValues));
}
