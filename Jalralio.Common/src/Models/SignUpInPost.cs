/*
 * Four string fields with no attributes, so member names are the JSON keys.
 */
namespace Jalralio.Common.Models
{
    public class SignUpInPost
    {
        public string Email { get; set; }
        public string HashedPass { get; set; }
        public string Salt { get; set; }
        public string LegacyPassword { get; set; }
    }
}
