using UnityEngine;

namespace View
{
	public class FireworksUI : MonoBehaviour
	{
		public void Hide()
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
