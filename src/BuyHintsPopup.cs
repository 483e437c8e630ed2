/*
 * Popup that shows prices for four hint packs and, on a button press, buys one of them and credits
 * the player. Init must run first: it stores the park used in analytics events and fills each
 * price label from the purchaser's product list. BuyHints maps the pressed count to a product ID
 * and requests that product. It then adds the count to the stored hint total, or sets the total to
 * -1, the unlimited marker that GameScreenController.ShowHint also checks. Finally it logs the
 * event, refreshes the game screen's hint buttons and hides itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dordevel.Purchasing;

public class BuyHintsPopup : MonoBehaviour
{
	[SerializeField]
	private GameScreenController gameController;

	[SerializeField]
	private Text Hints10;

	[SerializeField]
	private Text Hints20;

	[SerializeField]
	private Text Hints30;

	[SerializeField]
	private Text HintsInfinity;

	/// <summary>
	/// Count chosen by the last BuyHints call, with -1 meaning unlimited; OnHintsBought reads it,
	/// so it must be set before the purchase path runs.
	/// </summary>
	private int countHints;

	private ParkInfo parkInfo;

	public void Init(ParkInfo parkInfo)
	{
		this.parkInfo = parkInfo;
		List<PurchaseInfo> purchasesInfo = Purchaser.Instance.GetPurchasesInfo().ToList();
		InitPrice(purchasesInfo, Hints10, "hints10");
		InitPrice(purchasesInfo, Hints20, "hints20");
		InitPrice(purchasesInfo, Hints30, "hints30");
		InitPrice(purchasesInfo, HintsInfinity, "hintsinfinity");
	}

	private static void InitPrice(List<PurchaseInfo> purchases, Text text, string productID)
	{
		// Takes the price string of the first product whose IsMyID accepts the given ID.
		text.text = purchases.Find((PurchaseInfo p) => p.IsMyID(productID)).PriceString;
	}

	public void BuyHints(int countHints)
	{
		this.countHints = countHints;
		Debug.LogFormat("this.countHints = {0}", this.countHints);
		try
		{
			// Only 10, 20, 30 and -1 are keys, so any other count makes the indexer throw and the
			// catch below logs an error with nothing bought; the catch also covers exceptions
			// raised inside the chosen action.
			Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
			dictionary.Add(10, delegate
			{
				BuyHintsProduct("hints10");
			});
			dictionary.Add(20, delegate
			{
				BuyHintsProduct("hints20");
			});
			dictionary.Add(30, delegate
			{
				BuyHintsProduct("hints30");
			});
			dictionary.Add(-1, delegate
			{
				BuyHintsProduct("hintsinfinity");
			});
			Action action = dictionary[countHints];
			Debug.LogFormat("byAction = {0}", action);
			action();
		}
		catch (Exception)
		{
			Debug.LogError("Непраильно указаны значения на входе BuyHintsPopup.BuyHints\n смотри скрипт BuyHintsPopup", this);
		}
	}

	private void BuyHintsProduct(string productID)
	{
		Debug.LogFormat("productID = {0}", productID);
		Purchaser.Instance.BuyProductWithId(productID);
		OnHintsBought();
	}

	private void OnHintsBought()
	{
		// Example: with 5 hints held, buying 10 leaves 15; the -1 branch replaces the total
		// instead of adding to it.
		if (countHints != -1)
		{
			Dordevel.PlayerData.HintsCount += countHints;
			GameAnalytics.Log("button_hints", "id", parkInfo.name, "number", countHints);
		}
		else
		{
			Dordevel.PlayerData.HintsCount = -1;
			GameAnalytics.Log("button_hints", "id", parkInfo.name, "number", "infinitely");
		}
		gameController.ResetHintsButtons();
		base.gameObject.SetActive(false);
	}
}
