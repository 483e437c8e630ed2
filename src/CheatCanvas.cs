/*
 * Exposes two debug actions, adding coins and clearing saves, for UI buttons to call.
 */
using UnityEngine;

public class CheatCanvas : MonoBehaviour
{
	public void Add1000000Coins()
	{
		Dordevel.PlayerData.Add1000000Coins();
	}

	public void ClearSaves()
	{
		Dordevel.PlayerData.ClearSaves();
	}
}
