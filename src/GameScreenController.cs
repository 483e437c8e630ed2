/*
 * Drives the in-level UI. Show takes a LevelInfo from args[0], finds the scene's LevelController,
 * resets the buttons and hands itself to that controller; Hide logs the exit and shows the banner
 * again. The level side calls back through ConnectWithGameObjects, OnLevelConnected,
 * OnTrolleyFails and OnSucceed, while the button handlers forward input to the level controller.
 * Buttons switch among three looks by swapping the sprite and tinting the button and its first
 * child. Hints come from two sources: rewarded videos capped per level by the park's
 * MaxHintsInLevel, and a stored count where -1 means unlimited and zero opens the buy popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using View;
using Dordevel;
using Dordevel.UI;

public class GameScreenController : AbstractScreen
{
	[SerializeField]
	private GameObject gameUI;

	[SerializeField]
	private GameObject endUI;

	[SerializeField]
	private Image playButton;

	[SerializeField]
	private Image cameraButton;

	[SerializeField]
	private GameObject undoButton;

	[SerializeField]
	private GameObject saveButton;

	[SerializeField]
	private GameObject setStationButton;

	[SerializeField]
	private Button destroyButton;

	[SerializeField]
	private SwipeDetector swipeDetector;

	[SerializeField]
	private GameScreenNodesButton nodesButton;

	[SerializeField]
	private MessageController message;

	[SerializeField]
	private FireworksUI fireworks;

	[SerializeField]
	private HintButtonController hintButton;

	[SerializeField]
	private HintsButtonController hintsButton;

	[SerializeField]
	private GameObject WatchAdsGetHintPopup;

	[SerializeField]
	private BuyHintsPopup buyHintsPopup;

	[SerializeField]
	private GameObject blur;

	[SerializeField]
	private GameScreenTutorController tutor;

	[SerializeField]
	private Sprite normalButtonSprite;

	[SerializeField]
	private Sprite highlightedButtonSprite;

	private LevelController levelController;

	private CameraController camera;

	private TrolleyController trolley;

	private bool FPSCameraMode;

	private LevelInfo levelInfo;

	/// <summary>
	/// Rewarded-video hints used in the current level; Show resets it to 0 and canShowVideoHint
	/// compares it with the park's limit.
	/// </summary>
	[SerializeField]
	private int VideoHintShownCount;

	/// <summary>
	/// Cached Button component of cameraButton, filled on first use by CameraButton.
	/// </summary>
	private Button _CameraButton;

	protected override void Hide()
	{
		base.Hide();
		SoundController.Stop("trolley");
		SoundController.Stop("fireworks");
		// Reports the stars and the level's start time, and both levelInfo and levelController
		// come from Show.
		GameAnalytics.Log("level_exit", "id", levelInfo.name, "stars", levelInfo.GetSaveInfo().StarsCount, "time", levelController.LevelStartTime);
		DordevelLocator.getPlugin().ShowBanner();
	}

	public override void Show(params object[] args)
	{
		base.Show(args);
		DordevelLocator.getPlugin().HideBanner();
		// The cast requires args[0] to be a LevelInfo, and the level is reset before anything
		// below reads it.
		levelInfo = (LevelInfo)args[0];
		levelInfo.Reset();
		VideoHintShownCount = 0;
		// ResetControls reads levelInfo, so it has to run after the assignment above.
		ResetControls();
		levelController = UnityEngine.Object.FindObjectOfType<LevelController>();
		// Without a LevelController the screen falls back to the parks list and skips the rest of
		// setup.
		if (levelController == null)
		{
			Debug.LogError("No level controller in scene " + levelInfo.SceneName);
			ScreenController.Show<ParksListScreenController>(null, "Menu");
			return;
		}
		// ResetButtons passes levelController to the hint buttons, so it has to run after the
		// lookup.
		ResetButtons();
		levelController.Init(this, levelInfo);
		message.Hide();
		if (ServiceLocator.Instance.FaderController != null)
		{
			ServiceLocator.Instance.FaderController.FadeOut();
		}
		if (levelInfo.ShowTutor && !levelInfo.GetSaveInfo().IsCompleted)
		{
			tutor.ShowNodeTip();
		}
		else
		{
			tutor.CancelNodeTip();
		}
		buyHintsPopup.Init(levelInfo.ParkInfo);
		// On the first level Play stays hidden until OnLevelConnected shows it.
		playButton.gameObject.SetActive(!levelInfo.isFirstLevel);
	}

	public Vector3 GetTrolleyHeadPosition()
	{
		return trolley.Head.position;
	}

	public bool IsFinished()
	{
		return trolley.isFinished;
	}

	/// <summary>
	/// Example: with a limit of 3 and two videos watched this is true; after the third it is false,
	/// and node, undo, play and destroy actions stop re-initialising the video hint button.
	/// </summary>
	private bool canShowVideoHint => VideoHintShownCount < levelInfo.ParkInfo.MaxHintsInLevel;

	private void ResetButtons()
	{
		// Station and save buttons appear only in in-game editor levels, and those levels also
		// hide both hint buttons below.
		setStationButton.SetActive(levelInfo.IsInGameEditorLevel);
		saveButton.SetActive(levelInfo.IsInGameEditorLevel);
		gameUI.SetActive(value: true);
		endUI.SetActive(value: false);
		// Camera and Play start with the dimmed look until OnLevelConnected restyles them.
		SetButtonHiding(cameraButton);
		SetButtonHiding(playButton);
		blur.SetActive(value: false);
		hintButton.Init(levelController, levelInfo, tutor);
		hintsButton.Init(levelController, levelInfo, tutor);
		if (levelInfo.IsInGameEditorLevel)
		{
			hintButton.gameObject.SetActive(value: false);
			hintsButton.gameObject.SetActive(value: false);
		}
		fireworks.Hide();
	}

	public void ConnectWithGameObjects(CameraController camera, TrolleyController trolley)
	{
		this.camera = camera;
		this.trolley = trolley;
		swipeDetector.Init(camera);
	}

	public void ResetControls()
	{
		// Rebuilds the node palette with OnNodeClick as its click handler.
		nodesButton.Init(levelInfo, OnNodeClick);
		undoButton.SetActive(levelInfo.ShowUndoButton);
		destroyButton.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// BuyHintsPopup calls this after a purchase so both hint buttons are re-initialised with the
	/// new count.
	/// </summary>
	public void ResetHintsButtons()
	{
		hintsButton.Init(levelController, levelInfo, tutor);
		hintButton.Init(levelController, levelInfo, tutor);
	}

	public void OnNodeClick(int id)
	{
		if (levelController != null)
		{
			// id indexes levelInfo.Nodes, so it must be a valid index there.
			levelController.OnNodeCreate(levelInfo.Nodes[id].Node);
		}
		nodesButton.Init(levelInfo, OnNodeClick, final: false);
		SoundController.Play("click");
		tutor.CancelNodeTip();
		if (canShowVideoHint)
		{
			hintButton.Init(levelController, levelInfo, tutor);
		}
		hintsButton.Init(levelController, levelInfo, tutor);
		// The undo tip shows only while CheckTrigger returns 0 for this key.
		if (levelInfo.ShowUndoButton && levelInfo.ShowTutor && PlayerData.CheckTrigger("Cancel Tutor Is Shown") == 0)
		{
			tutor.ShowRemoveLastTip();
		}
	}

	public void OnRemoveLastClick()
	{
		if (levelController != null)
		{
			levelController.OnRemoveLast();
		}
		nodesButton.Init(levelInfo, OnNodeClick, final: false);
		SoundController.Play("click");
		if (canShowVideoHint)
		{
			hintButton.Init(levelController, levelInfo, tutor);
		}
		hintsButton.Init(levelController, levelInfo, tutor);
	}

	public void OnTrolleyFails()
	{
		ShowMessage(Localizator.localized("oops"), fast: true);
		// After a failed run the player can use destroy and the camera again, since OnPlayClick
		// turns both off for the run.
		destroyButton.interactable = true;
		SetCameraButton(value: true);
	}

	public void OnPlayClick()
	{
		if (levelController != null)
		{
			levelController.OnPlay();
		}
		SoundController.Play("click");
		tutor.CancelPlayTip();
		tutor.CancelCameraTip();
		destroyButton.interactable = false;
		SetCameraButton(value: false);
		if (canShowVideoHint)
		{
			hintButton.Init(levelController, levelInfo, tutor);
		}
		hintsButton.Init(levelController, levelInfo, tutor);
	}

	private Button CameraButton => _CameraButton ?? (_CameraButton = cameraButton.GetComponent<Button>());

	public void SetCameraButton(bool value)
	{
		CameraButton.interactable = value;
	}

	public void OnDestroyClick()
	{
		// Removal and ResetButtons run only in the confirm callback; the click sound, hint refresh
		// and tip cancel below happen at once, whether or not the player confirms.
		ServiceLocator.Instance.PopupController.Show(Localizator.localized("remove_all_nodes"), null, delegate
		{
			if (levelController != null)
			{
				levelController.OnDestroyButton();
			}
			ResetButtons();
			SoundController.Play("click");
		});
		SoundController.Play("click");
		if (canShowVideoHint)
		{
			hintButton.Init(levelController, levelInfo, tutor);
		}
		hintsButton.Init(levelController, levelInfo, tutor);
		tutor.CancelDestroyTip();
	}

	public void OnHintFromVideoClick()
	{
		WatchAdsGetHintPopup.SetActive(value: true);
		GameAnalytics.Log("button_hint", "id", levelInfo.ParkInfo.name);
		SoundController.Play("click");
	}

	public void GetHintByVideo()
	{
		// Every effect waits for the reward callback: three hints, the count increment and closing
		// the popup; only the click sound plays right away.
		DordevelLocator.getPlugin().ShowRewardedVideoAd(delegate
		{
			levelController.MakeHint(3);
			hintButton.Init(levelController, levelInfo, tutor);
			VideoHintShownCount++;
			WatchAdsGetHintPopup.SetActive(value: false);
			GameAnalytics.Log("video_watch", "type", "hint", "level", levelInfo.name);
		});
		SoundController.Play("click");
	}

	public void ShowHint()
	{
		// A count of -1 means unlimited, so a hint is made with no decrement. Example: 2 gives a
		// hint and leaves 1, while 0 opens the buy popup instead.
		if (PlayerData.HintsCount > 0 || PlayerData.HintsCount == -1)
		{
			levelController.MakeHint();
			if (PlayerData.HintsCount != -1)
			{
				PlayerData.HintsCount--;
			}
			hintsButton.Init(levelController, levelInfo, tutor);
		}
		else
		{
			buyHintsPopup.gameObject.SetActive(value: true);
			GameAnalytics.Log("button_hints", "id", levelInfo.ParkInfo.name);
		}
		SoundController.Play("click");
	}

	public void ShowMessage(string message, bool fast = false, int starsCount = 0, bool hide = true)
	{
		this.message.Show(message, fast, starsCount, hide);
	}

	public void OnLevelConnected()
	{
		undoButton.SetActive(value: false);
		destroyButton.gameObject.SetActive(value: true);
		nodesButton.Hide();
		SetButtonNormal(cameraButton);
		SetButtonHighlighted(playButton);
		// Reveals the first level's Play button, which Show kept hidden.
		if (levelInfo.isFirstLevel)
		{
			playButton.gameObject.SetActive(value: true);
		}
		ShowMessage(Localizator.localized("connected"), fast: true);
		// Tip priority: the destroy tip on an already completed level until its trigger is
		// recorded, else the play tip, else the camera tip, so at most one is shown.
		if (levelInfo.GetSaveInfo().IsCompleted && PlayerData.CheckTrigger("TutorDestroyShown") == 0)
		{
			tutor.ShowDestroyTip();
		}
		else if (levelInfo.ShowTutor)
		{
			tutor.ShowPlayTip();
		}
		else if (levelInfo.ShowCameraTutor)
		{
			tutor.ShowCameraTip();
		}
	}

	public void OnSucceed(int starsCount)
	{
		gameUI.SetActive(value: false);
		// Stops pending Invoke calls on this component before the end-of-level UI appears.
		CancelInvoke();
		StartCoroutine(ShowNextButton(starsCount));
	}

	private IEnumerator ShowNextButton(int starsCount)
	{
		yield return null;
		SoundController.Play("level_completed");
		// hide: false keeps the result message on screen alongside the end UI.
		ShowMessage(Localizator.localized("level_completed"), fast: false, starsCount, hide: false);
		endUI.SetActive(value: true);
	}

	public void LoadNextLevel()
	{
		endUI.SetActive(value: false);
		ServiceLocator.Instance.FaderController.FadeIn(delegate
		{
			// With no next level this goes back to the loader with the current level and false,
			// the same arguments GoParkScreen uses.
			if (levelInfo.NextLevel == null)
			{
				ScreenController.Show<LoaderScreen>(new object[] { levelInfo, false }, null);
			}
			else
			{
				ScreenController.Show<LoaderScreen>(new object[] { levelInfo.NextLevel }, null);
				// Time.time counts seconds since startup, so no interstitial is shown during the
				// first minute.
				if (Time.time > 60f)
				{
					DordevelLocator.getPlugin().ShowInterstitial();
				}
			}
		});
		SoundController.Play("click");
	}

	public override void OnBackPressed()
	{
		ScreenController.Show<PausePopupController>(new object[] { levelInfo, false }, null);
		SoundController.Play("click");
	}

	public void GoParkScreen()
	{
		endUI.SetActive(value: false);
		ScreenController.Show<LoaderScreen>(new object[] { levelInfo, false }, null);
	}

	public void OnToggleCameraClick()
	{
		bool cameraToggled = levelController.OnToggleCamera();
		// Highlighted when the camera toggles on; otherwise normal if the track is connected, else
		// dimmed. Example: turning the camera off before connecting gives the gray look.
		Action<Image> action = cameraToggled ? SetButtonHighlighted : (levelController.IsLevelConnected ? SetButtonNormal : SetButtonHiding);
		action(cameraButton);
		SoundController.Play("click");
		tutor.CancelCameraTip();
	}

	private void SetButtonNormal(Image button)
	{
		button.color = Color.white;
		// The button's first child must carry an Image, which is tinted along with the button.
		button.transform.GetChild(0).GetComponent<Image>().color = Color.white;
		button.sprite = normalButtonSprite;
	}

	private void SetButtonHighlighted(Image button)
	{
		button.color = Color.white;
		button.transform.GetChild(0).GetComponent<Image>().color = Color.white;
		button.sprite = highlightedButtonSprite;
	}

	private void SetButtonHiding(Image button)
	{
		button.color = Color.gray;
		button.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
		button.sprite = normalButtonSprite;
	}

	public void SaveLevel()
	{
		ServiceLocator.Instance.PopupController.Show(Localizator.localized("save_level"), null, delegate
		{
			// The level is saved to the park only after the player confirms.
			levelController.SaveLevelToPark();
		});
	}

	public void SetEndStation()
	{
		// Highlights Play before the level controller sets the end station.
		SetButtonHighlighted(playButton);
		levelController.SetEndStation();
	}
}
