using System;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// A row of equal-width option buttons with one selected. The options are the children, added
    /// in code or listed inside the control in XAML; their order gives the segment indexes.
    /// Tapping an option selects it and raises ValueChanged with the old and new index.
    /// </summary>
    public class SegmentedControl : Grid
    {
        public static readonly BindableProperty SelectedSegmentProperty = BindableProperty.Create(
            nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).UpdateSegments());

        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(
            nameof(TintColor), typeof(Color), typeof(SegmentedControl), JalralioColors.JalralioGreen,
            propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).UpdateSegments());

        bool isQuestion;

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public SegmentedControl()
        {
            ColumnSpacing = 0;
        }

        public int SelectedSegment
        {
            get => (int)GetValue(SelectedSegmentProperty);
            set => SetValue(SelectedSegmentProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        /// <summary>
        /// The questions list style, which uses the questions colour instead of TintColor.
        /// </summary>
        public bool IsQuestion
        {
            get => isQuestion;
            set
            {
                isQuestion = value;
                UpdateSegments();
            }
        }

        protected override void OnAdded(View view)
        {
            base.OnAdded(view);

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            SetColumn(view, ColumnDefinitions.Count - 1);
            ((SegmentedControlOption)view).Clicked += HandleOptionClicked;
            UpdateSegments();
        }

        void HandleOptionClicked(object sender, EventArgs e)
        {
            var oldValue = SelectedSegment;
            SelectedSegment = Children.IndexOf((View)sender);

            if (SelectedSegment != oldValue)
            {
                ValueChanged?.Invoke(this, new ValueChangedEventArgs(oldValue, SelectedSegment));
            }
        }

        /// <summary>
        /// The selected option is filled with the tint, the others are outlined in it.
        /// </summary>
        void UpdateSegments()
        {
            var tint = IsQuestion ? JalralioColors.SegmentedControlQuestions : TintColor;

            for (int i = 0; i < Children.Count; i++)
            {
                var option = (SegmentedControlOption)Children[i];
                var isSelected = i == SelectedSegment;

                option.BackgroundColor = isSelected ? tint : Color.Transparent;
                option.TextColor = isSelected ? Color.White : tint;
                option.BorderColor = tint;
            }
        }
    }
}
