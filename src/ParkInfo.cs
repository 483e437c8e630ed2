/*
 * Describes a park: its levels, flags and price, where -1 means free. A purchase is kept in
 * PlayerPrefs under "park_" plus the asset name, with 1 meaning bought.
 */
using UnityEngine;

public class ParkInfo : ScriptableObject
{
	public class ParkSaveInfo
	{
		internal string key;

		public bool IsBought
		{
			get => PlayerPrefs.GetInt(key) == 1;
			set => PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}

	public LevelInfo[] Levels;

	public bool IsFirstPark;

	public bool IsEditorPark;

	public bool IsLastPark;

	public int Price = -1;

	public int MaxHintsInLevel;

	public ParkSaveInfo GetSaveInfo()
	{
		return new ParkSaveInfo { key = "park_" + name };
	}
}
