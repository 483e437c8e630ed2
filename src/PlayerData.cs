/*
 * Player values kept as PlayerPrefs integers: hint count, coins, and a flag stored as 1 or 0.
 * Unset keys read as 0.
 */
using UnityEngine;

namespace Dordevel
{
	public static class PlayerData
	{
		public static int HintsCount
		{
			get => PlayerPrefs.GetInt("hints");
			set => PlayerPrefs.SetInt("hints", value);
		}

		public static int Coins
		{
			get => PlayerPrefs.GetInt("coins");
			set => PlayerPrefs.SetInt("coins", value);
		}

		public static bool SpecialOfferIsBought
		{
			get => PlayerPrefs.GetInt("special_offer") == 1;
			set => PlayerPrefs.SetInt("special_offer", value ? 1 : 0);
		}

		public static void Add1000000Coins()
		{
			Coins += 1000000;
		}

		/// <summary>
		/// Also erases level stars and bought parks.
		/// </summary>
		public static void ClearSaves()
		{
			PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// Returns how many times the trigger was checked before and counts this call, so the first
		/// call gives 0.
		/// </summary>
		public static int CheckTrigger(string name)
		{
			int count = PlayerPrefs.GetInt("trigger_" + name);
			PlayerPrefs.SetInt("trigger_" + name, count + 1);
			return count;
		}
	}
}
