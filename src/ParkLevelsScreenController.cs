/*
 * Shows one park's level list and side panel, and redirects to the parks list when args[0] is not
 * a ParkInfo. After setup it picks at most one tip by park kind. On the first park, once every
 * level is completed and the trigger is unset, it goes back automatically after a second. An
 * editor park shows a popup once per instance, and a finished last park shows a tip the player can
 * dismiss. Back presses fade out to the parks list.
 */
using UnityEngine;
using Dordevel;
using Dordevel.UI;

public class ParkLevelsScreenController : AbstractScreen
{
	[SerializeField]
	private ParkLevelsListViewController parkLevelsView;

	[SerializeField]
	private GameObject lastLevelTip;

	[SerializeField]
	private SidePanelController sidePanelController;

	private ParkInfo parkInfo;

	/// <summary>
	/// Never reset here, so the editor popup appears only the first time this instance shows an
	/// editor park.
	/// </summary>
	private bool isEditorTipShown;

	public override void Show(params object[] args)
	{
		base.Show(args);
		ServiceLocator.Instance.FaderController.FadeOut();
		if (args == null || args.Length == 0 || !(args[0] is ParkInfo))
		{
			ScreenController.Show<ParksListScreenController>();
			return;
		}
		parkInfo = (ParkInfo)args[0];
		parkLevelsView.Init(parkInfo);
		sidePanelController.Init(parkInfo);
		lastLevelTip.SetActive(value: false);
		if (parkInfo.IsFirstPark)
		{
			int completedCount = 0;
			for (int i = 0; i < parkInfo.Levels.Length; i++)
			{
				completedCount += (parkInfo.Levels[i].GetSaveInfo().IsCompleted ? 1 : 0);
			}
			if (completedCount == parkInfo.Levels.Length && PlayerData.CheckTrigger("FirstTimeAtBuiltPark") == 0)
			{
				// Invoke by name calls OnBackPressed after one second, fading back to the parks
				// list.
				Invoke("OnBackPressed", 1f);
			}
		}
		else if (parkInfo.IsEditorPark && !isEditorTipShown)
		{
			isEditorTipShown = true;
			ServiceLocator.Instance.PopupController.Show(Localizator.localized("editor_park"));
		}
		else if (parkInfo.IsLastPark)
		{
			int completedLastCount = 0;
			for (int j = 0; j < parkInfo.Levels.Length; j++)
			{
				completedLastCount += (parkInfo.Levels[j].GetSaveInfo().IsCompleted ? 1 : 0);
			}
			if (completedLastCount == parkInfo.Levels.Length && PlayerData.CheckTrigger("LastLevelBuilt") == 0)
			{
				lastLevelTip.SetActive(value: true);
			}
		}
		GameAnalytics.Log("screen_park_levels", "park", parkInfo.name);
		// Time.time counts from startup, so interstitials start only after the first minute.
		if (Time.time > 60f)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
		}
	}

	public void HideLastLevelTip()
	{
		lastLevelTip.SetActive(value: false);
	}

	public override void OnBackPressed()
	{
		ServiceLocator.Instance.FaderController.FadeIn(delegate
		{
			ScreenController.Show<ParksListScreenController>();
		});
	}
}
