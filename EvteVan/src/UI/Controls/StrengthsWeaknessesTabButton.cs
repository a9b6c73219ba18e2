/*
 * A Xamarin.Forms button subclass that adds no behaviour of its own.
 */
namespace EvteVan.UI.Controls
{
	public class StrengthsWeaknessesTabButton : Xamarin.Forms.Button
	{
		public StrengthsWeaknessesTabButton()
		{
			
		}
	}
}
