/*
 * Builds a LenderFilters body from a zip code, an undocumented answer and a dictionary of answer
 * strings. It posts that body to the enabled-lenders endpoint and deserializes the reply into
 * Lender objects; a second method records a student–lender link. Answers arrive as ID_YES or ID_NO
 * codes and are translated into the string flags the server expects. A flag is set only when the
 * answer selects it and is otherwise left null. Both methods return null on failure, except that
 * an update requirement surfaces as UpdateException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using Newtonsoft.Json;
using System.Text;

namespace Jalralio.Azure.Api
{
    public class JalralioLenders
    {
        public static async Task<List<Lender>> GetLendersAsync(String zipCode = "", String undocumented = "", Dictionary<String, String> filters = null)
        {
            try
            {
                LenderFilters lenderFilters = new LenderFilters()
                {
                    ZipCode = zipCode,
                };

                // A null argument is replaced by a local dictionary so the key lookups below never
                // dereference null.
                if (filters == null)
                {
                    filters = new Dictionary<String, String>();
                }

                // Only the exact code ID_NO sets the flag; empty, null or any other value counts
                // as not undocumented.
                if (!String.IsNullOrEmpty(undocumented) && undocumented.Equals("ID_NO"))
                {
                    lenderFilters.Undocumented = "true";
                }
                else
                {
                    lenderFilters.Undocumented = null;
                    // This writes into the caller's dictionary, so the caller sees "undocumented"
                    // set to "ID_YES" afterwards. A null filters dictionary was replaced by an
                    // empty one above.
                    filters["undocumented"] = "ID_YES";
                }

                // The amount is forwarded unchanged as a string, with no parsing or range check
                // here.
                if (filters.ContainsKey("loan_amount") && filters["loan_amount"] != null && !String.IsNullOrEmpty(filters["loan_amount"]))
                {
                    lenderFilters.LoanAmount = filters["loan_amount"];
                }
                if (filters.ContainsKey("business_age") && filters["business_age"] != null && !String.IsNullOrEmpty(filters["business_age"]))
                {
                    // business_age holds a start date, which becomes the number of whole calendar
                    // months elapsed, ignoring days. Example: a start in March of one year and now
                    // in May of the next gives 12 + 5 - 3 = 14. An unparsable date throws, and the
                    // general catch then makes the method return null.
                    DateTime now = DateTime.Now;
                    DateTime then = DateTime.Parse(filters["business_age"]);
                    int months = (now.Year - then.Year) * 12 + now.Month - then.Month;

                    lenderFilters.BusinessAge = months.ToString();
                }
                // Only ID_YES sets this flag, while the next two are set to "false" only for
                // ID_NO, so an absent or other answer applies no constraint.
                if (filters.ContainsKey("financial_challenge_accepted") && filters["financial_challenge_accepted"] != null && !String.IsNullOrEmpty(filters["financial_challenge_accepted"]) && filters["financial_challenge_accepted"].Equals("ID_YES"))
                {
                    lenderFilters.FinancialChallengeAccepted = "true";
                }
                if (filters.ContainsKey("business_plan_required") && filters["business_plan_required"] != null && !String.IsNullOrEmpty(filters["business_plan_required"]) && filters["business_plan_required"].Equals("ID_NO"))
                {
                    lenderFilters.BusinessPlanRequired = "false";
                }
                if (filters.ContainsKey("industry_experience_required") && filters["industry_experience_required"] != null && !String.IsNullOrEmpty(filters["industry_experience_required"]) && filters["industry_experience_required"].Equals("ID_NO"))
                {
                    lenderFilters.IndustryExperienceRequired = "false";
                }
                if (filters.ContainsKey("undocumented") && filters["undocumented"] != null && !String.IsNullOrEmpty(filters["undocumented"]) && filters["undocumented"].Equals("ID_NO"))
                {
                    lenderFilters.Undocumented = "true";
                }
                var url = Http.AppendAuthToken(Http.BaseUrl + "lenders/enabled_list.json");
                
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(lenderFilters), Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();

                // The marker is checked before the status code, so it raises UpdateException even
                // on an error response.
                NeedsUpdate.CreateException(result);
                if (response.IsSuccessStatusCode)
                {                    
                    var lenders = JsonConvert.DeserializeObject<List<Lender>>(result);

                    if (lenders == null)
                    {
                        // A JSON body of literally null deserializes to null and is passed on as
                        // null.
                        return null;
                    }

                    return lenders;
                }
            }
            catch (UpdateException)
            {
                // Throwing a fresh UpdateException keeps the general catch below from swallowing
                // it, but the original stack trace is not kept.
                throw new UpdateException();
            }
            catch (Exception)
            { }
            
            // Reached on a non-success status or after any swallowed exception.
            return null;
        }

        /// <summary>
        /// Posts a student–lender link and returns the server's stored copy. A non-success status
        /// or any exception yields null, and the body is read only on success.
        /// </summary>
        public static async Task<StudentLender> CreateStudentLender(int studentId, int lenderId)
        {
            try
            {
                StudentLender studentLenderRequest = new StudentLender()
                {
                    StudentId = studentId,
                    LenderId = lenderId,
                };

                var url = Http.AppendAuthToken(Http.BaseUrl + "student_lender.json");

                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(studentLenderRequest), Encoding.UTF8, "application/json"));
                
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<StudentLender>(result);
                }
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
