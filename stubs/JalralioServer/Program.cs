// Stand-in for the Jalralio backend (Http.BaseUrl): a small in-memory server that answers every call
// that the API client in Jalralio makes, written from those callers. Everything it answers is
// computed from what it stored; its reference lists come from seed.json.
// Start: dotnet run --project stubs/JalralioServer -- --urls http://127.0.0.1:5080 [--min-version 9.0]
// With --min-version, every response carries X-Jalralio-Min-Version, which the app's HandlerHeader reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalralioServer
{
    public static class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var store = new Store();
            var gate = new SemaphoreSlim(1);
            var open = new HashSet<string> { "/users/sign_in.json", "/users/sign_up.json", "/users/sign_out.json", "/users/password",
                "/auth/reset-password", "/social_media_token.json", "/registration_social_media_token.json", "/unsigned_user.json" };

            // One request at a time over the shared store; a token is needed everywhere but on the
            // account calls, read from auth_token or, for the function-code calls, Authorization.
            app.Use(async (c, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    if (app.Configuration["min-version"] is string minVersion)
                        c.Response.Headers["X-Jalralio-Min-Version"] = minVersion;
                    string token = c.Request.Query["auth_token"].FirstOrDefault() ?? c.Request.Query["Authorization"].FirstOrDefault() ?? "";
                    if (store.Tokens.TryGetValue(token, out var user))
                        c.Items["user"] = user;
                    else if (!open.Contains(c.Request.Path.Value))
                    {
                        c.Response.StatusCode = 401;
                        return;
                    }
                    await next();
                }
                finally
                {
                    gate.Release();
                }
            });

            int Sid(HttpContext c) => (int)((JObject)c.Items["user"])["student_id"];
            JObject Student(HttpContext c) => store.Find("students", Sid(c));
            JObject UserByEmail(string email) => store.Table("users").FirstOrDefault(u => string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
            JObject SignIn(JObject user)
            {
                var student = store.Find("students", (int)user["student_id"]);
                return new JObject { ["success"] = true, ["auth_token"] = store.NewToken(user), ["company_id"] = student["company_id"], ["student"] = student };
            }
            JObject NewUser(JObject user) => new JObject { ["id"] = user["id"], ["email"] = user["email"], ["authentication_token"] = store.NewToken(user) };
            JObject Check(string email, string password)
            {
                var errors = new JObject();
                if (!IsEmail(email))
                    errors["email"] = new JArray("is invalid");
                else if (UserByEmail(email) != null)
                    errors["email"] = new JArray("has already been taken");
                if ((password ?? "").Length < 6)
                    errors["password"] = new JArray("is too short (minimum is 6 characters)");
                return errors;
            }

            // Accounts
            app.MapPost("/users/sign_up.json", async (HttpContext c, string validate) =>
            {
                var form = await c.Request.ReadFormAsync();
                string email = form["email"], password = form["password"];
                var errors = Check(email, password);
                if (errors.HasValues)
                    return Json(new JObject { ["success"] = false, ["errors"] = errors }, 422);
                return validate == "true" ? Json(new JObject { ["success"] = true }) : Json(NewUser(store.CreateUser(email.ToLowerInvariant(), password)));
            });
            app.MapPost("/users/sign_in.json", async (HttpContext c) =>
            {
                var body = await Body(c);
                var user = UserByEmail((string)body["email"]);
                if (user == null)
                    return Errors(401, "email", "is not registered");
                if (Store.Hash((string)body["password"] ?? "", (string)user["salt"]) != (string)user["hash"])
                    return Errors(401, "password", "is invalid");
                return Json(SignIn(user));
            });
            app.MapDelete("/users/sign_out.json", (HttpContext c) =>
            {
                store.Tokens.Remove(c.Request.Query["auth_token"].FirstOrDefault() ?? "");
                return Results.NoContent();
            });
            app.MapPost("/users/password", async (HttpContext c) =>
            {
                var body = await Body(c);
                var user = UserByEmail((string)body["email"]);
                // An unknown email is refused without a field error; the app then says it could not send a code.
                if (user == null)
                    return Json(new JObject { ["success"] = false }, 404);
                user["code"] = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
                Console.WriteLine($"Verification code for {user["email"]}: {user["code"]}");
                return Json(new JObject { ["success"] = true });
            });
            app.MapPost("/auth/reset-password", async (HttpContext c) =>
            {
                var body = await Body(c);
                var user = UserByEmail((string)body["Email"]);
                string code = (string)body["VerificationCode"], current = (string)body["CurrentHashedPass"];
                if (user == null || !(!string.IsNullOrEmpty(code) && code == (string)user["code"] || !string.IsNullOrEmpty(current) && current == (string)user["hash"]))
                    return Errors(422, "password", "code or current password does not match");
                user["hash"] = body["NewHashedPass"];
                user["salt"] = body["NewSalt"];
                user.Remove("code");
                return Json(new JObject { ["success"] = true });
            });
            app.MapPost("/social_media_token.json", async (HttpContext c) =>
            {
                var body = await Body(c);
                var user = store.Table("users").FirstOrDefault(u => (string)u["social_id"] is string id && id == (string)body["id"] && (string)u["social_media_type"] == (string)body["social_media_type"])
                    ?? UserByEmail((string)body["email"]);
                if (user == null)
                    return Json(new JObject { ["success"] = false });
                user["social_media_type"] = body["social_media_type"];
                user["social_id"] = body["id"];
                return Json(SignIn(user));
            });
            app.MapPost("/registration_social_media_token.json", async (HttpContext c) =>
            {
                var body = await Body(c);
                var errors = Check((string)body["email"], (string)body["id"]);
                if (errors.HasValues)
                    return Json(new JObject { ["success"] = false, ["errors"] = errors }, 422);
                var social = new JObject { ["social_media_type"] = body["social_media_type"], ["social_id"] = body["id"] };
                return Json(NewUser(store.CreateUser(((string)body["email"]).ToLowerInvariant(), (string)body["id"], social)));
            });
            app.MapPost("/unsigned_user.json", async (HttpContext c) =>
            {
                var body = await Body(c);
                var row = store.Table("unsigned_users").FirstOrDefault(u => (string)u["uuid"] == (string)body["uuid"]) ?? store.Add("unsigned_users", new JObject { ["uuid"] = body["uuid"] });
                row["student_id"] = body["student_id"];
                return Json(row);
            });
            app.MapPut("/students/{id:int}.json", async (int id, HttpContext c) =>
            {
                if (id != Sid(c))
                    return Results.StatusCode(403);
                var student = Student(c);
                // The ZIP code, currency and question date have calls of their own.
                Store.Merge(student, await Body(c), true, "password", "authentication_token", "company_id", "email", "created_at", "zip_code", "currency_code", "last_date_question");
                student["updated_at"] = DateTime.UtcNow;
                return Json(student);
            });
            foreach (var field in new[] { "zip_code", "currency_code" })
                app.MapPost($"/students/update_{field}.json", async (HttpContext c) =>
                {
                    Student(c)[field] = (await Body(c))[field];
                    return Json(Student(c));
                });
            app.MapGet("/students/update_last_date_question.json", (HttpContext c) =>
            {
                Student(c)["last_date_question"] = DateTime.UtcNow;
                return Json(Student(c));
            });
            app.MapGet("/students/update_first_time_video.json", (HttpContext c) =>
            {
                Student(c)["first_time_video"] = true;
                return Json(Student(c));
            });
            app.MapDelete("/students/{sid:int}", (int sid, HttpContext c) =>
            {
                if (sid != Sid(c))
                    return Results.StatusCode(403);
                foreach (var row in store.Rows.Values.Where(r => (string)r["student_id"] == sid.ToString()).ToList())
                    store.Rows.Remove((int)row["id"]);
                store.Rows.Remove(sid);
                foreach (var token in store.Tokens.Where(t => (int)t.Value["student_id"] == sid).Select(t => t.Key).ToList())
                    store.Tokens.Remove(token);
                return Results.NoContent();
            });
            app.MapGet("/entrepreneur/profile/{id:guid}", (Guid id, HttpContext c) =>
            {
                var s = Student(c);
                return Json(new JObject { ["Id"] = id, ["FirstName"] = s["first_name"], ["LastName"] = s["last_name"], ["Email"] = s["email"],
                    ["CompanyId"] = s["company_id"], ["LanguageCode"] = s["language_code"], ["currency_code"] = s["currency_code"] });
            });
            app.MapPost("/entrepreneur/profile-pic/{id:guid}", async (Guid id, HttpContext c) =>
            {
                var picture = new MemoryStream();
                await c.Request.Body.CopyToAsync(picture);
                return Json(store.Add("pictures", new JObject { ["student_id"] = Sid(c), ["profile"] = id, ["bytes"] = picture.Length }));
            });

            // The business plan
            app.MapGet("/business_plan_facade/{sid:int}.json", (int sid, HttpContext c) => sid == Sid(c) ? Json(store.Facade(sid)) : Results.StatusCode(403));
            app.MapGet("/students/{sid:int}/{name}.json", (int sid, string name, HttpContext c) => SectionList(c, sid, "student_", name));
            app.MapGet("/companies/{sid:int}/{name}.json", (int sid, string name, HttpContext c) => SectionList(c, sid, "company_", name));
            IResult SectionList(HttpContext c, int sid, string prefix, string name)
            {
                var section = Store.ResourceOf(prefix + name) != null ? prefix + name : name;
                if (sid != Sid(c) || Store.ResourceOf(section) == null)
                    return Results.NotFound();
                return Json(new JArray(store.Plan(sid, section)));
            }
            app.MapGet("/customer_profiles/{id:int}/{name}.json", (int id, string name, HttpContext c) => Json(new JArray(store.Plan(Sid(c), "customer_profile_" + name, "customer_profile_id", id))));
            app.MapGet("/employees/{id:int}/educations.json", (int id, HttpContext c) => Json(new JArray(store.Plan(Sid(c), "employees_educations", "employee_id", id))));
            app.MapGet("/competitor_profiles/{id:int}/competitor_attributes.json", (int id, HttpContext c) => Json(new JArray(store.Plan(Sid(c), "competitor_attributes", "competitor_profile_id", id))));
            app.MapGet("/{resource}/{sid:int}.json", (string resource, int sid, HttpContext c) =>
            {
                var section = Store.Singles.FirstOrDefault(s => Store.ResourceOf(s) == resource);
                return sid == Sid(c) && section != null ? Json(store.PlanSingle(sid, section)) : Results.NotFound();
            });
            // A single record, sent inside a wrapper named as its section ({"vision": {...}}) or bare.
            app.MapPut("/{resource}/{id:int}.json", async (string resource, int id, HttpContext c) =>
            {
                var row = store.Rows.GetValueOrDefault(id);
                if (row == null || !Store.Singles.Contains((string)row["table"]) || Store.ResourceOf((string)row["table"]) != resource || (int)row["student_id"] != Sid(c))
                    return Results.NotFound();
                var body = await Body(c);
                Store.Merge(row, body[(string)row["table"]] as JObject ?? body);
                return Json(row);
            });
            // Rows of one resource keyed "<resource>_<id>"; all must exist and be the caller's.
            app.MapPut("/{resource}/bulk.json", Bulk);
            app.MapPut("/{resource}/bulk", Bulk);
            async Task<IResult> Bulk(string resource, HttpContext c)
            {
                var items = (await Body(c)).Properties()
                    .Select(p => (Row: store.Rows.GetValueOrDefault(int.Parse(p.Name[(p.Name.LastIndexOf('_') + 1)..])), Item: (JObject)p.Value)).ToList();
                if (items.Any(i => i.Row == null || Store.ResourceOf((string)i.Row["table"]) != resource || (int)i.Row["student_id"] != Sid(c)))
                    return Results.NotFound();
                foreach (var (row, item) in items)
                    Store.Merge(row, item);
                return Json(new JArray(items.Select(i => i.Row)));
            }
            app.MapPut("/activities/{id:int}.json", async (int id, HttpContext c) =>
            {
                var row = store.Find("activities", id);
                if (row == null || (int)row["student_id"] != Sid(c))
                    row = store.Add("activities", new JObject { ["student_id"] = Sid(c) });
                Store.Merge(row, await Body(c));
                return Json(row);
            });
            app.MapPut("/api/v2/business_plan/{sid:int}.json", (int sid, string email, HttpContext c) =>
            {
                if (sid != Sid(c))
                    return Results.StatusCode(403);
                if (!IsEmail(email))
                    return Errors(422, "email", "is invalid");
                return Json(store.Add("sent_plans", new JObject { ["student_id"] = sid, ["email"] = email, ["requested_at"] = DateTime.UtcNow }));
            });

            // Funding and resources
            IEnumerable<JObject> Enabled(string list) => store.Seed[list].Cast<JObject>().Where(x => (bool?)x["enabled"] != false);
            app.MapPost("/lenders/enabled_list.json", async (HttpContext c) =>
            {
                var f = await Body(c);
                string zip = (string)f["zip_code"];
                double? amount = Number((string)f["loan_amount"]), age = Number((string)f["business_age"]);
                return Json(new JArray(Enabled("lenders").Where(l =>
                    (string.IsNullOrEmpty(zip) || !l["zip_codes"].Any() || l["zip_codes"].Any(z => (string)z == zip))
                    && (amount == null || amount >= (double)l["min_loan"] && amount <= (double)l["max_loan"])
                    && (age == null || age >= (double)l["min_business_age"])
                    && ((string)f["financial_challenge_accepted"] != "true" || (bool)l["financial_challenge_accepted"])
                    && ((string)f["business_plan_required"] != "false" || !(bool)l["business_plan_required"])
                    && ((string)f["industry_experience_required"] != "false" || !(bool)l["industry_experience_required"])
                    && ((string)f["undocumented"] != "true" || (bool)l["undocumented"]))));
            });
            app.MapPost("/resources/enabled_list.json", async (HttpContext c) =>
            {
                var f = await Body(c);
                string zip = (string)f["zip_code"], range = (string)f["location_range"] ?? "city";
                string Area(string z) => (string)store.Seed["zips"][z]?[range] ?? z;
                bool Offers(JToken wanted, JToken offered) => wanted is not JArray w || w.Count == 0 || w.Any(x => offered.Any(o => (string)o == (string)x));
                return Json(new JArray(Enabled("resources").Where(r =>
                    (string.IsNullOrEmpty(zip) || Area(zip) == Area((string)r["zip_code"]))
                    && Offers(f["business_help_types"], r["business_help_types"])
                    && Offers(f["business_stage_types"], r["business_stage_types"])
                    && Offers(f["languages"], r["languages"])
                    && ((string)f["undocumented"] != "true" || (bool)r["undocumented"]))));
            });
            foreach (var (path, list, key) in new[] { ("/student_lender.json", "lenders", "lender_id"), ("/student_resource.json", "resources", "resource_id") })
                app.MapPost(path, async (HttpContext c) =>
                {
                    var body = await Body(c);
                    if (!store.Seed[list].Any(x => (int)x["id"] == (int)body[key]))
                        return Results.NotFound();
                    return Json(store.Add("student_" + list, new JObject { ["student_id"] = Sid(c), [key] = body[key] }));
                });
            app.MapGet("/funders/{id:guid}", () => Json(new JArray(Enabled("lenders").Select(l => new JObject { ["Name"] = l["name"], ["MinLoanSize"] = l["min_loan"],
                ["MaxLoanSize"] = l["max_loan"], ["LowInterestRate"] = l["min_interest_rate"], ["HighInterestRate"] = l["max_interest_rate"], ["LogoUrl"] = l["icon_url"] }))));
            app.MapGet("/student/funding/connection/profile", (string target_type, string target_id, HttpContext c) =>
            {
                var mine = store.Table("connections").Where(x => (int)x["student_id"] == Sid(c)).ToList();
                var s = Student(c);
                var card = (JObject)mine.LastOrDefault()?["profile"]?.DeepClone() ?? new JObject { ["email"] = s["email"],
                    ["name"] = $"{s["first_name"]} {s["last_name"]}".Trim(), ["send_bp"] = false, ["send_name"] = true, ["send_phone"] = false };
                card["student_id"] = Sid(c);
                card["already_connected"] = mine.Any(x => (string)x["target_type"] == target_type && (string)x["target_id"] == target_id);
                return Json(card);
            });
            app.MapPost("/student/funding/connection/profile/send", async (HttpContext c) =>
            {
                var body = await Body(c);
                return Json(store.Add("connections", new JObject { ["student_id"] = Sid(c), ["target_type"] = body["target_type"], ["target_id"] = body["target_id"], ["profile"] = body["profile"] }));
            });
            foreach (var list in new[] { "business_help_types", "business_stage_types", "languages" })
                app.MapGet($"/{list}.json", () => Json(store.Seed[list]));

            // Questions: the seeded ones, with the student's answers and dates
            IEnumerable<JObject> Categories() => Enabled("question_categories").OrderBy(x => (int)x["order"]);
            IEnumerable<JObject> Questions(JObject category) => category["questions"].Cast<JObject>().Where(q => (bool?)q["enabled"] != false).OrderBy(q => (int)q["order"]);
            List<JObject> AllQuestions() => Categories().SelectMany(Questions).ToList();
            List<JObject> Answers(HttpContext c) => store.Table("answers").Where(a => (int)a["student_id"] == Sid(c)).ToList();
            bool Answered(HttpContext c, JObject q) => Answers(c).Any(a => (int)a["question_version_id"] == (int)q["id"] && (string)a["answer_name"] == "true");
            app.MapGet("/question_categories/enabled_list.json", () =>
                Json(new JArray(Categories().Select(x => new JObject(x.Properties().Where(p => p.Name is not ("questions" or "enabled")))))));
            app.MapGet("/questions/enabled_list.json", (int category_id, HttpContext c) =>
            {
                var category = Categories().FirstOrDefault(x => (int)x["id"] == category_id);
                if (category == null)
                    return Results.NotFound();
                return Json(new JArray(Questions(category).Select(q => new JObject(q.Properties().Where(p => p.Name != "enabled")) { ["answered"] = Answered(c, q) })));
            });
            app.MapPost("/answers.json", async (HttpContext c) =>
            {
                var body = await Body(c);
                if (!AllQuestions().Any(q => (int)q["id"] == (int)body["question_version_id"]))
                    return Results.NotFound();
                var row = Answers(c).FirstOrDefault(a => (int)a["question_version_id"] == (int)body["question_version_id"])
                    ?? store.Add("answers", new JObject { ["student_id"] = Sid(c), ["question_version_id"] = body["question_version_id"] });
                row["answer_name"] = body["answer_name"];
                return Json(row);
            });
            app.MapGet("/question_categories/open_question_categories.json", (HttpContext c) => Json(new JObject
            {
                ["first_time_questions"] = Answers(c).Count == 0,
                ["categories_exist"] = AllQuestions().Count > 0,
                ["all_answered"] = AllQuestions().All(q => Answered(c, q)),
            }));
            app.MapGet("/question_categories/show_video_questions.json", (HttpContext c) =>
                AllQuestions().Count > 0 && (bool?)Student(c)["first_time_video"] != true ? Results.Ok() : Results.NotFound());
            app.MapGet("/question_categories/show_modal_questions.json", (HttpContext c) =>
            {
                var last = (DateTime?)Student(c)["last_date_question"];
                bool show = AllQuestions().Any(q => !Answered(c, q)) && (last == null || DateTime.UtcNow - last > TimeSpan.FromDays(7));
                return show ? Results.Ok() : Results.NotFound();
            });
            // What it stored, for tests that host it in-process.
            ((IApplicationBuilder)app).Properties["store"] = store;
            return app;
        }

        static async Task<JObject> Body(HttpContext c)
        {
            var text = await new StreamReader(c.Request.Body).ReadToEndAsync();
            return text.Trim().Length == 0 ? new JObject() : JObject.Parse(text);
        }

        static IResult Json(JToken json, int status = 200) => Results.Content(json.ToString(Formatting.None), "application/json", null, status);

        static IResult Errors(int status, string field, string message) =>
            Json(new JObject { ["success"] = false, ["errors"] = new JObject { [field] = new JArray(message) } }, status);

        static bool IsEmail(string text) => Regex.IsMatch(text ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        static double? Number(string text) =>
            double.TryParse(new string((text ?? "").Where(ch => char.IsDigit(ch) || ch == '.').ToArray()), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;
    }
}
