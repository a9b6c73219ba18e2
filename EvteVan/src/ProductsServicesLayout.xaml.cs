/*
 * Shows a localized products-and-services screen as a grid whose stack holds one row per product
 * category. Setting the bindable Products value runs a handler that reconciles a map of rows keyed
 * by category name against the new categories. It then clears the stack and refills it from that
 * map. The buttons and the stack are exposed so the hosting page can wire them up.
 */
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsServicesLayout : Grid
    {
        /// <summary>
        /// Defaults to an empty list, and a change to this value runs
        /// HandleBindingPropertyChangedDelegate.
        /// </summary>
        public static readonly BindableProperty ProductsProperty = BindableProperty.Create("Products",
            typeof(IEnumerable<CategoryWithProducts>),
            typeof(IEnumerable<CategoryWithProducts>),
            new List<CategoryWithProducts>(),
            BindingMode.OneWay, null, HandleBindingPropertyChangedDelegate, null, null, null);

        /// <summary>
        /// Rows kept across changes, so that names missing from a new list can be dropped and names
        /// that stay can inherit their expansion state.
        /// </summary>
        private Dictionary<string, ProductServicesRow> productsLoaded = new Dictionary<string, ProductServicesRow>();

        public ProductsServicesLayout ()
		{
            this.InitializeComponent();

            // Puts the view model's company name into the localized heading.
            pageTitle.Text = JalralioUtils.replaceCompanyName(AppResources.ProductsServicesTopLabel, App.ViewModel.CompanyName);
            emptyProductsLabel.FormattedText = AppResources.EmptyProductsServicesPlaceholder;
            saveButton.Text = AppResources.ActionDone;
            // Makes the save button 55% of the screen width, for example 220 on a screen 400 wide.
            saveButton.WidthRequest = App.ScreenWidth * 0.55;
        }

        public Button AddButton
        {
            get { return plusButton; }
        }

        public Button SaveButton
        {
            get { return saveButton; }
        }

        public StackLayout ProductsStack
        {
            get { return productsStack; }
        }

        public IEnumerable<CategoryWithProducts> Products
        {
            get { return (IEnumerable<CategoryWithProducts>)GetValue(ProductsProperty); }
            set { SetValue(ProductsProperty, value); }
        }

        private static void HandleBindingPropertyChangedDelegate(BindableObject bindable, Object oldValue, Object newValue)
        {
            
            var control = (ProductsServicesLayout)bindable;
            var productsStack = control?.ProductsStack;
            if (productsStack == null)
                return;

            // A null list leaves both the existing rows and the map unchanged.
            if (newValue == null)
                return;

            var newCategoriesWithProducts = newValue as IEnumerable<CategoryWithProducts>;
            var oldCategoriesWithProducts = oldValue as IEnumerable<CategoryWithProducts> ?? Enumerable.Empty<CategoryWithProducts>();

            // The first pass removes the rows whose category name is not in the new list; for
            // example, with old {A, B} and new {B, C}, A is removed.
            foreach (var oldCategory in oldCategoriesWithProducts)
            {
                var newCategory = newCategoriesWithProducts.FirstOrDefault(cat => cat.CategoryName == oldCategory.CategoryName);
                if (newCategory == null)
                {
                    control.productsLoaded.Remove(oldCategory.CategoryName);
                }
            }

            foreach (var newCategoryWithProducts in newCategoriesWithProducts)
            {
                // A name still in the map was there before, so its IsExpanded is copied from the
                // old category and a new row replaces the stored one; in the example, B keeps its
                // expansion state and C gets a new entry. If a name appears twice in the new list,
                // the later row overwrites the earlier one here.
                if (control.productsLoaded.ContainsKey(newCategoryWithProducts.CategoryName))
                {
                    var oldCategory = oldCategoriesWithProducts.FirstOrDefault(cat => cat.CategoryName == newCategoryWithProducts.CategoryName);
                    if (oldCategory!=null)
                    {
                        newCategoryWithProducts.IsExpanded = oldCategory.IsExpanded;
                    }

                    var productServiceRow = new ProductServicesRow();
                    productServiceRow.SetProductsCategory(newCategoryWithProducts);
                    control.productsLoaded[newCategoryWithProducts.CategoryName] = productServiceRow;
                }
                else
                {
                    var productServiceRow = new ProductServicesRow();
                    productServiceRow.SetProductsCategory(newCategoryWithProducts);
                    control.productsLoaded.Add(newCategoryWithProducts.CategoryName, productServiceRow);
                }
            }

            // The stack is emptied and refilled from the map, so in the example it shows rows for
            // B and C.
            if(productsStack.Children.Count > 0)
            {
                productsStack.Children.Clear();
            }
            
            if(control.productsLoaded.Count > 0)
            {
                foreach(KeyValuePair<string, ProductServicesRow> entry in control.productsLoaded)
                {
                    productsStack.Children.Add(entry.Value);
                }
            }
        }
    }
}
