/*
 * Names a selectable category. Id starts at -1 and keeps that value when the JSON id is missing or
 * null, and a null selection flag leaves it false.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class Category : BaseObject
    {
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; } = -1;

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "selected_as_category", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsCategory { get; set; }
    }
}
