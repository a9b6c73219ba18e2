/*
 * Records pairwise comparisons between items keyed by code and infers further ones by
 * transitivity. Each set call stores a relation and its mirror; updateSingle writes one cell, then
 * updateTransitive recursively fills empty cells in that row. get returns a known relation, or
 * records the unresolved pair and throws.
 */
using System;
using System.Collections.Generic;

namespace EvteVan.Helpers
{
    public class ComparisonMatrix
    {
        public List<SelectableItem> Items { get; }
        /// <summary>
        /// Cells start as "=" on the diagonal and empty elsewhere; an empty cell means the relation
        /// is unknown.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Matrix { get; set; }
        /// <summary>
        /// Counts set calls only, not cells filled by inference.
        /// </summary>
        public int ExplicitCount { get; set; }

        public string ItemANonSelected { get; set; }
        public string ItemBNonSelected { get; set; }
        public ComparisonMatrix(List<SelectableItem> items)
        {
            Items = items;
            Matrix = new Dictionary<string, Dictionary<string, string>>();
            ExplicitCount = 0;

            foreach (var itemA in Items)
            {
                Matrix[itemA.Code] = new Dictionary<string, string>();
                foreach (var itemB in Items)
                {
                    Matrix[itemA.Code][itemB.Code] = itemB.Code.Equals(itemA.Code) ? "=" : "";
                }
            }
        }

        public void set(string a, string b, string value)
        {
            ExplicitCount++;
            updateSingle(a, b, value);
            // "=" is mirrored as "=", and any other value than ">" is mirrored as ">", so "<"
            // becomes ">" on the reverse side.
            updateSingle(b, a, opposite(value));
        }

        public string get(string a, string b)
        {
            if (!String.IsNullOrEmpty(Matrix[a][b]))
            {
                return Matrix[a][b];
            }

            // The unresolved pair stays in these properties after the throw, for the caller to
            // read.
            ItemANonSelected = a;
            ItemBNonSelected = b;
            throw new Exception(a+"-"+b);
        }

        public void updateSingle(string a, string b, string value)
        {
            Matrix[a][b] = value;
            updateTransitive(a, b);
        }

        public void updateTransitive(string a, string b)
        {
            // If a equals b, a copies each relation b already has that a lacks.
            if (Matrix[a][b] == "=")
            {
                foreach (var item in Items)
                {
                    if (String.IsNullOrEmpty(Matrix[a][item.Code]) && !String.IsNullOrEmpty(Matrix[b][item.Code]))
                    {
                        updateSingle(a, item.Code, Matrix[b][item.Code]);
                    }
                }
            }
            else
            {
                foreach (var item in Items)
                {
                    if (String.IsNullOrEmpty(Matrix[a][item.Code]))
                    {
                        // Example: a > b with b > c, or a > b with b = c, gives a > c; mixed
                        // directions leave the cell empty.
                        if (Matrix[a][b] == Matrix[b][item.Code] || Matrix[b][item.Code] == "=")
                        {
                            // Only the a row is written here; the mirror cell is not updated.
                            updateSingle(a, item.Code, Matrix[a][b]);
                        }
                    }
                }
            }
        }

        public String opposite(String value)
        {
            // "=" maps to "=", and anything else but ">" maps to ">", including empty.
            return value == ">" ? "<" : value == "=" ? "=" : ">";
        }
    }
}
