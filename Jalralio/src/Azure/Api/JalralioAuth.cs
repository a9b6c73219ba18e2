/*
 * Wraps the account and student REST calls of the app behind static async methods that share the
 * endpoint, id and token held in Http. IsProductionEnvironment picks which base URLs and function
 * code those shared Http values hold, and each call reads them when it runs, so the setter must
 * run before any request. Most calls pass the raw response body to NeedsUpdate.CreateException
 * before checking the status, rethrow an UpdateException as a new one, and turn other failures
 * into false or null. Failed sign-in, sign-up and reset replies are mapped into the shared
 * SingUpErrors list, which the UI can read after a call returns.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Interfaces;
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public static class JalralioAuth
    {
        /// <summary>
        /// Write-only switch: it holds no value of its own and only overwrites Http.BaseUrl,
        /// Http.BlobStorageUrl and Http.FunctionCode, so reading the environment back must go
        /// through Http.
        /// </summary>
        public static bool IsProductionEnvironment
        {
            set {
                if (value)
                {
                    Http.BaseUrl = "https://api.example/";
                    Http.BlobStorageUrl = "https://assets.example/profile-picture/";
                    Http.FunctionCode = "<FUNCTION_CODE_PRODUCTION>";
                }
                else
                {
                    Http.BaseUrl = "https://dev-api.example/";
                    Http.BlobStorageUrl = "https://dev-assets.example/profile-picture/";
                    Http.FunctionCode = "<FUNCTION_CODE_DEVELOPMENT>";
                }
            }
        }

        /// <summary>
        /// The sign-out request is started but not awaited, so the id and token are cleared at once
        /// whatever the server answers; the catch covers only exceptions raised before the request
        /// task is returned.
        /// </summary>
        public static void Logout()
        {
            try
            {
                Http.Instance.DeleteAsync(Http.AppendAuthToken(Http.BaseUrl + "users/sign_out.json"));
            }
            catch (Exception) { }
            Http.Id = Guid.Empty;
            Http.AuthToken = string.Empty;
        }

        /// <summary>
        /// Builds the path from the current Http.Id, so after Logout it asks for the empty Guid;
        /// any failure, including a bad body, yields null rather than an exception.
        /// </summary>
        public static async Task<UserProfile> GetEntreprenuerProfile()
        {
            try
            {
                return await Http.Get<UserProfile>(string.Format("entrepreneur/profile/{0}", Http.Id));
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Mutates the caller's object: Password is set to null before serializing so the existing
        /// password is not sent back, and LanguageCode is overwritten. The token comes from the
        /// student itself rather than from Http, so a student object without a token builds a URL
        /// with an empty auth_token.
        /// </summary>
        public static async Task<bool> UpdateUserProfile(Student studentToUpdate, string languageCode)
        {
            try
            {
                studentToUpdate.Password = null;
                studentToUpdate.LanguageCode = languageCode;

                var stringContent = new StringContent(JsonConvert.SerializeObject(studentToUpdate));
                stringContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var url = string.Format("{0}students/{1}.json?auth_token={2}",
                    Http.BaseUrl, studentToUpdate.Id, studentToUpdate.AutenticationToken);
                var updateStudentResponse = await Http.Instance.PutAsync(url, stringContent);
                // Runs before the status check so an update-required reply is raised as an
                // UpdateException even when the status is a success.
                NeedsUpdate.CreateException(await updateStudentResponse.Content.ReadAsStringAsync());
                return updateStudentResponse.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Posts the stream as it is, from its current position, to the profile-picture path of the
        /// current Http.Id; the stream is not rewound first.
        /// </summary>
        public static async Task<bool> UploadProfilePicture(System.IO.Stream profilePic)
        {
            try
            {
                var url = Http.AppendFunctionCodeWithToken(string.Format("{0}entrepreneur/profile-pic/{1}",
                    Http.BaseUrl, Http.Id));
                var response = await Http.Instance.PostAsync(url, new StreamContent(profilePic));
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the student on success, or null on a failed status or any non-update exception;
        /// on a failed status SingUpErrors is refilled from the error body so the caller can tell
        /// which field was rejected.
        /// </summary>
        public static async Task<Student> LoginAsync(string email, string password)
        {
            try
            {
                string url = Http.BaseUrl + "users/sign_in.json";
                var loginResponse = await Http.Instance.PostAsync(url,
                    new StringContent(JsonConvert.SerializeObject(new SingInPost
                    {
                        Email = email,
                        Password = password,
                    }), Encoding.UTF8, "application/json"));
                string strResponse = await loginResponse.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (loginResponse.IsSuccessStatusCode)
                {
                    SignInResponse response = JsonConvert.DeserializeObject<SignInResponse>(strResponse);
                    // The token and company id arrive beside the student in the reply, so they are
                    // copied onto it to give the caller a single object.
                    response.Student.AutenticationToken = response.AuthToken;
                    response.Student.CompanyId = response.CompanyId;
                    return response.Student;
                }
                else
                {
                    SingUpResponse response = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                    SetSignUpErrors(response);
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static async Task<bool> SignUpAsync(string email, string password)
        {
            try
            {
                email = Uri.EscapeDataString(email.ToLower());
                password = Uri.EscapeDataString(password);

                string url = Http.BaseUrl + "users/sign_up.json";
                var signUpResponse = await Http.Instance.PostAsync(url, new StringContent("email=" + email + "&password=" + password, Encoding.UTF8, "application/x-www-form-urlencoded"));
                string strResponse = await signUpResponse.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (signUpResponse.IsSuccessStatusCode)
                {
                    var response = JsonConvert.DeserializeObject<User>(strResponse);
                    return response != null;
                }
                else
                {
                    SingUpResponse response = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                    SetSignUpErrors(response);
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Both ids go in a JSON body, studentId as null when omitted; no NeedsUpdate check is
        /// made, and every exception, including an UpdateException, gives false.
        /// </summary>
        public static async Task<bool> ValidateMixpanelId(string uuid, string studentId = null)
        {
            try
            {
                var request = new UnsignedUserPost { Uuid = uuid, StudentId = studentId };
                var postContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await Http.Instance.PostAsync(Http.BaseUrl + "unsigned_user.json", postContent);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Three outcomes: (student, false) when the server signs in with a token; (null, result of
        /// SetRegistration) when it succeeds without a token, so the account is created through the
        /// second call; and a null tuple on a failed status or exception, so callers must
        /// null-check the tuple itself.
        /// </summary>
        public static async Task<Tuple<Student, bool>> ValidateSocialMediaToken(SocialMediaToken socialMediaToken)
        {
            try
            {
                string url = Http.BaseUrl + "social_media_token.json";
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(socialMediaToken), Encoding.UTF8, "application/json"));
                string strResponse = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (response.IsSuccessStatusCode)
                {
                    var signInResponse = JsonConvert.DeserializeObject<SignInResponse>(strResponse);
                    // A 2xx reply can still carry Success false or no token, which is how an
                    // unknown social account is told apart from a known one.
                    if (signInResponse.Success && signInResponse.AuthToken != null)
                    {
                        signInResponse.Student.AutenticationToken = signInResponse.AuthToken;
                        signInResponse.Student.CompanyId = signInResponse.CompanyId;
                        return Tuple.Create(signInResponse.Student, false);
                    }
                    else
                    {
                        bool register = await SetRegistration(socialMediaToken);
                        return Tuple.Create((Student)null, register);
                    }
                }
                else
                {
                    SingUpResponse signupResponse = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                    SetSignUpErrors(signupResponse);
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Public, so it can also be called alone; returns true only for a 2xx reply whose body
        /// parses to a non-null User, and refills SingUpErrors on a failed status.
        /// </summary>
        public static async Task<bool> SetRegistration(SocialMediaToken socialMediaToken)
        {
            try
            {
                string url = Http.BaseUrl + "registration_social_media_token.json";
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(socialMediaToken), Encoding.UTF8, "application/json"));
                string strResponse = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (response.IsSuccessStatusCode)
                {
                    var signupResponse = JsonConvert.DeserializeObject<User>(strResponse);
                    return signupResponse != null;
                }
                else
                {
                    SingUpResponse signupResponse = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                    SetSignUpErrors(signupResponse);
                    return false;
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception)
            { return false; }
        }

        /// <summary>
        /// Reuses the sign-in payload with an empty password. A non-2xx reply still counts as
        /// success when its body says Success true; otherwise the errors are recorded and false
        /// returned. Only HttpRequestException is caught, so a null email or an unparsable error
        /// body propagates to the caller.
        /// </summary>
        public static async Task<bool> ForgotPassword(string email)
        {
            try
            {
                email = email.ToLower();
                var url = Http.BaseUrl + "users/password";
                var response = await Http.Instance.PostAsync(url,
                    new StringContent(JsonConvert.SerializeObject(new SingInPost
                    {
                        Email = email,
                        Password = "",
                    }), Encoding.UTF8, "application/json"));
                string strResponse = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (!response.IsSuccessStatusCode)
                {
                    var resetResponse = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                    if (resetResponse != null && resetResponse.Success)
                        return true;
                    SetSignUpErrors(resetResponse);
                }
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        /// <summary>
        /// Mutates the caller's object by lowercasing Email; a null Email throws
        /// NullReferenceException, which is not caught because only HttpRequestException is handled
        /// here.
        /// </summary>
        public static async Task<bool> ResetPassword(ResetPasswordPost resetPassword)
        {
            try
            {
                resetPassword.Email = resetPassword.Email.ToLower();
                var url = Http.AppendFunctionCode(Http.BaseUrl + "auth/reset-password");
                string json = JsonConvert.SerializeObject(resetPassword);
                HttpResponseMessage response = await Http.Instance.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-2xx status, so an error reply, a
        /// network failure and bad JSON all return null rather than an empty list.
        /// </summary>
        public static async Task<IEnumerable<UserActivity>> GetUserActivities(int studentId)
        {
            try
            {
                string url = Http.AppendAuthToken(string.Format("{0}students/{1}/activities.json", Http.BaseUrl, studentId));
                var response = await Http.Instance.GetStringAsync(url);
                return JsonConvert.DeserializeObject<IEnumerable<UserActivity>>(response);
            }
            catch (HttpRequestException) { }
            catch (JsonException) { }
            return null;
        }

        /// <summary>
        /// Overload that sends raw bytes to the same path as the stream version but returns
        /// nothing, skips the NeedsUpdate check and ignores the status; exceptions other than
        /// HttpRequestException and JsonException reach the caller.
        /// </summary>
        public static async Task UploadProfilePicture(byte[] imageBytes)
        {
            try
            {
                var url = Http.AppendFunctionCodeWithToken(string.Format("{0}entrepreneur/profile-pic/{1}",
                    Http.BaseUrl, Http.Id));
                await Http.Instance.PostAsync(url, new ByteArrayContent(imageBytes));
            }
            catch (HttpRequestException) { }
            catch (JsonException) { }
        }

        /// <summary>
        /// Lowercases the email and Base64-encodes the UTF-8 password (e.g. "abc" becomes "YWJj")
        /// before hashing it with the salt via the resolved IHashy. An empty password encodes to an
        /// empty string, so HashedPass stays empty and no hasher is resolved; a null password
        /// throws in Base64Encode.
        /// </summary>
        static SignUpInPost CreateLogin(string email, string rawPassword, string salt)
        {
            string encryptedPassword = string.Empty;
            email = email.ToLower();
            rawPassword = Base64Encode(rawPassword);
            // Decodes the string just produced; the result is discarded.
            Convert.FromBase64String(rawPassword ?? string.Empty);
            if (!string.IsNullOrEmpty(rawPassword))
            {
                var hashy = ServiceContainer.Resolve<IHashy>(false);
                encryptedPassword = hashy.Encrypt(rawPassword, HashyHash.FromBase64String(salt));
            }
            return new SignUpInPost
            {
                Email = email,
                HashedPass = encryptedPassword,
                Salt = salt,
            };

        }
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Clears first, so the list only ever reflects the latest handled error reply; a null
        /// response or null Errors leaves it empty. Password is added before Email when both are
        /// present, and InvalidEmailAddress is never added here.
        /// </summary>
        static void SetSignUpErrors(SingUpResponse errors)
        {
            SingUpErrors.Clear();
            if (errors == null)
                return;
            if (errors.Errors == null)
                return;
            if (errors.Errors.Password != null && errors.Errors.Password.Count > 0)
            {
                SingUpErrors.Add(ErrorTypes.PasswordError);
            }
            if (errors.Errors.Email != null && errors.Errors.Email.Count > 0)
            {
                SingUpErrors.Add(ErrorTypes.EmailError);
            }
        }

        /// <summary>
        /// Posts to the sign-up endpoint with validate=true, so the server checks the pair without
        /// creating an account. Unlike SignUpAsync the email is not lowercased, and
        /// WebUtility.UrlEncode writes a space as '+'. The status is not checked: only a body with
        /// Success true gives true, otherwise SingUpErrors is refilled.
        /// </summary>
        public static async Task<bool> ValidateEmailPassword(string email, string password)
        {
            try
            {
                string rawPassword = WebUtility.UrlEncode(password);
                string rawEmail = WebUtility.UrlEncode(email);
                string url = Http.BaseUrl + "users/sign_up.json?validate=true";
                var response = await Http.Instance.PostAsync(url, new StringContent("email=" + rawEmail + "&password=" + rawPassword, Encoding.UTF8, "application/x-www-form-urlencoded"));
                string strResponse = await response.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                SingUpResponse singUpResponse = JsonConvert.DeserializeObject<SingUpResponse>(strResponse);
                if (singUpResponse != null && singUpResponse.Success) return true;
                SetSignUpErrors(singUpResponse);
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Sends the student id in the JSON body next to the token added by Http.AppendAuthToken;
        /// true only for a 2xx status after the update check.
        /// </summary>
        public static async Task<bool> UpdateZipCodeInStudent(int studentId, string zipCode)
        {
            try
            {
                StudentZipCode studentZipCode = new StudentZipCode();
                studentZipCode.StudentId = studentId;
                studentZipCode.ZipCode = zipCode;
                string url = Http.AppendAuthToken(Http.BaseUrl + "students/update_zip_code.json");
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(studentZipCode), Encoding.UTF8, "application/json"));
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Same flow as UpdateZipCodeInStudent with a currency code in place of the zip code.
        /// </summary>
        public static async Task<bool> UpdateCurrencyCodeInStudent(int studentId, string currencyCode)
        {
            try
            {
                StudentCurrencyCode studentCurrencyCode = new StudentCurrencyCode();
                studentCurrencyCode.StudentId = studentId;
                studentCurrencyCode.CurrencyCode = currencyCode;
                string url = Http.AppendAuthToken(Http.BaseUrl + "students/update_currency_code.json");
                var response = await Http.Instance.PostAsync(url, new StringContent(JsonConvert.SerializeObject(studentCurrencyCode), Encoding.UTF8, "application/json"));
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// The target type and id are concatenated into the query as given, without escaping; a
        /// non-2xx reply or any non-update exception yields null.
        /// </summary>
        public static async Task<ConnectionProfile> LoadStudentConnectionProfile(string targetType, string targetIid)
        {
            try
            {
                var res = await Http.GetAsyncWithToken("student/funding/connection/profile?target_type=" + targetType + "&target_id="+targetIid);
                string strResponse = await res.Content.ReadAsStringAsync();
                NeedsUpdate.CreateException(strResponse);
                if (res.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ConnectionProfile>(strResponse);
                }
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Wraps the profile and target in one JSON body; the status alone decides the result, with
        /// no NeedsUpdate check, and every exception gives false.
        /// </summary>
        public static async Task<bool> SendStudentConnectionProfile(ConnectionProfile connectionProfile, string targetType, string targetIid)
        {
            try
            {
                var res = await Http.PostAsyncWithToken("student/funding/connection/profile/send", new StringContent(JsonConvert.SerializeObject(new SendConnectionProfile { Profile = connectionProfile, TargetIid = targetIid, TargetType = targetType }), Encoding.UTF8, "application/json"));
                return res.IsSuccessStatusCode;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Uses a GET with only the token, so the server works out which student and what date to
        /// store; the result is true only for a 2xx status.
        /// </summary>
        public static async Task<bool> UpdateLastDateQuestionInStudent()
        {
            try
            {
                string url = Http.AppendAuthToken(Http.BaseUrl + "students/update_last_date_question.json");
                var response = await Http.Instance.GetAsync(url);
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Same GET pattern as UpdateLastDateQuestionInStudent against the first-time-video
        /// endpoint.
        /// </summary>
        public static async Task<bool> UpdateFirstTimeVideoInStudent()
        {
            try
            {
                string url = Http.AppendAuthToken(Http.BaseUrl + "students/update_first_time_video.json");
                var response = await Http.Instance.GetAsync(url);
                NeedsUpdate.CreateException(await response.Content.ReadAsStringAsync());
                return response.IsSuccessStatusCode;
            }
            catch (UpdateException)
            {
                throw new UpdateException();
            }
            catch (Exception) { }
            return false;
        }

        public enum ErrorTypes
        {
            PasswordError,
            EmailError,
            InvalidEmailAddress,
        }
        /// <summary>
        /// A single static list shared by every call; it is refilled in place by SetSignUpErrors
        /// and never replaced, so a held reference keeps seeing the latest errors.
        /// </summary>
        public static List<ErrorTypes> SingUpErrors { get; } = new List<ErrorTypes>();
    }
}
