/*
 * Fetches a list of OptionTypes from a path relative to the API base URL, with the auth token
 * added. Any failure returns null rather than throwing, including malformed JSON or a non-success
 * status that makes GetStringAsync throw.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvteVan.Interfaces;
using Xamarin.Forms;

namespace Jalralio.Azure.Api
{
    public static class JalralioOptionTypes
    {
        public static async Task<List<OptionTypes>> GetOptionTypesAsync(string url)
        {
            try
            {
                var urlWithToken = Http.AppendAuthToken(Http.BaseUrl + url);
                var response = await Http.Instance.GetStringAsync(urlWithToken);
                var optionTypes = JsonConvert.DeserializeObject<List<OptionTypes>>(response);

                return optionTypes;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
