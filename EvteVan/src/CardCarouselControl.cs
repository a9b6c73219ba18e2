/*
 * Exposes a bindable list of CardModel cards, a current index and a background color for a
 * carousel view. It raises IndexChanged or CarouselCardsChanged when the index or the list is
 * assigned through the CLR properties. The card at CarouselIndex is read through
 * CurrentCardDisplayed. DisplayCurrentCardDisplayedAsync builds that card's PageToDisplay type
 * with its parameterless constructor and pushes the new page onto the detail navigation stack of
 * App.Master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvteVan.Helpers;
using Xamarin.Forms;
using static EvteVan.CardCarouselControl;

namespace EvteVan
{
    public class CardCarouselControl : View
    {
        public static bool isTryingToDisplay = false;

        public CardCarouselControl()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }

        public event IndexHandler IndexChanged;
        public event EventHandler CarouselCardsChanged;

        public delegate void IndexHandler(object sender, CarouselIndexEventArgs e);

        public virtual void OnCarouselIndexChanged(CarouselIndexEventArgs e)
        {
            IndexChanged?.Invoke(this, e);
        }

        public virtual void OnCarouselItemChanged(EventArgs e)
        {
            CarouselCardsChanged?.Invoke(this, e);
        }

        public Color ColorBackground
        {
            get => (Color)GetValue(ColorBackgroundProperty);
            set => SetValue(ColorBackgroundProperty, value);
        }

        public int CarouselIndex
        {
            get => (int)GetValue(CarouselIndexProperty);
            // The event fires after SetValue on every assignment through this setter, even when
            // the value is unchanged; bindings write through CarouselIndexProperty directly and do
            // not pass here.
            set
            {
                SetValue(CarouselIndexProperty, value);
                OnCarouselIndexChanged(new CarouselIndexEventArgs(CarouselIndex));
            }
        }

        public IEnumerable<CardModel> CarouselItems
        {
            get => (IEnumerable<CardModel>)GetValue(CarouselItemsProperty);
            set
            {
                SetValue(CarouselItemsProperty, value);
                OnCarouselItemChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Walks CarouselItems with ElementAt, so CarouselIndex must lie inside the sequence; the
        /// result is null only when CarouselItems itself is null.
        /// </summary>
        public CardModel CurrentCardDisplayed => CarouselItems?.ElementAt(CarouselIndex);

        public async Task DisplayCurrentCardDisplayedAsync()
        {
            if (isTryingToDisplay)
            {
                isTryingToDisplay = true;
            }

            if (CurrentCardDisplayed.PageToDisplay == null)
            {
                Application.Current.MainPage.DisplayAlert("Not Implemented",
                    "There was no page type passed into this CardModel. Specify a type in the CardModel constructor to implement this feature.", "Ok");
                return;
            }

            try
            {
                // The master flyout is closed before the push so the new page shows on the detail
                // side; any exception from construction or navigation is caught and dropped, which
                // leaves the current page in place.
                var page = (Page)Activator.CreateInstance(CurrentCardDisplayed.PageToDisplay);
                App.Master.IsPresented = false;

                await App.Master.Detail.Navigation.PushAsync(page);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The default is an empty list, with an index of 0; both properties bind TwoWay.
        /// </summary>
        public static readonly BindableProperty CarouselItemsProperty =
            BindableProperty.Create(nameof(CarouselItems), typeof(IEnumerable<CardModel>), typeof(IEnumerable<CardModel>), new List<CardModel>(), BindingMode.TwoWay);

        public static readonly BindableProperty CarouselIndexProperty =
            BindableProperty.Create(nameof(CarouselIndex), typeof(int), typeof(int), 0, BindingMode.TwoWay);

        public static readonly BindableProperty ColorBackgroundProperty =
            BindableProperty.Create(nameof(ColorBackground), typeof(Color), typeof(CardCarouselControl), JalralioColors.GreenButton);
    }
}
