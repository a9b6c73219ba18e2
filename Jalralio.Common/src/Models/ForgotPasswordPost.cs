/*
 * Carries a single email, serialized under the key Email because no attribute renames it.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class ForgotPasswordPost
    {
        public string Email { get; set; }
    }
}
