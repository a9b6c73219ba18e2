/*
 * Maps a sign-in reply: success flag, auth token, company id and a nested Student object under
 * "student"; no timestamps.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class SignInResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("auth_token")]
        public string AuthToken { get; set; }

        [JsonProperty("company_id")]
        public int CompanyId { get; set; }

        [JsonProperty("student")]
        public Student Student { get; set; }
    }
}
