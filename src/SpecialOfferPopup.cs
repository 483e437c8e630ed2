/*
 * Popup for a single special-offer product. Show activates it and starts a coroutine that polls
 * every half second until the shop is available, then fills the price label. Buying requests the
 * product and then grants the bundle: ten hints, every unbought park whose price is not -1,
 * disabled ads and a stored flag. It then refreshes any parks list in the scene and raises the
 * static OnBuy callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Purchasing;
using Dordevel.UI;

public class SpecialOfferPopup : AbstractPopup
{
	private const string ProductId = "specialoffer";

	[SerializeField]
	private Text price;

	/// <summary>
	/// Static, so it is shared by all instances; it is raised at the end of OnSpecialOfferBought
	/// only when non-null.
	/// </summary>
	public static Action OnBuy;

	private Purchaser purchaser => Purchaser.Instance;

	public override void Show(params object[] args)
	{
		base.gameObject.SetActive(value: true);
		StartCoroutine(CheckForShopReady());
		GameAnalytics.Log("button_SpecialOffer");
	}

	public void Close()
	{
		ScreenController.GoBack();
	}

	protected override void Hide()
	{
		base.gameObject.SetActive(value: false);
	}

	private IEnumerator CheckForShopReady()
	{
		// Polls every 0.5 s, so the price label stays unchanged until the shop reports ready.
		while (!purchaser.IsShopAvailable())
		{
			yield return new WaitForSeconds(0.5f);
		}
		price.text = purchaser.GetPurchasesInfo().ToList().Find((PurchaseInfo p) => p.IsMyID(ProductId))
			.PriceString;
	}

	public void BuySpecial()
	{
		Purchaser.Instance.BuyProductWithId(ProductId);
		OnSpecialOfferBought();
	}

	private void OnSpecialOfferBought()
	{
		Debug.Log("OnSpecialOfferBought");
		PlayerData.HintsCount += 10;
		foreach (ParkInfo parkInfo in ServiceLocator.Instance.ResourceLoader.GetParksCollection())
		{
			ParkInfo.ParkSaveInfo saveInfo = parkInfo.GetSaveInfo();
			// Parks priced -1 are skipped.
			if (!saveInfo.IsBought && parkInfo.Price != -1)
			{
				saveInfo.IsBought = true;
			}
		}
		DordevelLocator.getPlugin().DisableAds();
		ParksListViewController parksListViewController = UnityEngine.Object.FindObjectOfType<ParksListViewController>();
		// The Unity object test is false when no list view is found, so the refresh happens only
		// when one is in the scene.
		if (parksListViewController)
		{
			parksListViewController.Init(ServiceLocator.Instance.ResourceLoader.GetParksCollection());
		}
		PlayerData.SpecialOfferIsBought = true;
		base.gameObject.SetActive(value: false);
		Debug.LogFormat("OnBuy = {0}", OnBuy);
		if (OnBuy != null)
		{
			OnBuy();
		}
	}
}
