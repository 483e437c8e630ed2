/*
 * Main screen: each time it is shown it lifts the fader and refills the park list from the
 * ResourceLoader.
 */
using Dordevel;
using Dordevel.UI;
using UnityEngine;

public class ParksListScreenController : AbstractScreen
{
	[SerializeField]
	private ParksListViewController parksView;

	public override void Show(params object[] args)
	{
		base.Show(args);
		ServiceLocator.Instance.FaderController.FadeOut();
		parksView.Init(ServiceLocator.Instance.ResourceLoader.GetParksCollection());
	}
}
