/*
 * Describes a funder by its loan-size and interest-rate bounds and fetches the list of funders
 * from the API through Http.Get; any exception during the request or deserialization becomes a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jalralio.Azure.Api
{
    public class Funder
    {
        public string Name { get; set; }
        public double MinLoanSize { get; set; }
        public double MaxLoanSize { get; set; }
        public double LowInterestRate { get; set; }
        public double HighInterestRate { get; set; }
        public string LogoUrl { get; set; }
    }
    public static class JalralioFunders
    {
        public static async Task<List<Funder>> GetFundersAsync()
        {
            try
            {
                // Http.Get prefixes BaseUrl; Http.Id is the last path segment.
                return await Http.Get<List<Funder>>($"funders/{Http.Id}");
            }
            catch (Exception)
            {
                // Callers must null-check the result, since every failure is swallowed here.
                return null;
            }
        }

    }

}
