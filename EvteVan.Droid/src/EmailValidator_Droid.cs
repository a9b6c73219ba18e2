/*
 * An email counts as valid when it is non-empty and fully matches Android's built-in EmailAddress
 * pattern.
 */
using Jalralio.Common;

namespace EvteVan.Droid
{
    public class EmailValidator_Droid : IEmailValidator
    {
        public bool IsEmailValid(string email)
        {
            return !string.IsNullOrEmpty(email) && Android.Util.Patterns.EmailAddress.Matcher(email).Matches();
        }
    }
}
