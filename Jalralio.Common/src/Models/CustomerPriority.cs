/*
 * Member names are already snake_case, so with no attributes they serve directly as JSON keys.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
   public class CustomerPriority:BaseObject
    {
        public int customer_profile_id { get; set; }
        public string priority_code { get; set; }
        public string priority_literal_us { get; set; }
        public int rank { get; set; }
    }
}
