/*
 * Provides a one-row editor for the business description: a LineEntry bound to Description with a
 * green underline beneath it, inset on each side by 4.7% of screen width.
 */
using Jalralio.Common;
using EvteVan.Extensions;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
	public class CompanyDescriptionLayout : Grid
	{
		public CompanyDescriptionLayout()
		{
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;

			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto },

			};


			// Top padding scales with screen height, so 800 gives 58.4 units.
			Padding = new Thickness(0, (App.ScreenHeight * 0.073), 0, 0);

			var nameEntry = new LineEntry
			{
				Placeholder = Localization.AppResources.YourBusinessDescHint,
				VerticalOptions = LayoutOptions.Start,
				PlaceholderColor = Color.Gray,
				 FontSize = App.ScreenHeight * 0.022,
				AutomationId = TestingHelper.BusinessDesc,
				TextColor = Color.Black
			};

			var lineBoxView = new BoxView
			{
				HeightRequest = App.ScreenHeight * 0.0029,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = JalralioColors.GreenButton
			};

			var inner = new StackLayout
			{
				Margin = new Thickness(App.ScreenWidth * 0.047, 0, App.ScreenWidth * 0.047, 0),
				Children =
				{
					nameEntry,
					lineBoxView
				}
			};

			// Entry.Text binds two-way by default, so typed text is written back to Description on
			// the BindingContext.
			nameEntry.SetBinding(Entry.TextProperty, "Description");

			this.Children.Add(inner, 0, 0);

		}
	}
}
