/*
 * Tracks one current screen and a stack of popups over it. Showing a popup pushes it; showing any
 * other screen hides all popups and the previous screen. GoBack closes only the top popup, and
 * does nothing when there are none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dordevel.UI
{
	public static class ScreenController
	{
		private static AbstractScreen current;

		private static readonly List<AbstractPopup> popups = new List<AbstractPopup>();

		public static void Show<T>(object[] args = null, string sceneName = null) where T : AbstractScreen
		{
			// The scene loads first, so the screen is looked up in the newly built scene.
			if (sceneName != null)
			{
				SceneManager.LoadScene(sceneName);
			}
			T screen = Object.FindObjectOfType<T>(true);
			if (screen is AbstractPopup popup)
			{
				popups.Add(popup);
			}
			else
			{
				popups.ForEach(p => p.HideByController());
				popups.Clear();
				// False for a null or destroyed screen.
				if ((bool)current)
				{
					current.HideByController();
				}
				current = screen;
			}
			screen.Show(args);
		}

		public static void GoBack()
		{
			if (popups.Count > 0)
			{
				popups[popups.Count - 1].HideByController();
				popups.RemoveAt(popups.Count - 1);
			}
		}
	}
}
