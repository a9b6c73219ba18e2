using Jalralio.Common.Models;
using System;
using SQLite;

namespace EvteVan
{
    /// <summary>
    /// A personal value an owner can select and rank; Id and OwnerId default to -1 until assigned.
    /// </summary>
    public class PersonalValueModel: IEquatable<PersonalValueModel>
    {
        [PrimaryKey]
        public int Id { get; set; } = -1;
        public int OwnerId { get; set; } = -1;

        public string Code { get; set; }
        
        public string Literal { get; set; }

        // Value the member has selected.
        public bool IsSelected { get; set; }

        // 1 is best, 2 is 2nd best, ect.
        public int Rank { get; set; }

        // This is set this way because it makes it easier to work in 
        // side a collection with an indexer. 1 = shared value 1, etc.
        public int ShValueRank { get; set; }

        public PersonalValueModel()
        {
        }

        /// <summary>
        /// Equality ignores Id and Literal, so two rows with different keys can compare equal;
        /// other must not be null.
        /// </summary>
        public bool Equals(PersonalValueModel other)
        {
            if (OwnerId != other.OwnerId) return false;
            if (Code != other.Code) return false;
            if (IsSelected != other.IsSelected) return false;
            if (Rank != other.Rank) return false;
            if (ShValueRank != other.ShValueRank) return false;

            return true;
        }

        public override string ToString()
        {
            return "Code: " + this.Code + ", IsSelected: " + this.IsSelected +
                ", Rank: " + this.Rank + ", Shared Value Rank: " + this.ShValueRank;
        }
    }
}
