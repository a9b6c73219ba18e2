/*
 * JSON model of three server flags about question categories: first-time questions, whether
 * categories exist and whether all are answered. Missing keys leave a flag false.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class OpenQuestionCategories : BaseObject
    {
        [JsonProperty(PropertyName = "first_time_questions")]
        public bool FirstTimeQuestions { get; set; }
                
        [JsonProperty(PropertyName = "categories_exist")]
        public bool CategoriesExist { get; set; }

        [JsonProperty(PropertyName = "all_answered")]
        public bool AllAnswered { get; set; }
    }
}
