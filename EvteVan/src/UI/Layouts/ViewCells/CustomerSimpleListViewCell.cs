/*
 * List cell that shows its whole binding context as text, bound with the "." path, in a single
 * black label inside a horizontal stack.
 */
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.ViewCells
{
	class CustomerSimpleListViewCell : ViewCell
	{
		public CustomerSimpleListViewCell()
		{

			var CodeLabel = new Label
			{
				TextColor = Color.Black,
				Margin = new Thickness (App.ScreenWidth * 0.033, App.ScreenHeight * 0.01, 0 ,0)
			};
			CodeLabel.SetBinding (Label.TextProperty, ".");

			var item = new StackLayout
			{
				Orientation=StackOrientation.Horizontal,
				Children = {
					CodeLabel
				}
			};

			View = item;
		}
	}
}
