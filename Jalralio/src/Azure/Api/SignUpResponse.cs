/*
 * Models the sign-up reply: Success plus an optional FieldError holding lists of messages for the
 * password and email fields. Keys absent from the reply leave Success false and the lists null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class FieldError
    {
        [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Password { get; set; }

        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Email { get; set; }
    }

    public class SingUpResponse
    {
        [JsonProperty("success", NullValueHandling = NullValueHandling.Ignore)]
        public bool Success { get; set; }

        [JsonProperty("errors")]
        public FieldError Errors { get; set; }
    }
}
