/*
 * Backs a popup for editing one product. SetParentViewModel must run first: it builds
 * ProductCategories from the parent's products, which SetProduct matches against and SaveAsync
 * checks limits through. SetProduct then copies a product into bindable properties. SaveAsync
 * validates those properties, writes them back into the same product object and hands it to the
 * parent. Every property setter notifies through RaiseAndUpdate. The SelectedCategory and
 * PricePerSelected setters also show or hide the free-text fields for a new category and a custom
 * price unit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.Models;

namespace EvteVan
{
public class EditProductViewModel : BasePopupViewModel
{
    #region properties

    List<string> productCategories = new List<string>();
    Product product = new Product();
    /// <summary>
    /// -1 means no category is chosen; SaveAsync then leaves the product's category name as it was.
    /// </summary>
    int selectedCategory = -1;
    bool selectedCategoryIsEnabled = true;

    string productName = string.Empty;

    public string Name
    {
        get
        {
            return productName;
        }
        set
        {
            RaiseAndUpdate(ref productName, value);
        }
    }

    bool isNameFocused = false;

    public bool IsNameFocused
    {
        get
        {
            return isNameFocused;
        }
        set
        {
            RaiseAndUpdate(ref isNameFocused, value);
        }
    }

    /// <summary>
    /// Holds an index into perPriceOptions; only the Other option shows the free-text unit field.
    /// </summary>
    public int PricePerSelected
    {
        get
        {
            return pricePerSelected;
        }
        set
        {
            RaiseAndUpdate(ref pricePerSelected, value);
            if (value == (int)PriceOptions.Other)
            {
                IsPerOtherVisibile = true;
            }
            else
            {
                IsPerOtherVisibile = false;
            }
        }
    }

    public List<string> ProductCategories
    {
        get
        {
            return productCategories;
        }
        set
        {
            RaiseAndUpdate(ref productCategories, value);
        }
    }

    /// <summary>
    /// The last entry of ProductCategories is always the "other" entry that SetParentViewModel
    /// appends. For example, with categories A and B the list is A, B, other, so Count - 1 is 2,
    /// and choosing index 2 reveals the new-category field.
    /// </summary>
    public int SelectedCategory
    {
        get
        {
            return selectedCategory;
        }
        set
        {
            RaiseAndUpdate(ref selectedCategory, value);
            var i = ProductCategories.Count - 1;
            if (value == i)
            {
                IsNewCategoryVisible = true;
            }
            else
            {
                IsNewCategoryVisible = false;
            }
        }
    }

    public bool SelectedCategoryIsEnabled
    {
        get
        {
            return selectedCategoryIsEnabled;
        }
        set
        {
            RaiseAndUpdate(ref selectedCategoryIsEnabled, value);
        }
    }

    string otherCategory;
    public string OtherCategory
    {
        get
        {
            return otherCategory;
        }
        set
        {
            RaiseAndUpdate(ref otherCategory, value);
        }
    }

    string otherPricePer;
    public string OtherPricePer
    {
        get
        {
            return otherPricePer;
        }
        set
        {
            RaiseAndUpdate(ref otherPricePer, value);
        }
    }

    string price;
    public string Price
    {
        get
        {
            return price;
        }
        set
        {
            RaiseAndUpdate(ref price, value);
        }
    }

    bool isPerOtherVisible = false;
    public bool IsPerOtherVisibile
    {
        get
        {
            return isPerOtherVisible;
        }
        set
        {
            RaiseAndUpdate(ref isPerOtherVisible, value);
        }
    }

    bool isNewCategoryVisible = false;
    public bool IsNewCategoryVisible
    {
        get
        {
            return isNewCategoryVisible;
        }
        set
        {
            RaiseAndUpdate(ref isNewCategoryVisible, value);
        }
    }

    /// <summary>
    /// Call after SetParentViewModel so the category list exists. A matching category is selected
    /// and the picker is locked. With no match, the selection stays as it was.
    /// </summary>
    public void SetProduct(Product product)
    {
        this.product = product;

        Name = product.Name;

        int counter = 0;
        foreach (var c in ProductCategories)
        {
            if (c.Equals(product.CategoryName))
            {
                SelectedCategory = counter;
                SelectedCategoryIsEnabled = false;
                break;
            }
            counter++;
        }

        // Price is shown as text in the app's currency format, and SaveAsync parses it back with
        // double.Parse.
        Price = product.Price.ToString(Currencies.CurrencyFormat());

        var pricePer = product.PricePer;

        // Price units equal to the localized Item or Hour text map to indexes 0 and 1, the order
        // used in perPriceOptions; any other text counts as a custom unit.
        if (Localization.AppResources.TextItem.Equals(pricePer))
        {
            PricePerSelected = 0;
        }
        else if (Localization.AppResources.TextHour.Equals(pricePer))
        {
            PricePerSelected = 1;
        }
        else
        {
            PricePerSelected = 2;
            OtherPricePer = pricePer;
        }
    }

    /// <summary>
    /// Labels come out in array order, so a picker index lines up with PricePerSelected.
    /// </summary>
    public string[] PerPriceOptions
    {
        get
        {
            return perPriceOptions.Select(f => f.Value).ToArray();
        }
    }

    int pricePerSelected;
    ProductsServicesViewModel parentViewModel;
    static readonly KeyValuePair<PriceOptions, string>[] perPriceOptions =
    {
        new KeyValuePair<PriceOptions, string> (PriceOptions.Item, Localization.AppResources.TextItem),
        new KeyValuePair<PriceOptions, string> (PriceOptions.Hour, Localization.AppResources.TextHour),
        new KeyValuePair<PriceOptions, string> (PriceOptions.Other, Localization.AppResources.MarketAnalysisPricePerOther)
    };

    /// <summary>
    /// Duplicate names are skipped, keeping the order in which they first appear. The "other" entry
    /// is added last, which SelectedCategory relies on.
    /// </summary>
    public void SetParentViewModel(ProductsServicesViewModel vm)
    {
        this.parentViewModel = vm;
        List<string> categories = new List<string>();

        foreach (var f in parentViewModel.CategoriesWithProducts)
        {
            if (!categories.Contains(f.CategoryName))
            {
                categories.Add(f.CategoryName);
            }
        }

        categories.Add(Localization.AppResources.ProductServiceOther);
        ProductCategories = categories;
    }
    #endregion

	/// <summary>
	/// An empty name returns success without touching the product or calling the parent.
	/// </summary>
	public override async Task<(bool isSaved, string errorMessage)> SaveAsync()
	{
		if(string.IsNullOrEmpty(Name))
		{
			IsNameFocused = false;
			return (true, string.Empty);
		}

        try
        {
            // The name is written before the checks below, so a save that fails later still leaves
            // the trimmed name on the product.
            product.Name = Name.Trim();

            if (IsNewCategoryVisible)
            {
                // Count - 1 leaves out the "other" entry, so three existing categories block a
                // fourth. For example, A, B, C plus other gives a Count of 4, and 4 - 1 = 3 is
                // rejected.
                if (ProductCategories.Count - 1 == 3)
                {
                    return (false, Localization.AppResources.CategoriesMax3);
                }

                // A true result from CountMaxProducts means the category is full, so the save is
                // refused.
                if (parentViewModel.CountMaxProducts(OtherCategory.Trim()))
                {
                    return (false, Localization.AppResources.ProductsMax10);
                }

                product.CategoryName = OtherCategory.Trim();
            }
            else
            {
                // The range check keeps an unset (-1) selection from indexing the list. In that
                // case the product keeps its previous category name, and an empty one is rejected
                // just below.
                if (SelectedCategory >= 0 && SelectedCategory < ProductCategories.Count)
                {
                    if (parentViewModel.CountMaxProducts(ProductCategories[SelectedCategory]))
                    {
                        return (false, Localization.AppResources.ProductsMax10);
                    }

                    product.CategoryName = ProductCategories[SelectedCategory];
                }
            }

            if (string.IsNullOrEmpty(product.CategoryName))
            {
                return (false, Localization.AppResources.ProductsServicesCategoryEmpty);
            }

            product.Price = double.Parse(Price);

            // The switch has no default, so any other index leaves PricePer unchanged.
            switch (PricePerSelected)
            {
                case (int)PriceOptions.Item:
                    {
                        product.PricePer = Localization.AppResources.TextItem;
                        break;
                    }
                case (int)PriceOptions.Hour:
                    {
                        product.PricePer = Localization.AppResources.TextHour;
                        break;
                    }
                case (int)PriceOptions.Other:
                    {
                        product.PricePer = OtherPricePer.Trim();
                        break;
                    }
            }

            // The parent receives the product only after every field has been set.
            parentViewModel.AddOrUpdateProduct(product);
        }
        catch(System.Exception)
        {
            // Any exception thrown in the try block, such as text that double.Parse rejects, is
            // reported with the price-empty message.
            return (false, Localization.AppResources.ProductsServicesPriceEmpty);
        }
		return (true, string.Empty);
	}
}
}
