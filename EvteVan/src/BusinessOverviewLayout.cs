/*
 * Builds a read-only summary of a business: four bold captions from localized resources, each
 * followed by a value label bound to the BindingContext, with a thin gray rule after each pair.
 * The stack sits in the top star-sized row of a two-row grid whose bottom row is fixed at 60
 * units. On Android the stack is added directly; on every other platform it is wrapped in a
 * ScrollView. Nothing here sets the BindingContext, so values appear only once a caller or parent
 * supplies an object with CompanyName, Description, LegalEntityValue and GrowthStageValue.
 */
using EvteVan.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Localization;
using Jalralio.Common;

namespace EvteVan
{
	public class BusinessOverviewLayout : Grid
	{
		public BusinessOverviewLayout()
		{
			var template = new StackLayout();

			var nameLabel = new Label
			{
				Text = AppResources.YourBusinessName,
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold
			};

			// Value labels scale their font size with screen height: at App.ScreenHeight 800 the
			// size is 17.6.
			var nameResultLabel = new Label
			{
				AutomationId = TestingHelper.BusinessName,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Fill,
				FontSize = App.ScreenHeight * 0.022,
				TextColor = Color.Black
			};

			var descLabel = new Label
			{
				Text = AppResources.ProfileEditBusinessDesc,
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold
			};

			var descResultLabel = new Label
			{
				AutomationId = TestingHelper.BusinessDesc,
				VerticalOptions = LayoutOptions.Start,
				FontSize = App.ScreenHeight * 0.022,
				HorizontalOptions = LayoutOptions.Fill,
				TextColor = Color.Black
			};

			var legalLabel = new Label {
				Text = AppResources.LegalEntity,
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold
			};

			var legalResultLabel = new Label
			{
				AutomationId = TestingHelper.BusinessDesc,
				VerticalOptions = LayoutOptions.Start,
				FontSize = App.ScreenHeight * 0.022,
				HorizontalOptions = LayoutOptions.Fill,
				TextColor = Color.Black
			};

			var growthLabel = new Label
			{
				Text = AppResources.GrowthStage,
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold
			};

			var growthResultLabel = new Label
			{
				AutomationId = TestingHelper.BusinessDesc,
				VerticalOptions = LayoutOptions.Start,
				FontSize = App.ScreenHeight * 0.022,
				HorizontalOptions = LayoutOptions.Fill,
				TextColor = Color.Black
			};

			// A spacing of 10 separates every caption, value and rule. The bottom padding is zero,
			// so the stack runs straight into the 60-unit row.
			template.Spacing = 10;
			this.Padding = new Thickness(20, 20, 20, 0);
			template.Children.Add(nameLabel);
			template.Children.Add(nameResultLabel);
			template.Children.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Gray});
			template.Children.Add(descLabel);
			template.Children.Add(descResultLabel);
			template.Children.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Gray });
			template.Children.Add(legalLabel);
			template.Children.Add(legalResultLabel);
			template.Children.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Gray });
			template.Children.Add(growthLabel);
			template.Children.Add(growthResultLabel);
			template.Children.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Gray });

			// The star row takes all the height left after the fixed 60-unit bottom row, and this
			// constructor puts nothing in that bottom row.
			this.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition {Height = GridLength.Star},
				new RowDefinition {Height = 60}
			};

			// RuntimePlatform is compared with literal strings, so any platform that does not
			// report exactly "Android" gets the ScrollView, where long text can scroll.
			if(Device.RuntimePlatform == "Android")
			{
				this.Children.Add(template, 0, 0);
			}
			else
			{
				this.Children.Add(new ScrollView { Content = template }, 0, 0);
			}

			// Only the name and description value labels get a transparent background, and only on
			// iOS.
			if(Device.RuntimePlatform == "iOS")
			{
				nameResultLabel.BackgroundColor = Color.Transparent;
				descResultLabel.BackgroundColor = Color.Transparent;
			}

			// bind to the text
			nameResultLabel.SetBinding(Label.TextProperty, "CompanyName");
			descResultLabel.SetBinding(Label.TextProperty, "Description");
			// These paths resolve against the inherited BindingContext; a path the context lacks
			// leaves that label blank instead of raising an error.
			legalResultLabel.SetBinding(Label.TextProperty, "LegalEntityValue");
			growthResultLabel.SetBinding(Label.TextProperty, "GrowthStageValue");
		}
	}
}
