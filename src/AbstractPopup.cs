/*
 * Popup screens stack over the current screen instead of replacing it.
 */
namespace Dordevel.UI
{
	public abstract class AbstractPopup : AbstractScreen
	{
	}
}
