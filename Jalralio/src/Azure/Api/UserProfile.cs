/*
 * Describes the JSON shape of a user's profile and a lightweight test-user record built from a
 * login response. Most properties map to JSON keys of the same name; currency_code is the
 * exception, and the location fields carry no attribute, so Newtonsoft uses their property names.
 * ProfilePicUrl is computed rather than serialized. TestingUser copies the profile Id and access
 * token from a LoginResponse and derives a test e-mail address from that Id.
 */
using System;

using Jalralio.Common.Interfaces;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    /// <summary>
    /// Newtonsoft serializes this class under the object id "EntrepreneurProfile".
    /// </summary>
    [JsonObject("EntrepreneurProfile")]
    public class UserProfile
    {
        [JsonProperty("Id")] 
        public Guid Id { get; set; }

        [JsonProperty("PreferredName")] 
        public string PreferredName { get; set; }

        [JsonProperty("FirstName")] 
        public string FirstName { get; set; }

        [JsonProperty("LastName")] 
        public string LastName { get; set; }

        [JsonProperty("Birthdate")] 
        public DateTime Birthdate { get; set; }

        [JsonProperty("Birthyear")] 
        public int Birthyear { get; set; }

        [JsonProperty("LanguageCode")] 
        public string LanguageCode { get; set; }

        /// <summary>
        /// This key is snake_case, unlike the others, so renaming it changes the wire format.
        /// </summary>
        [JsonProperty("currency_code")] 
        public string CurrencyCode { get; set; }

        [JsonProperty("PhoneNumber")] 
        public string PhoneNumber { get; set; }

        [JsonProperty("PhoneType")] 
        public string PhoneType { get; set; }

        [JsonProperty("TeacherId")] 
        public string TeacherId { get; set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }

        [JsonProperty("EmailVerified")]
        public bool EmailVerified { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        /// <summary>
        /// A profile deserialized without a Gender key keeps this default.
        /// </summary>
        [JsonProperty("Gender")]
        public string Gender { get; set; } = "Male";

        /// <summary>
        /// Excluded from JSON; it appends the profile Id to the blob base URL and adds the current
        /// local time in round-trip format as a query string, so each read yields a different URL.
        /// </summary>
        [JsonIgnore]
        public string ProfilePicUrl => $"{Http.BlobStorageUrl}{Id}?{DateTime.Now.ToString("O")}";

        /// <summary>
        /// These location fields have no JsonProperty, so their JSON keys follow the property names
        /// exactly.
        /// </summary>
        public string CountryName { get; set; }

        public string CountryCode { get; set; }

        public string PostalCode { get; set; }

        public string AdminArea { get; set; }

        public string SubAdminArea { get; set; }

        [JsonProperty("CreatedAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("UpdatedAt")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("PartitionKey")]
        public string PartitionKey { get; set; }

        [JsonProperty("RowKey")]
        public string RowKey { get; set; }

        [JsonProperty("Timestamp")]
        public DateTime Timestamp { get; set; }

        [JsonProperty("ETag")]
        public string ETag { get; set; }
    }
    public class TestingUser
    {
        public TestingUser()
        {
            
        }

        /// <summary>
        /// Requires a non-null loginResponse with a non-null UserProfile; the Guid Id is stored in
        /// its string form.
        /// </summary>
        public TestingUser(LoginResponse loginResponse)
        {
            Id = loginResponse.UserProfile.Id.ToString();
            AccessToken = loginResponse.AccessToken;
        }


        public string Id { get; set; }
        public string AccessToken { get; set; }

        public string Email => $"{Id}@testing.com";
    }
}
