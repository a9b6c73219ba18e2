/*
 * Renders a white, green-outlined card that lists seven title and value pairs in a two-column
 * grid, with thin gray separator lines between them. The constructor scales padding, margin and
 * corner radius from App.ScreenWidth and App.ScreenHeight, then installs an empty grid as the
 * content. The first size allocation with positive height fills that grid. Every such allocation
 * rebuilds its row heights. Each value label binds its Text to a property of the inherited
 * BindingContext, so the view model must be set on this frame or on one of its ancestors.
 */
using System;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
	public class MarketAnalysisOverviewLayout : EvteVan.Extensions.CustomFrame
	{
		/// <summary>
		/// Column 0 is Auto, so it sizes to the widest title. Column 1 takes the remaining width
		/// for values. Even rows hold content and odd rows hold separators.
		/// </summary>
		private Grid overviewGrid;
		
		public MarketAnalysisOverviewLayout()
		{
			// Insets are fractions of the screen size. For example, a 375 by 667 screen gives
			// about 4.24 on the left and right and 9.34 on the top and bottom.
			Padding = new Thickness(App.ScreenWidth * 0.0113, App.ScreenHeight * 0.014, App.ScreenWidth * 0.0113,App.ScreenHeight * 0.014);
			overviewGrid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto},
					new ColumnDefinition { Width = GridLength.Star }
				}
			 };
			BackgroundColor = Color.White;
			HasShadow = false;
			OutlineColor = JalralioColors.JalralioGreen;
			// Convert.ToInt32 rounds to the nearest integer, so 667 times 0.014, which is 9.338,
			// becomes a radius of 9.
			CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.014);
			Margin = new Thickness(App.ScreenWidth * 0.048, App.ScreenHeight * 0.014);
			Content = overviewGrid;
			
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// A layout pass can report zero height before the real size is known. Returning here
			// avoids building the UI and computing rows from a height that is not yet real.
			if(height <= 0){
				return;
			}
			// An empty Children collection acts as a build-once guard. Because addUi adds
			// children, later allocations only recompute row heights and never duplicate views.
			if(overviewGrid.Children.Count == 0){
				addUi();
			}

			// The row height is the grid's own current Height divided by 7 and rounded up, not the
			// height parameter. With a grid height of 350 each content row is 50. Those seven rows
			// plus the six 1-unit separator rows then total 356.
			var rowHight = Math.Ceiling(this.overviewGrid.Height / 7);
			// These are thirteen definitions alternating content and separator. The row indexes
			// used in addUi, such as 0, 2 through 12 for content and 1, 3 through 11 for lines,
			// depend on this exact order.
			this.overviewGrid.RowDefinitions = new RowDefinitionCollection{
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
				new RowDefinition { Height = 1 }, 
				new RowDefinition { Height = rowHight }, 
			};	
		}

		/// <summary>
		/// Each call returns a new BoxView because a view can have only one parent. The same
		/// instance cannot be reused across rows.
		/// </summary>
		BoxView createSeperator(){
			var seperator = new BoxView();
			seperator.HeightRequest = 1;
			seperator.HorizontalOptions = LayoutOptions.FillAndExpand;
			seperator.BackgroundColor = Color.FromHex("#9B9B9B");
			return seperator;
		}

		/// <summary>
		/// Creates the seven value labels first, then places bold titles in column 0, separators
		/// across both columns, and values in column 1. The bindings are set last.
		/// </summary>
		void addUi(){
			var marketIndustryValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black,
			};				
			// Unlike the other value labels, this one uses a fixed right margin of 5 rather than
			// one scaled from the screen width.
			var marketIndustryValue1Label = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,5, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};				
			var marketGrowthValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};				
			var marketAgeValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};		
			var marketIndustryRegulationsValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};				
			var marketIndustryVolatilityValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};				
			var marketIndustryCompetitionValueLabel = new Label{
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0,0,App.ScreenWidth * 0.0113, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = Color.Black
			};	
			// Uses the overload Add(view, column, row). Each title gets the same screen-scaled
			// left margin, which pairs with the right margin on the value labels.
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisIndustry,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 0);
			// Uses the overload Add(view, left, right, top, bottom), where right and bottom are
			// exclusive. Columns 0 to 2 span both columns, and rows 1 to 2 cover row 1 only.
			overviewGrid.Children.Add(createSeperator(), 0, 2, 1, 2);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisSegment,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 2);
			overviewGrid.Children.Add(createSeperator(), 0, 2, 3, 4);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisMarketGrowth,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 4);
			overviewGrid.Children.Add(createSeperator(), 0, 2, 5, 6);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisMarketAge,Margin = new Thickness(App.ScreenWidth * 0.0113,0,0,0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 6);
			overviewGrid.Children.Add(createSeperator(), 0, 2, 7, 8);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisIndustryRegulationTitle,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 8);
			overviewGrid.Children.Add(createSeperator(), 0, 2, 9, 10);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisIndustryVolatilityTitle,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 10);
			overviewGrid.Children.Add(createSeperator(), 0, 2, 11, 12);
			overviewGrid.Children.Add(new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = Localization.AppResources.MarketAnalysisCompetitorsTitle,Margin = new Thickness(App.ScreenWidth * 0.0113, 0, 0, 0),VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 12);
			overviewGrid.Children.Add(marketIndustryValueLabel, 1, 0);
			overviewGrid.Children.Add(marketIndustryValue1Label, 1, 2);
			overviewGrid.Children.Add(marketGrowthValueLabel, 1, 4);
			overviewGrid.Children.Add(marketAgeValueLabel, 1, 6);
			overviewGrid.Children.Add(marketIndustryRegulationsValueLabel, 1, 8);
			overviewGrid.Children.Add(marketIndustryVolatilityValueLabel, 1, 10);
			overviewGrid.Children.Add(marketIndustryCompetitionValueLabel, 1, 12);
			// Binding paths are plain strings resolved at runtime against the BindingContext. A
			// misspelled or missing property produces no compile error, and the label simply shows
			// no text.
			marketIndustryValueLabel.SetBinding(Label.TextProperty, "IndustryDisplay");
			marketIndustryValue1Label.SetBinding(Label.TextProperty, "IndustrySegmentDisplay");
			marketGrowthValueLabel.SetBinding(Label.TextProperty, "MarketGrowthDisplay");
			marketAgeValueLabel.SetBinding(Label.TextProperty, "MarketAgeDisplay");
			marketIndustryCompetitionValueLabel.SetBinding(Label.TextProperty, "CompetitionDisplay");
			marketIndustryRegulationsValueLabel.SetBinding(Label.TextProperty, "RegulationsDisplay");
			marketIndustryVolatilityValueLabel.SetBinding(Label.TextProperty, "VolatilityDisplay");
		}
	}
}
