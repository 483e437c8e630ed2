/*
 * Fireworks view that can only hide itself.
 */
using UnityEngine;

namespace View
{
	public class FireworksUI : MonoBehaviour
	{
		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
