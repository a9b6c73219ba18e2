/*
 * Shows one numbered row of a product list. The binding context is a pair of a list index and a
 * product, and each time it changes the cell fills the index, name and price labels. The price is
 * derived from the product's profit amount and profit frequency.
 */
using System.Collections.Generic;
using Jalralio.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPriceViewCell : ViewCell
    {
        public ProductPriceViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext == null)
                return;
            

            // The cast throws if the binding context is anything other than a KeyValuePair<int,
            // Product>.
            var product = (KeyValuePair<int, Product>)BindingContext;

            if (product.Value != null)
            {
                indexLabel.Text = product.Key + ".";
                productNameLabel.Text = product.Value?.Name;

                double profitAmount = 0;

                // Frequency 0 multiplies the amount by 30, 1 by 4, 2 keeps it and 3 divides it by
                // 12; any other value leaves 0. For example, an amount of 10 with frequency 1
                // gives 40, which "C0" shows as whole currency units in the current culture.
                switch (product.Value.ProfitFrequency)
                {
                    case 0:
                        profitAmount += product.Value.ProfitAmount * 30;
                        break;
                    case 1:
                        profitAmount += product.Value.ProfitAmount * 4;
                        break;
                    case 2:
                        profitAmount += product.Value.ProfitAmount;
                        break;
                    case 3:
                        profitAmount += product.Value.ProfitAmount / 12;
                        break;
                }   
                priceLabel.Text = profitAmount.ToString("C0");
            }
        }
    }
}
