/*
 * Two plain strings whose member names are the JSON keys.
 */
namespace Jalralio.Common.Models
{
    public class VerifyEmailPost
    {
        public string Email { get; set; }
        public string VerificationCode { get; set; }
    }
}
