/*
 * Builds a ResourceFilters request from a zip code, the undocumented answer and a dictionary of
 * question answers, posts it as JSON to the resource search and returns the matching list.
 * CreateStudentResource posts a student id and resource id pair. Both methods append the auth
 * token to a Http.BaseUrl path and send through Http.Instance. GetResourcesAsync checks the body
 * for the update marker and lets UpdateException escape, while CreateStudentResource turns any
 * failure into null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using Newtonsoft.Json;
using System.Text;
using System.Net.Http;

namespace Jalralio.Azure.Api
{
    /// <summary>
    /// Fetches support resources matching the owner's answers and location, and records which
    /// resource the owner chose.
    /// </summary>
    public class JalralioResources
    {
        /// <summary>
        /// Same contract as GetLendersAsync: it returns null on failure and lets only
        /// UpdateException escape.
        /// </summary>
        public static async Task<List<Resource>> GetResourcesAsync(String zipCode = "", String undocumented = "", Dictionary<String, String> filters = null)
        {
            try
            {
                // A null dictionary becomes a new empty one. A non-null dictionary is the caller's
                // own object and is written to below.
                filters = filters ?? new Dictionary<String, String>();
                ResourceFilters resourceFilters = new ResourceFilters()
                {
                    ZipCode = zipCode,
                };

                // Only the exact string "ID_NO" sets the flag, so "id_no", an empty string or null
                // leave it unset.
                if (!String.IsNullOrEmpty(undocumented) && undocumented.Equals("ID_NO"))
                {
                    resourceFilters.Undocumented = "true";
                }
                else
                {
                    resourceFilters.Undocumented = null;
                    // This mutates the caller's dictionary.
                    filters["undocumented"] = "ID_YES";
                }

                // A new ResourceFilters always has a null range, so the search defaults to "city"
                // unless location_range overrides it.
                if (resourceFilters.LocationRange == null)
                {
                    resourceFilters.LocationRange = "city";
                }
                if (filters.ContainsKey("business_help_types") && filters["business_help_types"] != null && !String.IsNullOrEmpty(filters["business_help_types"]))
                {
                    // Multi-select answers arrive joined by ", " with exactly one space. For
                    // example, "a, b" becomes ["a","b"], but "a,b" stays as one item.
                    resourceFilters.BusinessHelpTypeId = filters["business_help_types"].Split(new[] { ", " }, StringSplitOptions.None);
                }
                // Stage types and languages use the same ", " split, so each answer becomes a
                // string array in the request body.
                if (filters.ContainsKey("business_stage_types") && filters["business_stage_types"] != null && !String.IsNullOrEmpty(filters["business_stage_types"]))
                {
                    resourceFilters.BusinessStageTypeId = filters["business_stage_types"].Split(new[] { ", " }, StringSplitOptions.None);
                }
                if (filters.ContainsKey("languages") && filters["languages"] != null && !String.IsNullOrEmpty(filters["languages"]))
                {
                    resourceFilters.Languages = filters["languages"].Split(new[] { ", " }, StringSplitOptions.None);
                }
                // Any non-empty all_resources value drops the zip code, and location_range is then
                // ignored.
                if (filters.ContainsKey("all_resources") && filters["all_resources"] != null && !String.IsNullOrEmpty(filters["all_resources"]))
                {
                    resourceFilters.ZipCode = null;
                }
                else if (filters.ContainsKey("location_range") && filters["location_range"] != null && !String.IsNullOrEmpty(filters["location_range"]))
                {
                    // Any non-empty value replaces the "city" default exactly as given, with no
                    // check against known ranges.
                    resourceFilters.LocationRange = filters["location_range"];
                }
                if (filters.ContainsKey("undocumented") && filters["undocumented"] != null && !String.IsNullOrEmpty(filters["undocumented"]) && filters["undocumented"].Equals("ID_NO"))
                {
                    resourceFilters.Undocumented = "true";
                }
                var url = Http.AppendAuthToken(Http.BaseUrl + "resources/enabled_list.json");
     
                // The serialized filters are sent in the body of a POST, not in the query string.
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(resourceFilters), Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();

                // As in the other searches, the marker is checked before the status, so a "-1"
                // body throws whatever the status is.
                NeedsUpdate.CreateException(result);
                if (response.IsSuccessStatusCode)
                {
                    var resources = JsonConvert.DeserializeObject<List<Resource>>(result);

                    // A JSON null body returns null, the same value the caller gets for a failure.
                    // An empty array returns an empty list.
                    if (resources == null)
                    {
                        return null;
                    }

                    return resources;
                }
          
            }
            catch (UpdateException)
            {
               // Callers receive a new UpdateException without the original stack trace.
               throw new UpdateException();
            }
            catch (Exception)
            { }

            // This is reached on any non-success status and on every other exception, including a
            // body that cannot be parsed.
            return null;
        }        

        /// <summary>
        /// Posts the pair as UTF-8 JSON. The body is read only on success and is not checked for
        /// the update marker, and any exception gives null.
        /// </summary>
        public static async Task<StudentResource> CreateStudentResource(int studentId, int resourceId)
        {
            try
            {
                StudentResource studentResourceRequest = new StudentResource()
                {
                    StudentId = studentId,
                    ResourceId = resourceId,
                };

                var url = Http.AppendAuthToken(Http.BaseUrl + "student_resource.json");

                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(studentResourceRequest), Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    // A JSON null body deserializes to null, so null can mean either a failure or
                    // an empty reply.
                    return JsonConvert.DeserializeObject<StudentResource>(result);
                }
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
