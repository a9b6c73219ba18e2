/*
 * Groups the business plan's products by category for display, lets the user add, edit and remove
 * products in that grouping, and writes the result back to the plan on save. InitAsync builds the
 * groups from BusinessPlan.Products. AddOrUpdateProduct and RemoveProduct each edit a new copy of
 * the group list and hand it to updateList, which publishes it, sets the empty-state flag and
 * marks the data as changed. SaveAsync rebuilds BusinessPlan.Products from the groups only when
 * that flag is set, logs a completed activity for the products section if none exists yet, and
 * queues the section for upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class ProductsServicesViewModel : ViewModels.BaseViewModel
    {
        private List<CategoryWithProducts> categoriesWithProducts = new List<CategoryWithProducts>();
        /// <summary>
        /// Shallow copy of the grouping taken in InitAsync. Its CategoryWithProducts objects are
        /// the same instances as in the working list, so edits to their Products lists show in
        /// both.
        /// </summary>
        private List<CategoryWithProducts> originalCategoriesWithProducts = new List<CategoryWithProducts>();
        /// <summary>
        /// Set by updateList and never cleared here. SaveAsync reads it to decide whether to
        /// rebuild the plan's products.
        /// </summary>
        private bool dataChanged;

        public List<CategoryWithProducts> CategoriesWithProducts
        {
            get { return categoriesWithProducts; }
            set { RaiseAndUpdate(ref categoriesWithProducts, value); }
        }

        /// <summary>
        /// The name match is case-sensitive, and the count must equal exactly 10. For example, a
        /// category holding 9 or 11 products gives false.
        /// </summary>
        public bool CountMaxProducts(string categoryName)
        {
            bool flag = false;
            if (categoriesWithProducts == null)
                return flag;
            foreach (CategoryWithProducts categoryWithProduct in categoriesWithProducts)
            {
                if (categoryWithProduct.CategoryName == categoryName && categoryWithProduct.Products.Count == 10)
                {
                    flag = true;
                }
            }
            return flag;
        }

        private bool showNoProductsMessage;

        public bool ShowNoProductsMessage
        {
            get { return showNoProductsMessage; }
            set { RaiseAndUpdate(ref showNoProductsMessage, value); }
        }

        public override async Task InitAsync()
        {
            if (BusinessPlan.Products.Count == 0)
            {
                ShowNoProductsMessage = true;
            }
            else
            {
                ShowNoProductsMessage = false;
            }
            var categories = new List<CategoryWithProducts>();
            foreach (var product in BusinessPlan.Products)
            {
                // Category names are compared ignoring case, so "Food" and "food" end up in one
                // group.
                var category = categories.FirstOrDefault(p => p.CategoryName.ToLower() == product.CategoryName.ToLower());
                if (category == null)
                {
                    var cwp = new CategoryWithProducts(product);
                    categories.Add(cwp);
                }
                else
                {
                    // Removing and re-adding moves the group to the end of the list. For example,
                    // products in categories X, Y, X yield the group order Y, X.
                    categories.Remove(category);
                    category.Products.Add(product);
                    categories.Add(category);
                }
            }
            CategoriesWithProducts = categories;
            originalCategoriesWithProducts = categories.ToList();
        }

        public void AddOrUpdateProduct(Product product)
        {
            // Edits are made on a new list, which updateList then assigns in place of the current
            // one.
            var products = CategoriesWithProducts.ToList();
            var category = products.FirstOrDefault(p => p.CategoryName.ToLower() == product.CategoryName.ToLower());
            // This finds a different group that still holds the product, as matched by Contains.
            // That happens when the product's category name was edited. The product is taken out
            // of that group, and the group is dropped if it is left empty.
            var oldCategory = products.FirstOrDefault(c => c != category && c.Products.Contains(product));
            if (oldCategory != null)
            {
                oldCategory.Products.Remove(product);
                if (oldCategory.Products.Count == 0)
                    products.Remove(oldCategory);
            }
            if (category == null)
            {
                // A new id is assigned only when the product starts a new category. Products
                // placed in an existing group keep their current Id.
                var newId = new Random().Next(0, 10000000);
                if (products.Count > 0)
                {
                    var searchUniqueId = true;
                    while (searchUniqueId)
                    {
                        // Each round reseeds Random with the previous candidate. The loop ends at
                        // the first group that has no product with that id.
                        newId = new Random(newId).Next(0, 10000000);
                        foreach (var cat in products)
                        {
                            var prod = cat.Products.FirstOrDefault(p => p.Id == newId);
                            if (prod == null)
                            {
                                searchUniqueId = false;
                                break;
                            }
                        }
                    }
                }
                product.Id = newId;
                var cwp = new CategoryWithProducts(product);
                products.Add(cwp);
            }
            else
            {
                // update product
                var productIndex = category.Products.IndexOf(product);
                // The group is re-added after the edit, so the edited category moves to the end of
                // the list.
                products.Remove(category);
                if (productIndex < 0)
                {
                    category.Products.Add(product);
                }
                else
                {
                    // Field values are copied onto the stored instance rather than replacing it,
                    // and Id is not copied. The instance is then moved to the end of its group.
                    var prod = category.Products.ElementAt(productIndex);
                    category.Products.Remove(prod);
                    prod.Name = product.Name;
                    prod.Price = product.Price;
                    prod.ProfitAmount = product.ProfitAmount;
                    prod.ProfitFrequency = product.ProfitFrequency;
                    prod.CategoryName = product.CategoryName;
                    prod.PricePer = product.PricePer;
                    category.Products.Add(prod);
                }
                products.Add(category);
            }
            updateList(products);
        }

        /// <summary>
        /// If the user answers No in the confirmation dialog, the method returns and nothing
        /// changes.
        /// </summary>
        public async void RemoveProduct(Product product)
        {
            if (!await App.Current.MainPage.DisplayAlert(AppResources.RemoveProductConfirmationTitle, AppResources.RemoveProductConfirmationMessage, AppResources.ActionYes, AppResources.ActionNo))
                return;
            var products = CategoriesWithProducts.ToList();
            var category = products.FirstOrDefault(p => p.CategoryName.ToLower() == product.CategoryName.ToLower());
            if (category != null)
            {
                products.Remove(category);
                // This removes every product in the group whose name matches ignoring case, not
                // only the passed instance. A group left empty is not re-added.
                category.Products.RemoveAll(prod => prod.Name.ToLower() == product.Name.ToLower());
                if (category.Products.Count > 0)
                {
                    products.Add(category);
                }
            }
            updateList(products);
        }

        private void updateList(List<CategoryWithProducts> products)
        {
            CategoriesWithProducts = products;
            if (CategoriesWithProducts.Count == 0)
            {
                ShowNoProductsMessage = true;
            }
            else
            {
                ShowNoProductsMessage = false;
            }
            // Setting this flag makes the next SaveAsync rewrite BusinessPlan.Products.
            dataChanged = true;
        }

        public async Task SaveAsync()
        {
            if (dataChanged)
            {
                // The plan's products are rebuilt in display order: groups first, then products
                // within each group.
                BusinessPlan.Products.Clear();
                foreach (var category in CategoriesWithProducts)
                {
                    foreach (var product in category.Products)
                    {
                        var existingProduct = BusinessPlan.Products.FirstOrDefault(prod => prod.Id == product.Id);
                        if (existingProduct == null)
                            BusinessPlan.Products.Add(product);
                        else
                        {
                            // When an Id is already taken, a Random seeded with that Id draws
                            // values from 1 to 999,999. It keeps drawing until no product added so
                            // far has the drawn value.
                            var random = new Random(product.Id);
                            do
                            {
                                product.Id = random.Next(1, 1000000);
                            } while (BusinessPlan.Products.Any(prod => prod.Id == product.Id));
                            BusinessPlan.Products.Add(product);
                        }
                    }
                }
            }
            // The "completed" activity is saved only the first time the products section is saved.
            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(Jalralio.Common.enums.BpSection.Products))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(Jalralio.Common.enums.BpSection.Products)
                { Event = "completed" });
            }
            // The section is queued for upload on every save, and the dataChanged flag is passed
            // along with it.
            SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.Products, dataChanged);
        }
    }
}
