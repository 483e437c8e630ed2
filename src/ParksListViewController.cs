/*
 * Lists the parks and marks each one that is neither free nor bought as locked, with its price.
 * Clicking an open park shows its levels. Clicking a locked park buys it if the coins suffice and
 * redraws the list; otherwise nothing happens.
 */
using System.Linq;
using Dordevel;
using Dordevel.UI;
using UnityEngine;
using UnityEngine.UI;

public class ParksListViewController : MonoBehaviour
{
	[SerializeField]
	private Text items;

	private ParkInfo[] parks;

	public void Init(ParkInfo[] parks)
	{
		this.parks = parks;
		items.text = string.Join("\n", parks.Select((park, i) => i + ". " + park.name + (IsOpen(park) ? "" : (" - locked, " + park.Price + " coins"))));
	}

	private static bool IsOpen(ParkInfo park)
	{
		return park.Price == -1 || park.GetSaveInfo().IsBought;
	}

	public void OnParkClick(int index)
	{
		ParkInfo park = parks[index];
		if (IsOpen(park))
		{
			ScreenController.Show<ParkLevelsScreenController>(new object[] { park });
		}
		else if (PlayerData.Coins >= park.Price)
		{
			// For example, 600 coins and a price of 500 leave 100 coins and unlock the park.
			PlayerData.Coins -= park.Price;
			park.GetSaveInfo().IsBought = true;
			Init(parks);
		}
	}
}
