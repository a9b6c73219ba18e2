/*
 * JSON model of a social login: provider type, email, and a Token value read from the key id.
 */
using System;
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class SocialMediaToken
    {
        [JsonProperty("social_media_type")]
        public string Type { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("id")]
        public string Token { get; set; }
    }
}
