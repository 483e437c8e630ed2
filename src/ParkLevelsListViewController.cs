/*
 * Lists a park's levels with index, name and one asterisk per star, and opens a clicked level
 * behind the fader through LoaderScreen.
 */
using System.Linq;
using Dordevel;
using Dordevel.UI;
using UnityEngine;
using UnityEngine.UI;

public class ParkLevelsListViewController : MonoBehaviour
{
	[SerializeField]
	private Text items;

	private ParkInfo park;

	public void Init(ParkInfo park)
	{
		this.park = park;
		items.text = string.Join("\n", park.Levels.Select((level, i) => i + ". " + level.name + ": " + new string('*', level.GetSaveInfo().StarsCount)));
	}

	public void OnLevelClick(int index)
	{
		// Opens only the first level, or one whose predecessor has at least one star; other clicks
		// do nothing.
		if (index == 0 || park.Levels[index - 1].GetSaveInfo().IsCompleted)
		{
			ServiceLocator.Instance.FaderController.FadeIn(delegate
			{
				ScreenController.Show<LoaderScreen>(new object[] { park.Levels[index] });
			});
		}
	}
}
