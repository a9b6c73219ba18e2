/*
 * A SQLite row describing one competitor of a company: a name and seven flags for whether it sells
 * to similar customers by age, gender, income, education, occupation, interests and location.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;
using SQLite;

namespace EvteVan
{
    public class CompetitorModel
    {
        public CompetitorModel() { }
        public CompetitorModel(int companyId) { CompanyId = companyId; }
        /// <summary>
        /// Copies a Competitor field by field, including its Id; each SellSame flag maps to the
        /// matching Similar property, with SellSameLocation going to SimilarCustomerDistance.
        /// CompanyId is not set here.
        /// </summary>
        public CompetitorModel(Competitor competitor)
        {
            Id                          = competitor.Id;
            Name                        = competitor.Name;
            SimilarAgeCustomers         = competitor.SellSameTargetAge;
            SimilarGenderCustomers      = competitor.SellSameTargetGender;
            SimilarCustomIncome         = competitor.SellSameTargetIncome;
            SimilarCustomEducation      = competitor.SellSameTargetEducation;
            SimilarCustomOccupation     = competitor.SellSameTargetOccupation;
            SimilarCustomInterests      = competitor.SellSameTargetInterests;
            SimilarCustomerDistance     = competitor.SellSameLocation;
        }



        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Name { get; set; }
        public bool SimilarAgeCustomers { get; set; }
        public bool SimilarGenderCustomers { get; set; }
        public bool SimilarCustomIncome { get; set; }
        public bool SimilarCustomEducation { get; set; }
        public bool SimilarCustomOccupation { get; set; }
        public bool SimilarCustomInterests { get; set; }
        public bool SimilarCustomerDistance { get; set; }
    }
}
