/*
 * Carries a token, refresh token and owning email with creation and expiry times, serialized by
 * Json.NET; CreatedAt is settable only within this assembly.
 */
using System;
using Newtonsoft.Json;

namespace Jalralio.Common
{

	[JsonObject]
	public class AccessToken
	{
		[JsonProperty]
		public string Token { get; set; }

		[JsonProperty]
		public string Email { get; set; }

		[JsonProperty]
		public string RefreshToken { get; set; }

		[JsonProperty]
		public DateTime CreatedAt { get; internal set; }

		[JsonProperty]
		public DateTime Expiration { get; set; }
	}


}
