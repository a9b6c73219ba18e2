/*
 * Keeps one BusinessPlan as JSON text in a fixed file under the app's private files folder: each
 * save overwrites it, loading gives null while the file is absent, and deleting does nothing then.
 */
using System.IO;
using Jalralio.Common.Interfaces;
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace EvteVan.Droid
{
    /// <summary>
    /// Keeps the business plan as a JSON file in the app's files folder.
    /// </summary>
    public class BusinessPlanManager_Droid : IBusinessPlanManager
    {
        static string PlanPath => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "businessplan.json");

        public bool SaveBusinessPlan(BusinessPlan plan)
        {
            File.WriteAllText(PlanPath, JsonConvert.SerializeObject(plan));
            // Returns true once the write finishes; a write error comes out as an exception rather
            // than as false.
            return true;
        }

        public BusinessPlan LoadBusinessPlan()
        {
            return File.Exists(PlanPath) ? JsonConvert.DeserializeObject<BusinessPlan>(File.ReadAllText(PlanPath)) : null;
        }

        public void DeleteLocalPlan()
        {
            if (File.Exists(PlanPath))
                File.Delete(PlanPath);
        }
    }
}
