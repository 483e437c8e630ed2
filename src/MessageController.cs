/*
 * Shows a message with some stars lit, and can hide it after 3 seconds, or 1.5 when fast.
 */
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public class MessageController : MonoBehaviour
	{
		[SerializeField]
		private Text text;

		[SerializeField]
		private GameObject[] stars;

		public void Show(string message, bool fast, int starsCount, bool hide)
		{
			// Cancels a pending hide from an earlier message so it can't close this one.
			CancelInvoke();
			text.text = message;
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].SetActive(i < starsCount);
			}
			gameObject.SetActive(true);
			if (hide)
			{
				Invoke("Hide", fast ? 1.5f : 3f);
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
