/*
 * Shows tutorial tips from a fixed-order array: 0 node, 1 remove last, 2 play, 3 camera, 4
 * destroy. Showing a tip hides all the others; cancelling hides only its own.
 */
using UnityEngine;

namespace View
{
	public class GameScreenTutorController : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] tips;

		/// <summary>
		/// An index outside the array hides every tip.
		/// </summary>
		private void ShowTip(int tip)
		{
			for (int i = 0; i < tips.Length; i++)
			{
				tips[i].SetActive(i == tip);
			}
		}

		public void ShowNodeTip()
		{
			ShowTip(0);
		}

		public void CancelNodeTip()
		{
			tips[0].SetActive(false);
		}

		public void ShowRemoveLastTip()
		{
			ShowTip(1);
		}

		public void ShowPlayTip()
		{
			ShowTip(2);
		}

		public void CancelPlayTip()
		{
			tips[2].SetActive(false);
		}

		public void ShowCameraTip()
		{
			ShowTip(3);
		}

		public void CancelCameraTip()
		{
			tips[3].SetActive(false);
		}

		public void ShowDestroyTip()
		{
			ShowTip(4);
		}

		public void CancelDestroyTip()
		{
			tips[4].SetActive(false);
		}
	}
}
