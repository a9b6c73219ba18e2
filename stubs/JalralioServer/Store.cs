// Stand-in for the Jalralio backend's database: every row lives in memory as a JObject, under one
// id sequence, so a bulk key such as "educations_17" names one row whatever section it belongs to.
// The reference lists (lenders, resources, option types, questions, section codes) come from
// seed.json beside the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Jalralio.Common;
using Jalralio.Common.Models;
using Newtonsoft.Json.Linq;

namespace JalralioServer
{
    public class Store
    {
        // A plan section: the facade key, the resource name the client writes it back under, the
        // seed list its codes come from (null for empty slots) and the row each code or slot gets.
        record Section(string Key, string Resource, string Codes, string CodeField, string LiteralField, string Row);

        static readonly Section[] Sections =
        {
            new("values", "values", "values", "value_code", "value_literal_us", "{personal_rank:-100,company_rank:-100,selected_as_company_value:false}"),
            new("student_costs", "costs", "personal_costs", "Code", "Literal", "{amount:0,frequency:0,selected_as_incurred_cost:false}"),
            new("student_incomes", "incomes", "personal_incomes", "Code", "Literal", "{amount:0,frequency:0,selected_as_source_income:false}"),
            new("student_assets", "assets", "personal_assets", "Code", "Literal", "{amount:0,selected_as_asset:false}"),
            new("student_debts", "debts", "personal_debts", "Code", "Literal", "{amount:0,selected_as_debt:false}"),
            new("company_costs", "costs", "company_costs", "Code", "Literal", "{amount:0,frequency:0,selected_as_incurred_cost:false}"),
            new("company_assets", "assets", "company_assets", "Code", "Literal", "{amount:0,selected_as_asset:false}"),
            new("company_debts", "debts", "company_debts", "Code", "Literal", "{amount:0,selected_as_debt:false}"),
            new("customer_profile_educations", "educations", "customer_educations", "education_code", "education_literal_us", "{selected_as_customer_education:false}"),
            new("customer_profile_interests", "interests", "customer_interests", "interest_code", "interest_literal_us", "{selected_as_customer_interest:false}"),
            new("customer_profile_occupations", "occupations", "customer_occupations", "occupation_code", "occupation_literal_us", "{selected_as_customer_occupation:false}"),
            new("customer_profile_priorities", "priorities", "customer_preferences", "priority_code", "priority_literal_us", "{rank:-100}"),
            new("customer_profile_samples", "customer_profile_samples", null, null, null, "{}"),
            new("competitor_profiles", "competitor_profiles", null, null, null, "{}"),
            new("categories", "categories", null, null, null, "{name:'',selected_as_category:false}"),
            new("items", "items", null, null, null, "{item:''}"),
            new("value_propositions", "value_propositions", "customer_preferences", "code", "literal", "{rank:-100}"),
            new("marketing_channels", "marketing_channels", "marketing_channels", "channel_code", "channel_literal_us", "{rank:-100}"),
            new("partnerships", "partnerships", "partnership_types", "partnership_type", null, "{partnership_name:''}"),
            new("employees", "employees", null, null, null, "{selected_as_employee:false}"),
            new("responsibilities", "responsibilities", null, null, null, "{responsibility:'',selected_as_responsibility:false,is_development_area:false}"),
        };

        // Empty slots per student for the sections that the client fills by position.
        static readonly Dictionary<string, int> Slots = new()
        {
            ["customer_profile_samples"] = 3, ["competitor_profiles"] = 3, ["categories"] = 10,
            ["items"] = 30, ["employees"] = 10, ["responsibilities"] = 15,
        };

        public static readonly string[] Singles = { "company", "vision", "mission", "industry", "customer_profile", "near_by_competitor" };

        public readonly JObject Seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        public readonly Dictionary<int, JObject> Rows = new();
        public readonly Dictionary<string, JObject> Tokens = new();
        int lastId;

        public JObject Add(string table, JObject row)
        {
            row["id"] = ++lastId;
            row["table"] = table;
            Rows[lastId] = row;
            return row;
        }

        public IEnumerable<JObject> Table(string table) => Rows.Values.Where(r => (string)r["table"] == table);

        public JObject Find(string table, int id) => Rows.TryGetValue(id, out var r) && (string)r["table"] == table ? r : null;

        // The plan rows of one student in one section, in the order they were made.
        public List<JObject> Plan(int sid, string section, string parentKey = null, int parentId = 0) =>
            Table(section).Where(r => (int)r["student_id"] == sid && (parentKey == null || (int)r[parentKey] == parentId)).ToList();

        public JObject PlanSingle(int sid, string section) => Plan(sid, section).FirstOrDefault();

        // The resource name under which a row of this section is written back by id.
        public static string ResourceOf(string section) =>
            Sections.FirstOrDefault(s => s.Key == section)?.Resource ?? section switch
            {
                "company" => "companies", "vision" => "visions", "mission" => "missions", "industry" => "industries",
                "customer_profile" => "customer_profiles", "near_by_competitor" => "near_by_competitors",
                "competitor_attributes" => "competitor_attributes", "employees_educations" => "educations",
                "employees_responsibilities" => "employees_responsibilities", "activities" => "activities", _ => null,
            };

        // Copies posted fields onto a stored row. The row's own keys stay; child lists posted inside a
        // record (Competitors, Educations, ...) are not stored on it unless keepLists is set.
        public static void Merge(JObject row, JObject posted, bool keepLists = false, params string[] keep)
        {
            foreach (var p in posted.Properties())
            {
                if (p.Name is "id" or "table" or "student_id" || keep.Contains(p.Name) || (p.Value is JArray && !keepLists))
                    continue;
                row[p.Name] = p.Value;
            }
        }

        // What the app's IHashy.Encrypt gives for Base64(password): SHA-256 over salt ‖ the bytes that
        // the Base64 text stands for, i.e. the password's UTF-8 bytes, as Base64.
        public static string Hash(string password, string salt) =>
            HashyHash.HashPassword(Encoding.UTF8.GetBytes(password), salt.FromBase64String()).ToBase64String();

        public string NewToken(JObject user)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
            Tokens[token] = user;
            return token;
        }

        // A new account: the user (credentials), its student, its company and one plan row per code
        // or slot of every section, as the client only ever updates rows that exist.
        public JObject CreateUser(string email, string password, JObject social = null)
        {
            var now = DateTime.UtcNow;
            var student = Add("students", new JObject { ["email"] = email, ["created_at"] = now, ["updated_at"] = now });
            int sid = (int)student["id"];
            var company = Add("company", new JObject { ["student_id"] = sid });
            student["company_id"] = company["id"];
            Add("vision", new JObject { ["student_id"] = sid });
            Add("mission", new JObject { ["student_id"] = sid, ["company_id"] = company["id"] });
            Add("industry", new JObject { ["student_id"] = sid });
            var profile = Add("customer_profile", new JObject { ["student_id"] = sid });
            Add("near_by_competitor", new JObject { ["student_id"] = sid });
            foreach (var s in Sections)
            {
                var entries = s.Codes == null
                    ? Enumerable.Range(0, Slots[s.Key]).Select(_ => new JProperty("", null))
                    : ((JObject)Seed["sections"][s.Codes]).Properties();
                foreach (var entry in entries)
                {
                    var row = JObject.Parse(s.Row);
                    row["student_id"] = sid;
                    if (s.CodeField != null)
                        row[s.CodeField] = entry.Name;
                    if (s.LiteralField != null)
                        row[s.LiteralField] = entry.Value;
                    if (s.Key.StartsWith("customer_profile_") && s.Codes != null)
                        row["customer_profile_id"] = profile["id"];
                    if (s.Key == "marketing_channels")
                        row["company_id"] = company["id"];
                    Add(s.Key, row);
                }
            }
            foreach (var competitor in Plan(sid, "competitor_profiles"))
                foreach (var p in ((JObject)Seed["sections"]["customer_preferences"]).Properties())
                    Add("competitor_attributes", new JObject { ["student_id"] = sid, ["competitor_profile_id"] = competitor["id"], ["attribute_code"] = p.Name, ["attribute_literal_us"] = p.Value, ["selected"] = false });
            foreach (var employee in Plan(sid, "employees"))
            {
                foreach (var code in ((JObject)Seed["sections"]["employee_educations"]).Properties())
                    Add("employees_educations", new JObject { ["student_id"] = sid, ["employee_id"] = employee["id"], ["education_code"] = code.Name, ["selected_as_employee_education"] = false });
                foreach (var responsibility in Plan(sid, "responsibilities"))
                    Add("employees_responsibilities", new JObject { ["student_id"] = sid, ["company_id"] = company["id"], ["employee_id"] = employee["id"], ["responsibility_id"] = responsibility["id"], ["selected_as_responsibility"] = false });
            }
            foreach (var type in Enum.GetValues<Activity.ActivityType>())
                Add("activities", new JObject { ["student_id"] = sid, ["turn"] = (int)type, ["completed"] = null });

            // A new account has no salt: the app learns a salt only from its own password reset, and
            // hashes the current password with the empty one until then.
            var salt = "";
            var user = new JObject { ["email"] = email, ["student_id"] = sid, ["salt"] = salt, ["hash"] = Hash(password, salt) };
            if (social != null)
                user.Merge(social);
            return Add("users", user);
        }

        // The whole plan in one document, with every key the client's BatchLoader reads.
        public JObject Facade(int sid)
        {
            var doc = new JObject { ["student"] = Find("students", sid) };
            foreach (var single in Singles)
                doc[single] = PlanSingle(sid, single);
            foreach (var s in Sections)
                doc[s.Key] = new JArray(Plan(sid, s.Key));
            doc["employees_responsibilities"] = new JArray(Plan(sid, "employees_responsibilities"));
            doc["activities"] = new JArray(Plan(sid, "activities"));
            doc["competitor_attributes"] = ByParent(Plan(sid, "competitor_attributes"), "competitor_profile_id");
            doc["employees_educations"] = ByParent(Plan(sid, "employees_educations"), "employee_id");
            return doc;
        }

        static JObject ByParent(List<JObject> rows, string parentKey) =>
            new(rows.GroupBy(r => (string)r[parentKey]).Select(g => new JProperty(g.Key, new JArray(g))));
    }
}
