/*
 * Holds an identifier and three metadata strings, which Json.NET maps to the JSON names id, _etag,
 * _rid and _self.
 */
using Newtonsoft.Json;

namespace Jalralio.Common
{
	public class Entity
	{
		[JsonProperty(PropertyName = "id")]
		public string id { get; set; }

		[JsonProperty("_etag")]
		public string _etag { get; set; }

		[JsonProperty(PropertyName = "_rid")]
		public string _rid { get; set; }

		[JsonProperty(PropertyName = "_self")]
		public string _self { get; set; }
	}


}
