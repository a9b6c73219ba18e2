/*
 * Maps Email and Password to the lowercase keys "email" and "password".
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class SingInPost
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
