/*
 * Header bar for a question module: a three-column grid with a bold white title in the middle
 * column and a two-option segmented control on the right. Setting ViewModel also makes it the
 * grid's binding context, so the children bind to it. IsLoading switches the activity indicator's
 * visibility and spinning together. Tapping the title pops the current page and asks the app view
 * model to show the overview page, unless IsLoading is set.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels.Questions;
using Xamarin.Forms;

namespace EvteVan {
    public class QuestionModuleTitle : Grid {
        ViewModels.BaseViewModel viewModel;
        public SegmentedControl SegControl { get; internal set; }

        public ViewModels.BaseViewModel ViewModel {
            get { return viewModel; }
            set {
                viewModel = value;
                this.BindingContext = viewModel;
            }
        }

        ActivityIndicator activityIndicator;
		bool isLoading;
		/// <summary>
		/// The setter dereferences activityIndicator, so it must not run before the constructor has
		/// assigned it.
		/// </summary>
		public bool IsLoading
		{
			set
			{
                isLoading = value;
                activityIndicator.IsVisible = value;
                activityIndicator.IsRunning = value;
			}
			get
			{
				return isLoading;
			}
		}
        
		public QuestionModuleTitle (string text) {
            // Auto, Star, Auto: the middle column takes whatever width the side columns leave.
            this.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto }
            };
            // Font size is 4.84% of screen width; for example, a width of 375 gives about 18.2.
            var textLabel = new Label {
                Text = text,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = App.ScreenWidth * 0.0484,
                FontFamily = JalralioFonts.Editor.FontFamily(),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };

            var textTapped = new TapGestureRecognizer();
            textLabel.GestureRecognizers.Add(textTapped);
            
            // Width is 29% of the screen; for example, a width of 375 gives 108.75. The right
            // margin is 4% of the width and the bottom margin is 0.895% of the height.
            SegControl = new SegmentedControl {
                WidthRequest = App.ScreenWidth*0.29,
                IsQuestion = true,
                Margin = new Thickness(0,0,App.ScreenWidth*0.04,App.ScreenHeight*0.00895)
            };

            SegControl.Children.Add(new SegmentedControlOption(AppResources.ToDo));
            SegControl.Children.Add(new SegmentedControlOption(AppResources.All));

            // isLoading is still false here, so the indicator starts hidden and stopped.
            this.activityIndicator = new ActivityIndicator {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = App.ScreenWidth * 0.1,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.04, 0),
                Color = Color.White,
                IsRunning = IsLoading,
                IsVisible = IsLoading

            };

            this.Children.Add(textLabel, 1, 0);
            this.Children.Add(SegControl, 2, 0);

          

            // A tap while IsLoading is true does nothing. Otherwise the page is popped before the
            // overview is requested, and any exception stops at the catch instead of leaving the
            // handler.
            textTapped.Tapped += async (sender, e) => {
                try {
					if (IsLoading)
					{
						return;
					}
                    await Navigation.PopAsync ();
                    App.ViewModel.DisplayOvewViewPage ();
                } catch (Exception ex) {
                }
            };

        }
    }
}
