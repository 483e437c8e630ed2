/*
 * Shows or hides a cover image; FadeIn runs its callback at once after showing it, with no
 * animation.
 */
using System;
using UnityEngine;

namespace Dordevel
{
	public class FaderController : MonoBehaviour
	{
		[SerializeField]
		private GameObject image;

		public void FadeIn(Action onFaded)
		{
			image.SetActive(true);
			onFaded();
		}

		public void FadeOut()
		{
			image.SetActive(false);
		}
	}
}
