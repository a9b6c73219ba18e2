/*
 * A SQLite row holding a company's important customer buying factors as one string, keyed by an
 * auto-incremented Id.
 */
using Newtonsoft.Json;
using SQLite;
using Jalralio.Common.Models;

namespace EvteVan
{
    public class CustomerPreferencesModel
    {
        public CustomerPreferencesModel(){}

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int CompanyId { get; set; }

        public string ImportantCustomerBuyingFactors { get; set; }
    }
}
