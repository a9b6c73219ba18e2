/*
 * Shows a product's name and its price, formatted as currency for the current culture, in a list
 * cell whenever the cell's binding context changes.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

using Jalralio.Common.Models;
using EvteVan.Helpers;

namespace EvteVan
{
    public partial class ProductViewCell : ViewCell
    {
        public ProductViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one that is not a product leaves both labels unchanged.
            if (!(BindingContext is Product product))
                return;

            productName.Text = product.Name;
            productCost.Text = product.Price.ToString("C") ?? "";
        }
    }
}
