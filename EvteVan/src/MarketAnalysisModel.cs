/*
 * Holds one market analysis as a SQLite row keyed by Id, with -1 marking a numeric field as not
 * yet answered. IsComplete checks that every answer is filled, and Equals compares the answers
 * without looking at Id.
 */
using SQLite;
using Jalralio.Common.Models;
using System;

namespace EvteVan
{
    public class MarketAnalysisModel : IEquatable<MarketAnalysisModel>
    {
        [PrimaryKey]
        public int Id
        {
            get;
            set;
        } = -1;

        public int OwnerId
        {
            get;
            set;
        } = -1;

        public string IndustryCode
        {
            get;
            set;
        }

        public string SegmentCode
        {
            get;
            set;
        }

        public int IndustryGrowth
        {
            get;
            set;
        } = -1;

        public int MarketAge
        {
            get;
            set;
        } = -1;

        public int Regulations
        {
            get;
            set;
        } = -1;

        public int Volatility
        {
            get;
            set;
        } = -1;

        public int Competitors
        {
            get;
            set;
        } = -1;

        public MarketAnalysisModel()
        {

        }

        public MarketAnalysisModel(Industry industry)
        {
        }

        public bool IsComplete()
        {
            // Each check returns false at the first unset value: -1 for the numbers, null or empty
            // for the two codes. For example, a model with every answer set except Volatility = -1
            // is incomplete.
            if (OwnerId == -1)
                return false;

            if (string.IsNullOrEmpty(IndustryCode))
                return false;

            if (string.IsNullOrEmpty(SegmentCode))
                return false;

            if (IndustryGrowth == -1)
                return false;

            if (MarketAge == -1)
                return false;

            if (Regulations == -1)
                return false;

            if (Volatility == -1)
                return false;

            if (Competitors == -1)
                return false;

            return true;
        }

        public bool Equals(MarketAnalysisModel other)
        {
            // Id is not compared, so two rows with different keys but the same owner and answers
            // count as equal; the codes compare by string value.
            if (OwnerId != other.OwnerId)
                return false;

            if (IndustryCode != other.IndustryCode)
                return false;

            if (SegmentCode != other.SegmentCode)
                return false;

            if (IndustryGrowth != other.IndustryGrowth)
                return false;

            if (MarketAge != other.MarketAge)
                return false;

            if (Regulations != other.Regulations)
                return false;

            if (Volatility != other.Volatility)
                return false;

            if (Competitors != other.Competitors)
                return false;

            return true;
        }
    }
}
