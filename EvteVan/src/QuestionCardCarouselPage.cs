/*
 * Builds a green page that stacks a question-card carousel above a row of dots, binding both to
 * the same view-model properties so the dots follow the carousel's position. While the page is
 * visible, the carousel's index and card-change events feed updateDots, which copies the
 * carousel's index and card count into the dot row. The handlers are attached in OnAppearing and
 * removed in OnDisappearing. On appearing, the page also asks a QuestionCardViewModel binding
 * context to refresh its categories.
 */
namespace EvteVan {
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using ViewModels;
    using ViewModels.Questions;
    using Helpers;

    public class QuestionCardCarouselPage : BasePage {
        DotControl dotControl;

        public QuestionCardCarouselControl CarouselControl;

        public QuestionCardCarouselPage () {
            this.BackgroundColor = JalralioColors.JalralioGreen;
            CarouselControl = new QuestionCardCarouselControl ();
            dotControl = new DotControl {
                VerticalOptions = LayoutOptions.End,
            };
            // Top padding is 2.8% of screen height; for example, a height of 800 gives 22.4.
            var container = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness (0, App.ScreenHeight * 0.028, 0, 0),
                Children = {
                    CarouselControl,
                    dotControl
                }
            };

            // Two-way bindings let swipes and segment changes in the carousel write back to the
            // view model. ColorBackground gives no mode, so the property's default applies.
            CarouselControl.SetBinding (QuestionCardCarouselControl.CarouselItemsProperty, "CarouselItems", BindingMode.TwoWay);
            CarouselControl.SetBinding (QuestionCardCarouselControl.CarouselIndexProperty, "CurrentIndex", BindingMode.TwoWay);
            CarouselControl.SetBinding (QuestionCardCarouselControl.ColorBackgroundProperty, "ColorBackground");
            CarouselControl.SetBinding (QuestionCardCarouselControl.QuestionSegmentControlSelectionProperty, "SelectedSegment", BindingMode.TwoWay);
			// The dots read the same CurrentIndex that the carousel writes back, plus CardCount,
			// so both views track one position.
			dotControl.SetBinding (DotControl.CurrentIndexProperty, "CurrentIndex");
            dotControl.SetBinding (DotControl.TotalDotsProperty, "CardCount");
            dotControl.SetBinding (DotControl.SelectedDotsColorProperty, "ColorBackground");
           
switch (Device.RuntimePlatform) {
                case Device.iOS:
                    container.Padding = new Thickness (0, App.ScreenHeight * 0.028, 0, 0);
                    break;
                case Device.Android:
                    break;
            }
            this.Content = container;
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();
            // Restores the carousel to the dot row's last index before the handlers are attached.
            CarouselControl.CarouselIndex = dotControl.CurrentIndex;
            // For each event, the compiler picks the updateDots overload that matches that event's
            // handler type.
            CarouselControl.IndexChanged += updateDots;
            CarouselControl.CarouselCardsChanged += updateDots;
            var viewModel = this.BindingContext as QuestionCardViewModel;
            // Without a QuestionCardViewModel as context, the categories refresh is skipped.
            if (viewModel == null) {
                return;
            }
            await viewModel.UpdateCategories ();
        }

        protected override void OnDisappearing () {
            base.OnDisappearing ();
            CarouselControl.IndexChanged -= updateDots;
            CarouselControl.CarouselCardsChanged -= updateDots;
        }

        /// <summary>
        /// Wraps the carousel's current CarouselIndex in CarouselIndexEventArgs, so events with
        /// plain EventArgs share the same update path.
        /// </summary>
        void updateDots (object sender, EventArgs e) {
            updateDots (sender, new CarouselIndexEventArgs (CarouselControl.CarouselIndex));
        }

        void updateDots (object sender, CarouselIndexEventArgs e) {
            var carousel = sender as QuestionCardCarouselControl;
            dotControl.CurrentIndex = e.NewIndex;
            // If the sender is not a QuestionCardCarouselControl, or it has no items, TotalDots
            // falls back to 1; otherwise five items give five dots.
            dotControl.TotalDots = carousel?.CarouselItems?.Count () ?? 1;
        }

    }
}
