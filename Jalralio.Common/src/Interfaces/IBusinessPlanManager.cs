using Jalralio.Common.Models;

namespace Jalralio.Common.Interfaces
{
    /// <summary>
    /// Keeps the business plan on the device between starts.
    /// </summary>
    public interface IBusinessPlanManager
    {
        bool SaveBusinessPlan(BusinessPlan plan);

        BusinessPlan LoadBusinessPlan();

        void DeleteLocalPlan();
    }
}
