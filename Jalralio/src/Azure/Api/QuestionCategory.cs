/*
 * JSON model of a question category, with an Order for sorting and display text.
 */
using System.Collections.Generic;
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class QuestionCategory : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }
                
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
                
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "description_title")]
        public string DescriptionTitle { get; set; }

        /// <summary>
        /// Starts as an empty list so questions can be added without a null check. It is a field
        /// with no JsonProperty mapping.
        /// </summary>
        public List<Question> Questions = new List<Question>();
    }
}
