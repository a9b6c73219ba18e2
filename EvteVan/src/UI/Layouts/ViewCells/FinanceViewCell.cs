/*
 * The row is built once per cell as a three-column grid, and OnBindingContextChanged refills the
 * name and amount whenever a FinanceModel arrives. IsEditable only toggles the trash icon's
 * visibility. Taps on the icon are forwarded through OnItemDelete, and whoever subscribes does the
 * actual removal.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.ViewCells
{
    /// <summary>
    /// One finance row: the name, the amount with its frequency and, when editable, a trash icon
    /// that hands the row's FinanceModel to OnItemDelete. Cells are recycled, so every label is
    /// refilled from the BindingContext.
    /// </summary>
    public class FinanceViewCell : ViewCell
    {
        /// <summary>
        /// The default of true matches the icon's initial visibility; Xamarin runs this callback
        /// only when the value actually changes, so a cell left at the default never touches
        /// deleteLabel.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(
            nameof(IsEditable), typeof(bool), typeof(FinanceViewCell), true,
            propertyChanged: (bindable, oldValue, newValue) => ((FinanceViewCell)bindable).deleteLabel.IsVisible = (bool)newValue);

        public event Action<FinanceModel> OnItemDelete;

        readonly Label nameLabel;
        readonly Label amountLabel;
        readonly FontAwesomeLabel deleteLabel;

        public FinanceViewCell()
        {
            nameLabel = new Label { TextColor = JalralioColors.TextColor, VerticalOptions = LayoutOptions.Center };
            amountLabel = new Label { TextColor = JalralioColors.TextColor, VerticalOptions = LayoutOptions.Center };
            deleteLabel = new FontAwesomeLabel
            {
                Text = FontAwesomeIcons.Trash,
                FontSize = 20,
                TextColor = JalralioColors.JalralioGreen,
                VerticalOptions = LayoutOptions.Center,
                Margin = 6
            };

            var deleteTapped = new TapGestureRecognizer();
            // BindingContext is read when the tap happens, not captured when the cell is built, so
            // a recycled cell reports the model it now shows; a context that is not a FinanceModel
            // makes the tap do nothing.
            deleteTapped.Tapped += (sender, e) =>
            {
                if (BindingContext is FinanceModel financeModel)
                {
                    OnItemDelete?.Invoke(financeModel);
                }
            };
            deleteLabel.GestureRecognizers.Add(deleteTapped);

            var grid = new Grid
            {
                Padding = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Column 0 is star-width, so the name takes the leftover width while the amount and
            // icon keep their own size.
            grid.Children.Add(nameLabel, 0, 0);
            grid.Children.Add(amountLabel, 1, 0);
            grid.Children.Add(deleteLabel, 2, 0);

            View = grid;
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Without a FinanceModel the labels keep their previous text.
            if (!(BindingContext is FinanceModel financeModel))
            {
                return;
            }

            nameLabel.Text = financeModel.FinanceName;
            // The currency format follows the current culture, e.g. 12.5 with Week gives "$12.50"
            // under en-US followed by TextPer and TextWeek joined with spaces; a frequency with no
            // period adds nothing.
            amountLabel.Text = financeModel.DollarValue.ToString("C") + PeriodText(financeModel.FrequencyOfFinance);
        }

        /// <summary>
        /// " per Day" and the like; Fixed and Variable amounts have no period.
        /// </summary>
        static string PeriodText(FinanceFrequency frequency)
        {
            // Any frequency outside the four listed falls to default and gets an empty suffix.
            switch (frequency)
            {
                case FinanceFrequency.Day:
                    return " " + AppResources.TextPer + " " + AppResources.TextDay;
                case FinanceFrequency.Week:
                    return " " + AppResources.TextPer + " " + AppResources.TextWeek;
                case FinanceFrequency.Month:
                    return " " + AppResources.TextPer + " " + AppResources.TextMonth;
                case FinanceFrequency.Year:
                    return " " + AppResources.TextPer + " " + AppResources.TextYear;
                default:
                    return string.Empty;
            }
        }
    }
}
