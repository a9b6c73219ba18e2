using System.Collections.Generic;
using Jalralio.Common.Models;

namespace EvteVan
{
    public class CategoryWithProducts
    {
        /// <summary>
        /// Creates a new category with a product.
        /// The category name of the product will be used as the name of the category.
        /// </summary>
        /// <param name="product"></param>
        public CategoryWithProducts(Product product)
        {
            // The category name is taken from the first product; a null product throws here.
            CategoryName = product.CategoryName;

            Products = new List<Product>();
            Products.Add(product);

        }
     
        /// <summary>
        /// Creates a new category with a list of products.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="products"></param>
        public CategoryWithProducts(string name, IEnumerable<Product> products)
        {
            this.CategoryName = name;
            // The list is copied, so later changes to the source sequence don't reach this group;
            // a null sequence throws.
            this.Products = new System.Collections.Generic.List<Product>(products);
        }

        public string CategoryName { get; set; }
        public List<Product> Products { get; set; }
        /// <summary>
        /// Defaults to false, so new groups start collapsed.
        /// </summary>
        public bool IsExpanded { get; set; }      
    }
}
