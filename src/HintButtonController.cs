/*
 * Shows the hint button only outside the in-game editor and while the track is not yet connected.
 */
using UnityEngine;

namespace View
{
	public class HintButtonController : MonoBehaviour
	{
		public virtual void Init(LevelController levelController, LevelInfo levelInfo, GameScreenTutorController tutor)
		{
			gameObject.SetActive(!levelInfo.IsInGameEditorLevel && !levelController.IsLevelConnected);
		}
	}
}
