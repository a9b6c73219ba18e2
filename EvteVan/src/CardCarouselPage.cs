/*
 * Builds a page that shows a category icon above a swipeable card carousel and a row of page dots,
 * with all three bound by property name to the page's binding context. The constructor creates the
 * icon, picks its image from the page's runtime subclass type, and stacks the icon frame, carousel
 * and dots. The carousel and the dots both bind to "CurrentIndex", so the two stay in step through
 * the view model. While the page is visible, carousel events also push the index and item count
 * straight into the dots, and a CardViewModel context is asked to refresh its cards.
 */
using FFImageLoading.Forms;
using System;
using System.Linq;
using Xamarin.Forms;
using EvteVan.Helpers;
using EvteVan.ViewModels;

namespace EvteVan
{
    public class CardCarouselPage : BasePage
    {
        DotControl dotControl;
        CachedImage cardIcon;
        public CardCarouselControl CarouselControl;
        /// <summary>
        /// Matches the exact runtime type, so a subclass of one of these pages gets no match, and
        /// an unmatched type leaves Source unset. It writes through cardIcon, so it must run after
        /// that field is assigned, or it throws NullReferenceException.
        /// </summary>
        CachedImage loadIconImage()
        {
            var type = GetType();
            if (type == typeof(Pages.VisionMissionValuesCardPage))
            {
                cardIcon.Source = Constants.VisionMissionValuesIcon;
            }
            else if (type == typeof(PersonalFinanceCardPage))
            {
                cardIcon.Source = Constants.PersonalFinanceIcon;
            }
            else if (type == typeof(MarketAnalysisCardPage))
            {
                cardIcon.Source = Constants.MarketAnalysisIcon;
            }
            else if (type == typeof(ProductsServicesCardPage))
            {
                cardIcon.Source = Constants.ProductsIcon;
            }
            else if (type == typeof(OperationsCardPage))
            {
                cardIcon.Source = Constants.OperationsIcon;
            }
            else if (type == typeof(BusinessFinanceCardPage))
            {
                cardIcon.Source = Constants.BusinessFinanceIcon;
            }
            else if (type == typeof(MarketingStrategyCardPage))
            {
                cardIcon.Source = Constants.MarketStrategyIcon;
            }
            return cardIcon;
        }
        public CardCarouselPage()
        {
            BackgroundColor = JalralioColors.JalralioGreen;
            CarouselControl = new CardCarouselControl();
            dotControl = new DotControl
            {
                VerticalOptions = LayoutOptions.End,
            };
            cardIcon = new CachedImage()
            {
                HeightRequest = App.ScreenHeight * 0.12,
                DownsampleToViewSize = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };

            // This call is placed after cardIcon is created because loadIconImage reads that
            // field.
            var image = loadIconImage();
            StackLayout content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // The IconFrameContainerColor and IconFrameContainerMargin properties read and write
            // this field, so they only work once the constructor has run this far.
            iconFrameContainer = new Frame
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight * 0.12,
                Content = image,
                Padding = new Thickness(0, App.ScreenHeight * 0.014, 0, App.ScreenHeight * 0.014),
                CornerRadius = 0f,
                HasShadow = false,
            };

            content.Padding = new Thickness(0, App.ScreenHeight * 0.028, 0, 0);

            content.Children.Add(iconFrameContainer);
            content.Children.Add(CarouselControl);
            content.Children.Add(dotControl);

            // Two-way bindings let a swipe write the new index and items back to the view model,
            // which the dots then read through their own "CurrentIndex" binding.
            CarouselControl.SetBinding(CardCarouselControl.CarouselItemsProperty, "CarouselItems", BindingMode.TwoWay);
            CarouselControl.SetBinding(CardCarouselControl.CarouselIndexProperty, "CurrentIndex", BindingMode.TwoWay);
            CarouselControl.SetBinding(CardCarouselControl.ColorBackgroundProperty, "ColorBackground");

            dotControl.SetBinding(DotControl.CurrentIndexProperty, "CurrentIndex");
            dotControl.SetBinding(DotControl.TotalDotsProperty, "CardCount");
            dotControl.SetBinding(DotControl.SelectedDotsColorProperty, "ColorBackground");

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    break;
                case Device.iOS:
                    content.Padding = new Thickness(0, App.ScreenHeight * 0.028, 0, 0);
                    break;
            }

            Content = content;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The index is copied before the handlers are attached, so this assignment does not
            // trigger updateDots.
            CarouselControl.CarouselIndex = dotControl.CurrentIndex;
            // Handlers are attached here and detached in OnDisappearing, so each appearance adds
            // exactly one subscription.
            CarouselControl.IndexChanged += updateDots;
            CarouselControl.CarouselCardsChanged += updateDots;

            var cardViewModel = BindingContext as CardViewModel;
            // A context that is not a CardViewModel skips the card refresh, but the handlers above
            // stay attached.
            if (cardViewModel == null) return;
            await cardViewModel.UpdateCards();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CarouselControl.IndexChanged -= updateDots;
            CarouselControl.CarouselCardsChanged -= updateDots;
        }

        /// <summary>
        /// Handles events that carry plain EventArgs, such as a change to the card set. It wraps
        /// the carousel's current index in index arguments and passes them to the other overload.
        /// </summary>
        void updateDots(object sender, EventArgs e)
        {
            updateDots(sender, new CarouselIndexEventArgs(CarouselControl.CarouselIndex));
        }

        void updateDots(object sender, CarouselIndexEventArgs e)
        {
            var carousel = sender as CardCarouselControl;

            dotControl.CurrentIndex = e.NewIndex;
            // With five carousel items, TotalDots becomes 5. If the sender is not a
            // CardCarouselControl or its items are null, the count falls back to 1.
            dotControl.TotalDots = carousel?.CarouselItems?.Count() ?? 1;
        }
        /// <summary>
        /// Setting this replaces the image that loadIconImage chose in the constructor.
        /// </summary>
        public ImageSource IconSource
        {
            get => cardIcon.Source;
            set => cardIcon.Source = value;
        }
        Frame iconFrameContainer;
        public Color IconFrameContainerColor
        {
            get => iconFrameContainer.BackgroundColor;
            set => iconFrameContainer.BackgroundColor = value;
        }
        public Thickness IconFrameContainerMargin
        {
            get => iconFrameContainer.Margin;
            set => iconFrameContainer.Margin = value;
        }
    }
}
