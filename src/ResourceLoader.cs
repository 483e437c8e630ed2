/*
 * Holds the park list and hands out that same array.
 */
using UnityEngine;

namespace Dordevel
{
	public class ResourceLoader : MonoBehaviour
	{
		[SerializeField]
		private ParkInfo[] parks;

		public ParkInfo[] GetParksCollection()
		{
			return parks;
		}
	}
}
