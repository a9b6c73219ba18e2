/*
 * A rounded card with a title, a price line and a chevron, which expands on tap to show a list of
 * finance entries. Tapping flips DetailsDisplayed, and its change callback shows or hides the list
 * and swaps the chevron, but only when FinanceModels is non-null. Setting FinanceModels drops
 * entries with blank names, feeds the filtered list to the ListView and overwrites the price text
 * with their formatted total. Setting Price writes the given text directly instead. Both paths
 * colour the price for titles containing "net".
 */
using System;
using System.Linq;
namespace EvteVan
{
    public class ExpandableFinanceView : Xamarin.Forms.Frame
    {
        public Xamarin.Forms.ListView DetailsList;
        public FontAwesomeLabel chevron;

        public ExpandableFinanceView()
        {
            // The first two rows have a fixed height of 20 and hold the title and the price. The
            // third row sizes itself to the details list. Column 0 stretches, and column 1 fits
            // the chevron.
            var grid = new Xamarin.Forms.Grid() { RowSpacing = 2 };
            grid.RowDefinitions = new Xamarin.Forms.RowDefinitionCollection
            {
                new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(20) },
                new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(20) },
                new Xamarin.Forms.RowDefinition() { Height = Xamarin.Forms.GridLength.Auto }
            };

            grid.ColumnDefinitions = new Xamarin.Forms.ColumnDefinitionCollection
            {
                new Xamarin.Forms.ColumnDefinition() { Width = Xamarin.Forms.GridLength.Star },
                new Xamarin.Forms.ColumnDefinition() { Width = Xamarin.Forms.GridLength.Auto }
            };

            titleLabel = new Xamarin.Forms.Label() { FontAttributes = Xamarin.Forms.FontAttributes.Bold };
            priceLabel = new  Xamarin.Forms.Label();

            // The chevron starts pointing down, which matches the false default of
            // DetailsDisplayed.
            chevron = new FontAwesomeLabel()
            {
                Text = Helpers.FontAwesomeIcons.DownChevron,
                TextColor = Helpers.JalralioColors.JalralioGreen,
                FontSize = 30,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
            };
            // The list starts hidden, and only ToggleDetails makes it visible.
            DetailsList = new Xamarin.Forms.ListView(Xamarin.Forms.ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(UI.Layouts.ViewCells.FinanceViewCell)),
                IsVisible = false,
                SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None,
                HasUnevenRows = true,
            };

            // The bounds are left, right, top and bottom, with the right and bottom ends
            // exclusive. So the chevron fills column 1 across rows 0 and 1, and the labels and
            // list span both columns.
            grid.Children.Add(chevron, 1, 2, 0, 2);
            grid.Children.Add(titleLabel, 0, 2, 0, 1);
            grid.Children.Add(priceLabel, 0, 2, 1, 2);
            grid.Children.Add(DetailsList, 0, 2, 2, 3);

            var tapGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer();
            // The tap only flips the property. ToggleDetails does the visual work, so setting
            // DetailsDisplayed through a binding behaves the same as a tap.
            tapGestureRecognizer.Tapped += (sender, e) => { DetailsDisplayed = !DetailsDisplayed; };
            GestureRecognizers.Add(tapGestureRecognizer);

            Content = grid;
            Padding = 10;
            HasShadow = false;
            CornerRadius = 10;
            OutlineColor = Helpers.JalralioColors.JalralioGreen;
            BackgroundColor = Xamarin.Forms.Color.White;

        }

        /// <summary>
        /// Each change to Title runs UpdateTitle, which copies the text into titleLabel.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty TitleProperty = Xamarin.Forms.BindableProperty.Create("Title", typeof(string),
                                                                                typeof(string), string.Empty,
                                                                                Xamarin.Forms.BindingMode.TwoWay, null, UpdateTitle);
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Price is expected to be a currency-formatted string, because UpdatePrice parses it.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty PriceProperty = Xamarin.Forms.BindableProperty.Create("Price", typeof(string),
                                                                                typeof(string), string.Empty,
                                                                                Xamarin.Forms.BindingMode.OneWay, null, UpdatePrice);
        public string Price
        {
            get { return (string)GetValue(PriceProperty); }
            set { SetValue(PriceProperty, value); }
        }

        /// <summary>
        /// With the TwoWay default, a toggle made by tapping flows back to a bound source.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty DetailsDisplayedProperty = Xamarin.Forms.BindableProperty.Create("DetailsDisplayed", typeof(bool),
                                                                                   typeof(bool), false,
                                                                                   Xamarin.Forms.BindingMode.TwoWay, null, ToggleDetails);

        public bool DetailsDisplayed
        {
            get { return (bool)GetValue(DetailsDisplayedProperty); }
            set { SetValue(DetailsDisplayedProperty, value); }
        }

        /// <summary>
        /// Each change runs UpdateModels, which replaces the list items and the price text.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty FinanceModelsProperty = Xamarin.Forms.BindableProperty.Create("FinanceModels", typeof(System.Collections.Generic.IEnumerable<FinanceModel>),
                                                                               typeof(System.Collections.Generic.IEnumerable<FinanceModel>), null,
                                                                               Xamarin.Forms.BindingMode.OneWay, null, UpdateModels);
        public System.Collections.Generic.IEnumerable<FinanceModel> FinanceModels
        {
            get { return (System.Collections.Generic.IEnumerable<FinanceModel>)GetValue(FinanceModelsProperty); }
            set { SetValue(FinanceModelsProperty, value); }
        }

        private Xamarin.Forms.Label priceLabel;
        private Xamarin.Forms.Label titleLabel;

        /// <summary>
        /// The value is parsed with NumberStyles.Currency under the current culture. For example,
        /// under en-US "$1,250" gives 1250 and "($40)" gives -40. A null value counts as 0.
        /// </summary>
        public static void UpdatePrice(Xamarin.Forms.BindableObject sender, object oldValue, object newValue)
        {
            var expandable = sender as ExpandableFinanceView;

            //get the value of our label
            double num = newValue == null ? 0 : double.Parse(newValue as string, System.Globalization.NumberStyles.Currency, null);

            // The colour changes only when the title contains "net", in any case. Other titles
            // keep their previous colour. The check reads titleLabel, so Title must be set before
            // Price for the check to see it.
            if (expandable.titleLabel.Text?.ToLower().Contains("net") == true)
            {
                if (num > 0)
                    expandable.priceLabel.TextColor = Xamarin.Forms.Color.Green;

                else if (num < 0)
                    expandable.priceLabel.TextColor = Xamarin.Forms.Color.Red;
                else
                    expandable.priceLabel.TextColor = Xamarin.Forms.Color.Black;
            }

            // The label shows the original string, not the parsed number.
            expandable.priceLabel.Text = (string)newValue;
        }

        public static void UpdateTitle(Xamarin.Forms.BindableObject sender, object oldValue, object newValue)
        {
            var expandable = sender as ExpandableFinanceView;
            // Title defaults to string.Empty, so the callback receives a string.
            expandable.titleLabel.Text = newValue.ToString();
        }

        public static void UpdateModels(Xamarin.Forms.BindableObject sender, object oldValue, object newValue)
        {
            // A change from null to null has nothing to update.
            if (newValue == null && oldValue == null) return; 

            var expandable = sender as ExpandableFinanceView;
            var models = newValue as System.Collections.Generic.IEnumerable<FinanceModel>;
            // The filtered copy is used for both the list and the total, while the FinanceModels
            // property keeps the unfiltered sequence.
            models = models?.Where(f => !string.IsNullOrWhiteSpace(f.FinanceName)).ToList();
            // With no models, the total is 0.
            var total = models != null ? models.GetTotalCost() : 0;

            // The list and label changes are posted to the main thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                expandable.DetailsList.ItemsSource = models;
                // "C0" formats as currency with no decimals. For example, 1250.6 gives "$1,251"
                // under en-US.
                expandable.priceLabel.Text = total.ToString("C0") ?? "$0.00";

                // For "net" titles, a positive total turns the price green and a negative total
                // turns it red. A zero total leaves the colour as it was. Every other title is
                // forced to black.
                if (expandable.Title.ToLower().Contains("net"))
                {
                    if (total > 0)
                        expandable.priceLabel.TextColor = Xamarin.Forms.Color.Green;
                    else if (total < 0)
                        expandable.priceLabel.TextColor = Xamarin.Forms.Color.Red;
                }
                else
                    expandable.priceLabel.TextColor = Xamarin.Forms.Color.Black;
            });
        }



        /// <summary>
        /// The callback reads the current DetailsDisplayed value rather than newValue, inside the
        /// posted action.
        /// </summary>
        public static void ToggleDetails(Xamarin.Forms.BindableObject sender, object oldValue, object newValue)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var expandableView = sender as ExpandableFinanceView;
                if (expandableView == null) return;

                // While FinanceModels is null, nothing visible changes, so a tap only flips the
                // property.
                if (expandableView.FinanceModels != null)
                {
                    // Count() enumerates the whole unfiltered sequence. An empty sequence
                    // collapses the list even when DetailsDisplayed is true, which leaves the
                    // property and the view out of step.
                    if (expandableView.FinanceModels.Count() > 0)
                    {


                        if (expandableView.DetailsDisplayed)
                        {
                            expandableView.DetailsList.IsVisible = true;
                            expandableView.chevron.Text = Helpers.FontAwesomeIcons.UpChevron;
                        }
                        else
                        {
                            expandableView.DetailsList.IsVisible = false;
                            expandableView.chevron.Text = Helpers.FontAwesomeIcons.DownChevron;
                        }
                    }
                    else
                    {
                        expandableView.DetailsList.IsVisible = false;
                        expandableView.chevron.Text = Helpers.FontAwesomeIcons.DownChevron;
                    }

                }
            });
        }
    }
}
