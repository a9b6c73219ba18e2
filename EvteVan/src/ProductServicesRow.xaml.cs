/*
 * A collapsible row that shows a category name with either a comma-joined summary of its product
 * names or a visible product list. Setting CategoryProducts binds the category and redraws the
 * row. Tapping the chevron flips both the layout and the category's IsExpanded flag, so the
 * expansion state lives on the bound model and survives a rebind. The Delete and Edit handlers in
 * the list cells walk up the visual tree to find the view model or page that performs the change.
 */
using System;

using Xamarin.Forms;
using EvteVan.Extensions;
using EvteVan.Helpers;


namespace EvteVan
{
    public partial class ProductServicesRow : CustomFrame
    {
        public ProductServicesRow()
        {
            InitializeComponent();
            // The list height is fixed at a quarter of the screen height on every platform.
            productsList.HeightRequest = App.ScreenHeight * 0.25;
            if (Device.RuntimePlatform == Device.Android)
            {
                chevron.FontFamily = JalralioFonts.FontAwesomeFontFamilyOnAndroid;
                chevron.FontSize = App.ScreenWidth * 0.097;
            }
        }
        public CategoryWithProducts CategoryProducts
        {
            get => BindingContext as CategoryWithProducts;
            set
            {
                BindingContext = value;
                UpdateUI(value);
            }
        }
        public void SetProductsCategory(CategoryWithProducts category)
        {
            CategoryProducts = category;
        }

        void UpdateUI(CategoryWithProducts category)
        {
            // The state is read back from BindingContext, which the setter has just assigned, so a
            // null category throws here.
            if (CategoryProducts.IsExpanded)
            {
                expandView();
            }
            else
            {
                collapseView();
            }
            // For the products "A" and "B" the loop builds "A, B, ". The first Substring drops the
            // trailing space and the second drops the comma, giving "A, B". With no products, both
            // trims are skipped and the text stays empty.
            string productNames = string.Empty;
            foreach (var product in CategoryProducts.Products)
            {
                productNames += product.Name + ", ";
            }
            if (!string.IsNullOrWhiteSpace(productNames) && productNames.Length != 1)
            {
                productNames = productNames.Substring(0, productNames.Length - 1);
            }
            if (CategoryProducts.Products.Count > 0)
            {
                productNames = productNames.Substring(0, productNames.Length - 1);
            }
            // Label text is set on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                titleLabel.Text = category.CategoryName;
                detailLabel.Text = productNames;
            });
        }


        void ToggleExpand(object sender, System.EventArgs e)
        {
            chevron.IsEnabled = false;
            // The layout is chosen from the flag before the flag is inverted, so after the toggle
            // the flag matches what is drawn.
            if (CategoryProducts.IsExpanded)
            {
                collapseView();
            }
            else
            {
                expandView();
            }
            CategoryProducts.IsExpanded = !CategoryProducts.IsExpanded;
            chevron.IsEnabled = true;
        }
        void expandView()
        {
            Grid.SetRowSpan(titleLabel, 2);
            detailLabel.IsVisible = false;
            border.IsVisible = true;
            productsList.IsVisible = true;
            chevron.Text = FontAwesomeIcons.UpChevron;

            if (Device.RuntimePlatform == Device.Android)
            {
                var grid = Content as Grid;
                if (grid != null)
                {
                    // On Android, row 3 gets 45 units per product, so 4 products give 180.
                    // Collapsing resets it to Auto.
                    grid.RowDefinitions[3].Height = CategoryProducts.Products.Count * 45;
                }
            }
        }
        void collapseView()
        {
            Grid.SetRowSpan(titleLabel, 1);
            detailLabel.IsVisible = true;
            border.IsVisible = false;
            productsList.IsVisible = false;
            chevron.Text = FontAwesomeIcons.DownChevron;

            if (Device.RuntimePlatform == Device.Android)
            {
                var grid = Content as Grid;
                if (grid != null)
                {
                    grid.RowDefinitions[3].Height = GridLength.Auto;
                }
            }
        }

        void Delete(System.Object sender, System.EventArgs e)
        {
            // These fixed Parent counts assume the button sits two levels below its ViewCell and
            // five below this row. If the nesting changes, a cast yields null and the method
            // returns without deleting.
            var vc = ((View)sender).Parent.Parent as ViewCell;
            var pr = ((View)sender).Parent.Parent.Parent.Parent.Parent as ProductServicesRow;
            if (vc != null && pr != null)
            {
                var product = vc.BindingContext as Jalralio.Common.Models.Product;
                if (product == null)
                    return;
                var viewModel = pr.Parent.Parent.Parent.Parent.Parent.Parent.BindingContext as ProductsServicesViewModel;
                if (viewModel == null)
                    return;
                viewModel.RemoveProduct(product);

            }
        }
        void Edit(System.Object sender, System.EventArgs e)
        {
            var vc = ((View)sender).Parent.Parent as ViewCell;
            // Edit finds the page by type rather than by a fixed depth and hands the product to
            // it.
            var page = JalralioUtils.FindViewByType<ProductsServicesPage>((View)sender);
            if (vc != null && page != null)
            {
                var product = vc.BindingContext as Jalralio.Common.Models.Product;
                if (product == null)
                    return;
                page.EditButton_Clicked(product);
            }
        }
    }
}
