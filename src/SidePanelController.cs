/*
 * Shows a park's stars out of three per level, for example "5/9" for three levels with 2, 3 and 0
 * stars, and the special-offer button until the offer is bought. Init replaces the static OnBuy
 * handler, so a purchase hides this panel's button.
 */
using System.Linq;
using Dordevel;
using Dordevel.UI;
using UnityEngine;
using UnityEngine.UI;

public class SidePanelController : MonoBehaviour
{
	[SerializeField]
	private Text stars;

	[SerializeField]
	private GameObject specialOfferButton;

	public void Init(ParkInfo park)
	{
		stars.text = park.Levels.Sum(level => level.GetSaveInfo().StarsCount) + "/" + park.Levels.Length * 3;
		specialOfferButton.SetActive(!PlayerData.SpecialOfferIsBought);
		SpecialOfferPopup.OnBuy = delegate
		{
			specialOfferButton.SetActive(false);
		};
	}

	public void ShowSpecialOffer()
	{
		ScreenController.Show<SpecialOfferPopup>();
	}
}
