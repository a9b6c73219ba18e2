/*
 * Builds a scrollable text panel that stacks, top to bottom, a short description, a gray rule, a
 * long description, a second gray rule and a footer row with a colored checkbox beside footer
 * text. Every size and margin is a fraction of App.ScreenHeight or App.ScreenWidth, so the layout
 * scales with the device. The constructor does all the work, and the whole stack is the grid's
 * only child.
 */
using EvteVan.Helpers;
using Xamarin.Forms;
using EvteVan.Extensions;

namespace EvteVan
{
	public class AboutFundingAndResourcesLayout : Grid
	{
		public AboutFundingAndResourcesLayout(string shortDescriptionText, string longDescriptionText, Color colorCheck, string textFooter)
		{
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;

			// One Auto row is enough because the scroll view is the only child, placed at row 0,
			// column 0.
			RowDefinitions = new RowDefinitionCollection()
			{
				new RowDefinition { Height = GridLength.Auto },
			};

			// The top padding scales with screen height; for example, a height of 800 gives 58.4.
			Padding = new Thickness(0, App.ScreenHeight * 0.073, 0, 0);

			HtmlFormattedLabel shortDescription = new HtmlFormattedLabel
			{
				Text = shortDescriptionText,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				FontFamily = JalralioFonts.DefaultFontFamily,

			};

			HtmlFormattedLabel longDescription = new HtmlFormattedLabel
			{
				Text = longDescriptionText,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				FontFamily = JalralioFonts.DefaultFontFamily,
			};

			// The rule's thickness is 0.29% of screen height, about 2.3 for a height of 800.
			BoxView lineTop = new BoxView
			{
				HeightRequest = App.ScreenHeight * 0.0029,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Gray
			};

			BoxView lineBottom = new BoxView
			{
				HeightRequest = App.ScreenHeight * 0.0029,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Gray
			};

			CheckBox checkBox = new CheckBox
			{
				Color = colorCheck,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};

			HtmlFormattedLabel footerText = new HtmlFormattedLabel
			{
				Text = textFooter,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = App.ScreenHeight * 0.023,
				FontFamily = JalralioFonts.DefaultFontFamily
			};

			StackLayout footer = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					checkBox,
					footerText
				}
			};

			// The order of Children sets the visual order. The 4.7% screen-width margin on both
			// sides keeps the text off the screen edges.
			StackLayout content = new StackLayout
			{
				Margin = new Thickness(App.ScreenWidth * 0.047, 0, App.ScreenWidth * 0.047, 0),
				Children =
				{
					shortDescription,
					lineTop,
					longDescription,
					lineBottom,
					footer,
				}
			};

			// The scroll view lets long description text run past the screen height without being
			// clipped.
			ScrollView scrollView = new ScrollView()
			{
				Content = content
			};

		   this.Children.Add(scrollView,0,0 );
		
		}

		/// <summary>
		/// Wraps text in an HTML div whose inline style carries the font family and a pixel font
		/// size.
		/// </summary>
		string FormatHtmlText(string text, double fontSize = 0, string fontFamily = null)
		{
			// Zero means no size was given, so 4% of screen height is used; a height of 800 gives
			// 32px.
			if (fontSize == 0)
			{
				fontSize = App.ScreenHeight * 0.04;
			}

			if (fontFamily == null)
			{
				// Android names the font asset file, then the family after '#', while iOS uses the
				// family name alone.
				if (Device.RuntimePlatform == Device.Android)
				{
					fontFamily = "Lobster-Regular.ttf#Lobster-Regular";
				} else if (Device.RuntimePlatform == Device.iOS)
				{
					fontFamily = "Lobster-Regular";
				}
			}

			string fontData = "<div style='font-family: " + fontFamily + "; font-size: " + fontSize.ToString() + "px;'>" + text + "</div>";
			return fontData;
		}
	}
}
