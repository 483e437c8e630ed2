/*
 * Tests drive the game by text scripts: Play calls Host.Build, then passes each '|'-separated line
 * to Host.Do and keeps the string each line returns. The Plays theory checks expected texts
 * against those returned strings. The two facts script part of the game the same way, then inspect
 * scene objects directly.
 */
using System.Linq;
using Dordevel;
using UnityEngine;
using UnityEngine.EventSystems;
using View;
using Xunit;

// One class: xunit runs its tests one at a time over the shared engine stand-in.
public class GameTests
{
	/// <summary>
	/// Every constant after Park starts with '|', so joining them gives separate lines; for
	/// example, Seaside + Straight is "ParksListViewController.OnParkClick
	/// 0|ParkLevelsListViewController.OnLevelClick 0|GameScreenController.OnNodeClick 0". Park and
	/// Buy end in a space and Counts in ": ", so a number can be appended. Won places two straights
	/// and then rides for three seconds.
	/// </summary>
	const string Park = "ParksListViewController.OnParkClick ", Level = "|ParkLevelsListViewController.OnLevelClick 0", Game = "|GameScreenController.", Seaside = Park + "0" + Level,
		Straight = Game + "OnNodeClick 0", Curve = Game + "OnNodeClick 1", Ride = Game + "OnPlayClick|wait 3", Won = Seaside + Straight + Straight + Ride, Buy = Game + "ShowHint|BuyHintsPopup.BuyHints ",
		Offer = Park + "0|SidePanelController.ShowSpecialOffer", Counts = "label: 4\n  buttonPrefab.label: ";

	// Each expected text (split by '|') is in what a line printed; one after '!' is not in what the last printed.
	[Theory]
	[InlineData(Offer + "|SpecialOfferPopup.Close", "ParkLevelsScreenController, SpecialOfferPopup\n|price: $4.99|!SpecialOfferPopup")]
	[InlineData("PlayerData.CheckTrigger t|PlayerData.CheckTrigger t", "= 0|!= 0")]
	[InlineData(Seaside + Straight + Straight + Game + "OnDestroyClick|PopupController.Ok" + Curve + Curve + Game + "OnRemoveLastClick" + Game + "OnPlayClick|wait 2", "stopped|" + Counts + "3|!label: 2")]
	[InlineData(Park + "2" + Level + Curve + Curve + Curve + Curve + Game + "SetEndStation" + Game + "SaveLevel|PopupController.Ok|wait 0.1" + Game + "OnPlayClick|wait 1" + Game + "GoParkScreen", "stopped|1. Editor 1_1: \n")]
	[InlineData(Seaside + Curve + Buy + "10" + Game + "ShowHint" + Game + "OnRemoveLastClick", "count: 9|label: 3\n  buttonPrefab.label: 4|!" + Counts + "4")]
	[InlineData(Seaside + Buy + "7|BuyHintsPopup.BuyHints 10" + Buy + "-1" + Game + "ShowHint", "tips.mark: *|hintsButton.count: 0\n|" + Counts + "4|Hints10: $0.99|count: 10|count: ∞|!Hints10")]
	[InlineData(Seaside + Game + "OnHintFromVideoClick" + Game + "GetHintByVideo" + Ride, "stars.mark: *|!stars.mark: *\n")]
	[InlineData(Seaside + Game + "OnBackPressed|PausePopupController.Exit|ParkLevelsListViewController.OnLevelClick 1", "PausePopupController\n|!GameScreenController")]
	[InlineData(Won + Game + "LoadNextLevel" + Buy + "10" + Game + "ShowHint" + Curve + Straight + Ride + Game + "LoadNextLevel", "Seaside 1: ***\n1. Seaside 2: **\n")]
	[InlineData("CheatCanvas.Add1000000Coins|CheatCanvas.ClearSaves|CheatCanvas.Add1000000Coins|" + Park + "1|PlayerData.Coins", "= 999500|!locked")]
	[InlineData(Offer + "|SpecialOfferPopup.BuySpecial|ParkLevelsScreenController.OnBackPressed|PlayerData.HintsCount", "= 10|!locked")]
	public void Plays(string lines, string expected)
	{
		string[] printed = Play(lines);
		// A plain text passes if any line's output contains it, while a '!' text is checked only
		// against printed[^1]; so "= 0|!= 0" after two CheckTrigger lines needs the first output
		// to hold "= 0" and the last not to.
		Assert.All(expected.Split('|'), text => Assert.True(text[0] == '!' ? !printed[^1].Contains(text[1..]) : printed.Any(p => p.Contains(text))));
	}

	static string[] Play(string lines)
	{
		Host.Build();
		return lines.Split('|').Select(Host.Do).ToArray();
	}

	[Fact]
	public void CameraRidesTheTrolleyOrTurnsAboutTheLevel()
	{
		// After one toggle and a 0.1 wait, the camera must sit exactly at Vector3.up.
		Play(Seaside + Game + "OnToggleCameraClick|wait 0.1");
		Transform camera = Object.FindObjectOfType<CameraController>().transform;
		Assert.Equal(Vector3.up, camera.position);
		// The second toggle comes before the drag, so the drag is applied in the other camera
		// mode.
		Host.Do("GameScreenController.OnToggleCameraClick");
		Object.FindObjectOfType<SwipeDetector>().OnDrag(new PointerEventData { delta = new Vector2 { x = 450 } });
		// Rotating (0, 0, 1) gives the camera's forward vector; after a 450-unit horizontal drag
		// its x must be 1 to three decimals, so it points along +x.
		Assert.Equal(1, (camera.rotation * new Vector3(0, 0, 1)).x, 3);
	}

	[Fact]
	public void NodeLengthPlaceSupportsAndCollisions()
	{
		Host.Build();
		// Pieces come from the first level of the first park; index 1 is used as the curve and
		// index 0 as the straight.
		var pieces = ServiceLocator.Instance.ResourceLoader.GetParksCollection()[0].Levels[0].Nodes;
		// high is cloned from low, so both have the same shape and start at the same place.
		RollercoasterNode curve = Object.Instantiate(pieces[1].Node), low = Object.Instantiate(pieces[0].Node), high = Object.Instantiate(low);
		Assert.Equal(curve.Begin.rotation, curve.GetRotationAt(0));
		// Half of 3.057 is about 1.528, so the next line checks the point halfway along the curve.
		Assert.Equal(3.057, curve.Length, 3);
		Assert.True(Vector3.Distance(new Vector3(0.59f, 0, 1.41f), curve.GetPositionAt(1.528f)) < 0.01f);
		// Only high is raised, three units up; low and curve stay where Instantiate put them.
		high.transform.position = Vector3.up * 3;
		high.Finalize(true);
		low.Finalize(true);
		high.CheckSupports();
		low.CheckSupports();
		// Across both CheckSupports calls, exactly one SupportController may exist in the scene.
		Assert.Single(Object.FindObjectsOfType<SupportController>());
		Engine.Frame();
		// The check runs after one Engine.Frame. The unmoved low and curve must both report a
		// collision, the raised high must not, and low must have a material.
		Assert.True(low.IsCollided() && curve.IsCollided() && !high.IsCollided() && low.GetComponent<Renderer>().material != null);
	}
}
