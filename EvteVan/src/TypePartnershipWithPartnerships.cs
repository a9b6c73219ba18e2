/*
 * Groups key partnerships under a shared Type and records whether the group is expanded.
 */
using System.Collections.Generic;
using Jalralio.Common.Models;

namespace EvteVan
{
    public class TypePartnershipWithPartnerships
    {
        /// <summary>
        /// Type comes from the seed partnership, which is the list's only item after construction.
        /// IsExpanded starts false.
        /// </summary>
        public TypePartnershipWithPartnerships(KeyPartnership keyPartnership)
        {
            Type = keyPartnership.Type;
            KeyPartnerships = new List<KeyPartnership>();
            KeyPartnerships.Add(keyPartnership);
        }

        public string Type { get; set; }

        public List<KeyPartnership> KeyPartnerships { get; set; }

        public bool IsExpanded { get; set; }
    }
}
