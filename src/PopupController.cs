/*
 * Shows a message with optional OK and Cancel actions. Either button hides the popup first, then
 * runs its action if one was given. A new Show replaces any actions not yet used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
	public class PopupController : MonoBehaviour
	{
		[SerializeField]
		private Text message;

		private Action onCancel;

		private Action onOk;

		public void Show(string message, Action onCancel = null, Action onOk = null)
		{
			this.message.text = message;
			this.onCancel = onCancel;
			this.onOk = onOk;
			gameObject.SetActive(true);
		}

		public void Ok()
		{
			gameObject.SetActive(false);
			onOk?.Invoke();
		}

		public void Cancel()
		{
			gameObject.SetActive(false);
			onCancel?.Invoke();
		}
	}
}
