/*
 * Hint button that also shows the stored hint count, with -1 displayed as infinity.
 */
using Dordevel;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public class HintsButtonController : HintButtonController
	{
		[SerializeField]
		private Text count;

		public override void Init(LevelController levelController, LevelInfo levelInfo, GameScreenTutorController tutor)
		{
			// The base sets visibility before the count is written.
			base.Init(levelController, levelInfo, tutor);
			count.text = (PlayerData.HintsCount == -1) ? "∞" : PlayerData.HintsCount.ToString();
		}
	}
}
