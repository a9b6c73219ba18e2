/*
 * Maps three JSON keys; Id is a 64-bit long, unlike the int ids in the other models.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class User
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("authentication_token")] public string AuthenticationToken { get; set; }
    }
}
