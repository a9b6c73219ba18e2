/*
 * Stores a product category owned by a user as a SQLite row, with a selection flag. Id and OwnerId
 * start at -1 until set.
 */
using SQLite;
using System;

namespace EvteVan
{
    public class CategoryModel: IEquatable<CategoryModel>
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = -1;
        public int OwnerId { get; set; } = -1;

        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public CategoryModel()
        {
        }

        /// <summary>
        /// Id is not compared, so two rows with the same owner, name and selection count as equal.
        /// </summary>
        public bool Equals(CategoryModel other)
        {
            if (OwnerId != other.OwnerId) return false;
            if (Name != other.Name) return false;
            if (IsSelected != other.IsSelected) return false;

            return true;
        }

        public override string ToString()
        {
            return "Category Name: " + this.Name + ", IsSelected: " + this.IsSelected;
        }
    }
}
