/*
 * Builds the signup payload {"user": ..., "admin": ...}, where the user is a Student given only an
 * email and password, so its other fields keep their defaults.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common
{
    public class SignupRequest
    {
        public SignupRequest(string Email, string Password, bool Admin)
        {
            this.Student = new Student(Email, Password);
            this.Admin = Admin;
        }

        [JsonProperty("user")]
        public Student Student { get; set; }

        [JsonProperty("admin")]
        public bool Admin { get; set; }
    }
}
