/*
 * Grid form for editing a product: the constructor fills its numbered, localized labels, and
 * choosing the localized "other" kind in the picker moves focus to the new-category entry.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvteVan.Localization;
using Microsoft.AppCenter.Analytics;
using Jalralio.Common.Models;
using EvteVan.Pages;

namespace EvteVan
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class EditProductLayout : Grid
    {
        public EditProductLayout ()
        {
            InitializeComponent();

            // Numbers 1–3 mark the order of the form's fields; the per-unit label carries no
            // number.
            nameLabel.Text = "1. " + AppResources.ProductsServicesProdServName;
            productTypeLabel.Text = "2. " + AppResources.ProductsServicesProdServKind;
            priceLabel.Text = "3. " + AppResources.ProductsServicesProdServPrice;
            perLabel.Text = AppResources.TextPer;
            otherEntry.Text = AppResources.ProductsServicesUnitSold;
        }

        void Handle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Picker picker = sender as Picker;

            // Index -1 means nothing is selected, so the handler returns before indexing
            // ItemsSource.
            if (picker == null || picker.SelectedIndex < 0) {
                return;
            }

            // Both sides are lowercased, so the match ignores case.
            if (picker.ItemsSource[picker.SelectedIndex].ToString().ToLower() == AppResources.ProductServiceOther.ToLower()) {
                // The focus call is queued on the main thread instead of running inside the
                // selection handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    newCategoryEntry.Focus();
                });
            }
        }
    }
}
