/*
 * JSON model of one question, with an Order for sorting, display text, a version tag and an
 * answered flag.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class Question : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }
        
        [JsonProperty(PropertyName = "question_name")]
        public string QuestionName { get; set; }
        
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "description_title")]
        public string DescriptionTitle { get; set; }

        [JsonProperty(PropertyName = "version_tag")]
        public string VersionTag { get; set; }

        /// <summary>
        /// Set by the server's reply; a missing key leaves it false.
        /// </summary>
        [JsonProperty(PropertyName = "answered")]
        public bool Answered { get; set; }
    }
}
