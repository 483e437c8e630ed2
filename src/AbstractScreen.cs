/*
 * Base for screens: Show activates the object, Hide deactivates it, and ScreenController reaches
 * Hide through HideByController; back goes to ScreenController.GoBack.
 */
using UnityEngine;

namespace Dordevel.UI
{
	public abstract class AbstractScreen : MonoBehaviour
	{
		public virtual void Show(params object[] args)
		{
			gameObject.SetActive(true);
		}

		protected virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		internal void HideByController()
		{
			Hide();
		}

		public virtual void OnBackPressed()
		{
			ScreenController.GoBack();
		}
	}
}
