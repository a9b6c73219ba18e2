/*
 * Five plain string fields with no attributes or timestamps; each member name is its serialized
 * key by default.
 */
namespace Jalralio.Common.Models
{
    public class ResetPasswordPost
    {
        public string Email { get; set; }
        public string CurrentHashedPass { get; set; }
        public string NewHashedPass { get; set; }
        public string VerificationCode { get; set; }
        public string NewSalt { get; set; }
    }
}
