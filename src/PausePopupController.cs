/*
 * Pause popup: keeps the level from args[0]. Resume closes the popup, and Exit goes back to that
 * park's level list through LoaderScreen.
 */
using Dordevel.UI;

public class PausePopupController : AbstractPopup
{
	private LevelInfo levelInfo;

	public override void Show(params object[] args)
	{
		base.Show(args);
		levelInfo = (LevelInfo)args[0];
	}

	public void Resume()
	{
		ScreenController.GoBack();
	}

	public void Exit()
	{
		ScreenController.Show<LoaderScreen>(new object[] { levelInfo, false });
	}
}
