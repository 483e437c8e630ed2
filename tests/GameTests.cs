using System.Linq;
using Dordevel;
using UnityEngine;
using UnityEngine.EventSystems;
using View;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	const string Parks = "ParksListViewController.OnParkClick ", Levels = "|ParkLevelsListViewController.OnLevelClick ", Seaside = Parks + "0" + Levels + "0", G = "|GameScreenController.",
		Connect = G + "OnNodeClick 0" + G + "OnNodeClick 0", Win = Seaside + Connect + G + "OnPlayClick|wait 3", Loop = G + "OnNodeClick 1" + G + "OnNodeClick 1" + G + "OnNodeClick 1" + G + "OnNodeClick 1",
		Hints = G + "ShowHint|BuyHintsPopup.BuyHints ";

	// Builds the start's world, carries out typed lines split by '|' as a player would, and finds each expected text
	// (split by '|'; after '!', must be missing) in what the last line printed.
	[Theory]
	[InlineData(Parks + "0|SidePanelController.ShowSpecialOffer", "screens: ParkLevelsScreenController, SpecialOfferPopup\n")]
	[InlineData(Parks + "0|SidePanelController.ShowSpecialOffer|SpecialOfferPopup.Close", "screens: ParkLevelsScreenController\n")]
	[InlineData(Seaside + G + "OnNodeClick 1" + G + "OnNodeClick 1" + G + "OnRemoveLastClick", "count: 4\n  buttonPrefab.count: 3")]
	[InlineData(Seaside + Connect + G + "OnDestroyClick|PopupController.Ok" + G + "OnNodeClick 1|LevelController.IsLevelConnected", "= False|count: 4\n  buttonPrefab.count: 3")]
	[InlineData(Win + G + "GoParkScreen", "Seaside 1: ***")]
	[InlineData(Seaside + G + "OnNodeClick 1" + G + "OnPlayClick|wait 2", "Oops")]
	[InlineData(Parks + "2" + Levels + "0" + Loop + G + "SetEndStation|wait 0.1" + G + "OnPlayClick|wait 1", "Oops")]
	[InlineData(Seaside + G + "OnNodeClick 1" + Hints + "10" + G + "ShowHint" + G + "OnRemoveLastClick", "count: 9\n  tutor.tips: undo it\n  buttonPrefab.count: 3\n  buttonPrefab.count: 4")]
	[InlineData(Parks + "2" + Levels + "0" + G + "OnNodeClick 1" + G + "SetEndStation" + G + "SaveLevel|PopupController.Ok" + G + "GoParkScreen", "1. Editor 1_1: \n")]
	[InlineData(Seaside, "tips: lay a piece|hintsButton.count: 0|count: 4\n  buttonPrefab.count: 4|!Hints10")]
	[InlineData(Seaside + Hints + "7|BuyHintsPopup.BuyHints 10", "hintsButton.count: 10|!Hints10")]
	[InlineData(Seaside + Hints + "-1" + G + "ShowHint", "hintsButton.count: ∞")]
	[InlineData(Seaside + G + "OnHintFromVideoClick" + G + "GetHintByVideo" + G + "OnPlayClick|wait 3", "stars: *|!stars: *\n")]
	[InlineData(Seaside + G + "OnBackPressed", "screens: GameScreenController, PausePopupController\n")]
	[InlineData(Seaside + G + "OnBackPressed|PausePopupController.Exit", "screens: ParkLevelsScreenController\n")]
	[InlineData(Win + G + "LoadNextLevel" + Hints + "10" + G + "ShowHint" + G + "OnNodeClick 1" + G + "OnNodeClick 0" + G + "OnPlayClick|wait 4" + G + "LoadNextLevel", "Seaside 2: **\n|screens: ParkLevelsScreenController\n")]
	[InlineData("CheatCanvas.Add1000000Coins|" + Parks + "1|PlayerData.Coins", "= 999500|!locked")]
	[InlineData(Parks + "0" + Levels + "1", "screens: ParkLevelsScreenController\n")]
	[InlineData(Parks + "2", "Build a level")]
	[InlineData(Parks + "0|SidePanelController.ShowSpecialOffer|SpecialOfferPopup.BuySpecial|ParkLevelsScreenController.OnBackPressed|PlayerData.HintsCount", "= 10|!locked")]
	[InlineData(Win + "|CheatCanvas.Add1000000Coins|CheatCanvas.ClearSaves" + G + "GoParkScreen|PlayerData.Coins", "= 0|Seaside 1: \n")]
	public void Plays(string lines, string expected)
	{
		Host.Build();
		string printed = lines.Split('|').Aggregate("", (_, line) => Host.Do(line));
		foreach (string text in expected.Split('|'))
		{
			Assert.True(printed.Contains(text.TrimStart('!')) != text.StartsWith('!'), text + " in:\n" + printed);
		}
	}

	[Fact]
	public void TriggerCountsFromZero()
	{
		Host.Build();
		Assert.Equal(new[] { 0, 1, 2 }, new[] { 1, 2, 3 }.Select(i => PlayerData.CheckTrigger("t")));
	}

	[Fact]
	public void CameraRidesTheTrolleyOrTurnsAboutTheLevel()
	{
		Host.Build();
		Host.Do(Parks + "0");
		Host.Do(Levels.Trim('|') + "0");
		Host.Do(G.Trim('|') + "OnToggleCameraClick");
		Engine.Frame();
		Transform camera = Object.FindObjectOfType<CameraController>().transform;
		Assert.Equal(Object.FindObjectOfType<TrolleyController>().Head.position, camera.position);
		Host.Do(G.Trim('|') + "OnToggleCameraClick");
		Object.FindObjectOfType<SwipeDetector>().OnDrag(new PointerEventData { delta = new Vector2 { x = 450 } });
		Assert.Equal(-10, camera.position.x, 3);
	}

	[Fact]
	public void NodeGeometrySupportsAndCollisions()
	{
		Host.Build();
		LevelInfo.NodeInfo[] pieces = ServiceLocator.Instance.ResourceLoader.GetParksCollection()[0].Levels[0].Nodes;
		RollercoasterNode curve = Object.Instantiate(pieces[1].Node), low = Object.Instantiate(pieces[0].Node), high = Object.Instantiate(low);
		Assert.Equal(3.104, curve.Length, 3);
		Assert.True(Vector3.Distance(new Vector3(2, 0, 2), curve.GetPositionAt(curve.Length)) < 0.001f);
		Assert.Equal(1, (curve.GetRotationAt(curve.Length) * new Vector3(0, 0, 1)).x, 3);
		high.transform.position = new Vector3(0, 3, 0);
		high.Finalize(withSupport: true);
		low.Finalize(withSupport: true);
		high.CheckSupports();
		Assert.Single(Object.FindObjectsOfType<SupportController>());
		Engine.Frame();
		Assert.True(low.IsCollided() && curve.IsCollided() && !high.IsCollided());
		Assert.NotNull(low.GetComponent<Renderer>().material);
		curve.transform.position = new Vector3(9, 0, 0);
		Engine.Run(0.5f);
		Assert.False(low.IsCollided());
	}
}
