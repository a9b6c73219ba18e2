/*
 * JSON model of one answer. QuestionVersionId links it to a specific question version through the
 * snake_case key question_version_id.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class Answer : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "question_version_id")]
        public int QuestionVersionId { get; set; }
                
        [JsonProperty(PropertyName = "answer_name")]
        public string AnswerName { get; set; }
    }
}
