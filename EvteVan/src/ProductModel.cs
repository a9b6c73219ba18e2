/*
 * Stores one item an owner picked within a category as a SQLite row: its price, its measure, and
 * whether and how often it earns profit. Id, OwnerId and CategoryId default to -1.
 */
using SQLite;
using System;

namespace EvteVan
{
    public class ProductModel: IEquatable<ProductModel>
    {
        [PrimaryKey]
        public int Id { get; set; } = -1;
        public int OwnerId { get; set; } = -1;
        public int CategoryId { get; set; } = -1;

        public string Item { get; set; }

        public bool IsSelected { get; set; }

        public double Price { get; set; }

        public int MeasureType { get; set; }

        public string MeasureName { get; set; }

        public bool IsSelectedAsProfitable { get; set; }

        public double ProfitAmount { get; set; }

        public int ProfitFreqency { get; set; }

        public ProductModel()
        {
        }

        /// <summary>
        /// Compares owner, item, category, selection, price and profit fields; Id, MeasureType and
        /// MeasureName are ignored. Price and ProfitAmount are doubles compared exactly, so 0.1+0.2
        /// and 0.3 differ.
        /// </summary>
        public bool Equals(ProductModel other)
        {
            if (OwnerId != other.OwnerId) return false;
            if (Item != other.Item) return false;
            if (CategoryId != other.CategoryId) return false;
            if (IsSelected != other.IsSelected) return false;
            if (Price != other.Price) return false;
            if (IsSelectedAsProfitable != other.IsSelectedAsProfitable) return false;
            if (ProfitAmount != other.ProfitAmount) return false;
            if (ProfitFreqency != other.ProfitFreqency) return false;

            return true;
        }

        public override string ToString()
        {
            return "Item: " + this.Item + ", CategoryId: " + this.CategoryId +
                   ", IsSelected: " + this.IsSelected + ", Price: " + this.Price;
        }
    }
}
