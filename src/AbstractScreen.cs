using UnityEngine;

namespace Dordevel.UI
{
	public abstract class AbstractScreen : MonoBehaviour
	{
		public virtual void Show(params object[] args)
		{
			base.gameObject.SetActive(value: true);
		}

		protected virtual void Hide()
		{
			base.gameObject.SetActive(value: false);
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
