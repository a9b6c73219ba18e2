/*
 * Holds a student's contact details and the SendBp, SendName and SendPhone flags under snake_case
 * keys. It does not derive from BaseObject, and SendConnectionProfile wraps it with a target id
 * and type.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class ConnectionProfile
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("send_bp")]
        public bool SendBp { get; set; }

        [JsonProperty("student_id")]
        public int StudentId { get; set; }

        [JsonProperty("send_name")]
        public bool SendName { get; set; }

        [JsonProperty("send_phone")]
        public bool SendPhone { get; set; }

        [JsonProperty("already_connected")]
        public bool AlreadyConnected { get; set; }
    }
}
