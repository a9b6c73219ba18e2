/*
 * Exposes a set of question cards, the selected card index, a background color and a segment
 * selection as bindable properties for a page to bind to. Assigning CarouselIndex or CarouselItems
 * through their CLR setters first stores the value and then raises IndexChanged or
 * CarouselCardsChanged. Listeners therefore get a push notification as well as the binding update.
 * The index, items and segment selection default to two-way binding, so the control's changes flow
 * back to the bound source.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace EvteVan
{
    public class QuestionCardCarouselControl : View
    {
        /// <summary>
        /// One empty list object serves as the default for every instance that never sets
        /// CarouselItems.
        /// </summary>
        public static readonly BindableProperty CarouselItemsProperty =
            BindableProperty.Create(nameof(CarouselItems), typeof(IEnumerable<QuestionCardModel>),
                typeof(IEnumerable<QuestionCardModel>), new List<QuestionCardModel>(), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CarouselIndexProperty =
            BindableProperty.Create(nameof(CarouselIndex), typeof(int), typeof(int), 0, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ColorBackgroundProperty = BindableProperty.Create(
            propertyName: nameof(ColorBackground),
            returnType: typeof(Color),
            declaringType: typeof(QuestionCardCarouselControl),
            defaultValue: EvteVan.Helpers.JalralioColors.GreenButton,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty QuestionSegmentControlSelectionProperty =
            BindableProperty.Create(nameof(QuestionSegmentControlSelection), typeof(int), typeof(int), 0, defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Raised only from the CarouselIndex setter. A binding that writes CarouselIndexProperty
        /// directly does not go through that setter, so it does not raise this event.
        /// </summary>
        public event IndexHandler IndexChanged;

        public delegate void IndexHandler(object sender, CarouselIndexEventArgs e);

        public event EventHandler CarouselCardsChanged;

        public QuestionCardCarouselControl()
        {
            // By default the control fills the available space in both directions. Callers can
            // replace these options.
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }

        public virtual void OnCarouselIndexChanged(CarouselIndexEventArgs e)
        {
            IndexChanged?.Invoke(this, e);
        }

        public virtual void OnCarouselItemChanged(EventArgs e)
        {
            this.CarouselCardsChanged?.Invoke(this, e);
        }

        public Color ColorBackground
        {
            get => (Color)GetValue(ColorBackgroundProperty);
            set => SetValue(ColorBackgroundProperty, value);
        }

        public int CarouselIndex
        {
            get => (int)GetValue(CarouselIndexProperty);
            set
            {
                // The event is raised after SetValue, so handlers that read CarouselIndex see the
                // new value. It is raised even when the value has not changed.
                SetValue(CarouselIndexProperty, value);
                OnCarouselIndexChanged(new CarouselIndexEventArgs(CarouselIndex));
            }
        }

        public IEnumerable<QuestionCardModel> CarouselItems
        {
            get => (IEnumerable<QuestionCardModel>)GetValue(CarouselItemsProperty);
            set
            {
                SetValue(CarouselItemsProperty, value);
                // Raised on every assignment, even when the same sequence is assigned again.
                OnCarouselItemChanged(EventArgs.Empty);
            }
        }

        public int QuestionSegmentControlSelection {
            get => (int)GetValue(QuestionSegmentControlSelectionProperty);
            set => SetValue(QuestionSegmentControlSelectionProperty, value);
        }
    }
}
