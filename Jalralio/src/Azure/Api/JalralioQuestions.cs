/*
 * Wraps the question endpoints of the server: each call builds a URL from Http.BaseUrl, appends
 * the auth token with Http.AppendAuthToken, sends it through the shared Http.Instance client and
 * reads the JSON reply with Newtonsoft. Every public method catches all exceptions and returns a
 * fallback value, but those that call NeedsUpdate.CreateException rethrow UpdateException so the
 * caller can ask for an app update. GetCategoriesAsync calls GetQuestionsAsync once for each
 * category. OpenQuestionCategoriesAsync and DisplayQuestionAsync read the same response from
 * ApiOpenQuestionCategories in two different ways.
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
    /// <summary>
    /// Loads question categories and questions, checks whether the questions section can open, and
    /// saves answers.
    /// </summary>
    public class JalralioQuestions
    {
        /// <summary>
        /// Issues one extra request per category. A category whose question fetch fails keeps its
        /// empty Questions list.
        /// </summary>
        public static async Task<List<QuestionCategory>> GetCategoriesAsync()
        {
            try
            {
                var getCategoryURL = Http.AppendAuthToken(Http.BaseUrl + "question_categories/enabled_list.json");

                var response = await Http.Instance.GetAsync(getCategoryURL);
                var result = await response.Content.ReadAsStringAsync();

                // The marker check comes before the status check, so a "-1" body throws
                // UpdateException whatever the status code is.
                NeedsUpdate.CreateException(result);
                if (response.IsSuccessStatusCode)
                {
                    var categories = JsonConvert.DeserializeObject<List<QuestionCategory>>(result);

                    // A JSON body of null deserializes to null and is returned as null. An empty
                    // array gives an empty list, which is returned with no further requests.
                    if (categories == null)
                    {
                        return null;
                    }
                    // The requests run one after another, so three categories cost four round
                    // trips in total. A null result leaves that category's Questions as they were
                    // deserialized.
                    foreach (var category in categories)
                    {
                        var questions = await GetQuestionsAsync(category.Id);
                        if (questions != null)
                        {
                            category.Questions = questions;
                        }
                    }

                    return categories;
                }
            }
            catch (UpdateException)
            {
                // The new exception carries no inner exception or original stack trace, so callers
                // only learn that an update is needed.
                throw new UpdateException();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Has no try/catch of its own. Exceptions propagate to the caller, and GetCategoriesAsync
        /// then returns null for the whole set.
        /// </summary>
        internal static async Task<List<Question>> GetQuestionsAsync(int categoryId)
        {
            // The category id goes into the query string before the token is appended, so
            // AppendAuthToken receives the full URL.
            var getQuestionsAsyncURL = Http.AppendAuthToken(string.Format("{0}questions/enabled_list.json?category_id={1}", Http.BaseUrl, categoryId));
            var response = await Http.Instance.GetAsync(getQuestionsAsyncURL);
            var result = await response.Content.ReadAsStringAsync();
            // This method does not look for the update marker. A marker body on a success status
            // is not a JSON list, so deserialization throws and the exception reaches the caller.
            if (response.IsSuccessStatusCode)
            {
                var questions = JsonConvert.DeserializeObject<List<Question>>(result);

                if (questions == null)
                {
                    return null;
                }

                return questions;
            }

            // A non-success status gives null rather than an exception, and GetCategoriesAsync
            // treats that as no change to the category.
            return null;
        }

        /// <summary>
        /// Item1 says whether the section may open. Item2 holds the message to show when it cannot,
        /// and is empty on success.
        /// </summary>
        public static async Task<Tuple<bool, string>> OpenQuestionCategoriesAsync()
        {
            try
            {
                // ApiOpenQuestionCategories has no catch, so a network failure lands in the
                // general catch below and yields the default message.
                var response = await ApiOpenQuestionCategories();
                var result = await response.Content.ReadAsStringAsync();

                NeedsUpdate.CreateException(result);
                // Compares the enum name, so this matches HttpStatusCode.Unauthorized (401).
                if (response.StatusCode.ToString() == "Unauthorized")
                {
                    return Tuple.Create(false, "Please re-open the Jalralio Business Planning app and log in with your password.");
                }

                // A 401 is not a success status, so it has to be tested first. Any other failure
                // status skips both branches and reaches the final return.
                if (response.IsSuccessStatusCode)
                {
                    var HasCategory = JsonConvert.DeserializeObject<OpenQuestionCategories>(result);

                    // A body of JSON null reports the section as unavailable, with the same
                    // message as a failed request.
                    if (HasCategory == null)
                    {
                        return Tuple.Create(false, "This section can't be opened at this time.");
                    }
                    else if (HasCategory.CategoriesExist)
                    {
                        return Tuple.Create(true, "");
                    }
                    else
                    {
                        return Tuple.Create(false, "There are no questions to show.");
                    }      
                    
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            {
            }
            // This is reached for non-success statuses other than 401 and for every exception
            // other than UpdateException.
            return Tuple.Create(false, "This section can't be opened at this time.");
        }

        /// <summary>
        /// Item1 false means this is the first time through the questions. Item2 true means some
        /// questions remain unanswered. Any failure gives (true, false).
        /// </summary>
        public static async Task<Tuple<bool, bool>> DisplayQuestionAsync()
        {
            try
            {
                // Unlike OpenQuestionCategoriesAsync, this does not check for the update marker.
                // Here an update signal simply falls back to the default result.
                var response = await ApiOpenQuestionCategories();
                var result = await response.Content.ReadAsStringAsync();

                // A 401 here gives the same (true, false) as an error, with no message for the
                // user.
                if (response.StatusCode.ToString() == "Unauthorized")
                {
                    return Tuple.Create(true,false);
                }
                
                if (response.IsSuccessStatusCode)
                {
                    var HasCategory = JsonConvert.DeserializeObject<OpenQuestionCategories>(result);

                    if (HasCategory == null)
                    {
                        return Tuple.Create(true, false);
                    }
                    else if (HasCategory.CategoriesExist)
                    {
                        // FirstTimeQuestions wins over AllAnswered, so a first visit gives (false,
                        // false) even when every question is answered.
                        if (HasCategory.FirstTimeQuestions)
                        {
                            return Tuple.Create(false, false);
                        }
                        else if (HasCategory.AllAnswered)
                        {
                            return Tuple.Create(true, false);
                        }
                        else
                        {
                            return Tuple.Create(true,true);
                        }    
                    }
                    else
                    {
                        // No categories reads as a returning visit with nothing left to answer,
                        // which matches the failure default.
                        return Tuple.Create(true, false);
                    }
                    
                }
            }
            catch (Exception)
            {
            }

            return Tuple.Create(true,false);
        }

        /// <summary>
        /// Posts the answer as UTF-8 JSON and returns true only for a success status. Any exception
        /// gives false. The body is never read, so the update marker is not detected here.
        /// </summary>
        public static async Task<bool> SaveQuestion(Answer answer)
        {
            try
            {
                var url = Http.AppendAuthToken(Http.BaseUrl + "answers.json");

                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(answer), Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// The result only reflects the HTTP status. The response body is read solely to check for
        /// the update marker.
        /// </summary>
        public static async Task<bool> ShowModalQuestions()
        {
            try
            {
                var url = Http.AppendAuthToken(Http.BaseUrl + "question_categories/show_modal_questions.json");
                var response = await Http.Instance.GetAsync(url);
                var result = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(result);

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Has the same shape as ShowModalQuestions but calls the video endpoint: true on a success
        /// status, UpdateException rethrown, false otherwise.
        /// </summary>
        public static async Task<bool> ShowVideoQuestions()
        {
            try
            {
                var url = Http.AppendAuthToken(Http.BaseUrl + "question_categories/show_video_questions.json");
                var response = await Http.Instance.GetAsync(url);
                var result = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(result);

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Shared by OpenQuestionCategoriesAsync and DisplayQuestionAsync, which read the same
        /// endpoint differently.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiOpenQuestionCategories()
        {
            // There is no try/catch here, so both callers rely on their own catch blocks for
            // network and HTTP errors.
            var openQuestionCategoriesAsyncURL = Http.AppendAuthToken(Http.BaseUrl + "question_categories/open_question_categories.json");
            return await Http.Instance.GetAsync(openQuestionCategoriesAsyncURL);
        }
    }
}
