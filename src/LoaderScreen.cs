/*
 * Routes a level choice: args[0] is the LevelInfo. An explicit false in args[1] returns to the
 * park's level list in the Menu scene; otherwise the level's scene loads with the game screen.
 */
using Dordevel.UI;

public class LoaderScreen : AbstractScreen
{
	public override void Show(params object[] args)
	{
		base.Show(args);
		LevelInfo level = (LevelInfo)args[0];
		if (args.Length > 1 && !(bool)args[1])
		{
			ScreenController.Show<ParkLevelsScreenController>(new object[] { level.ParkInfo }, "Menu");
		}
		else
		{
			ScreenController.Show<GameScreenController>(new object[] { level }, level.SceneName);
		}
	}
}
