namespace EvteVan
{
    public static class JalralioEnums
    {
        /// <summary>
        /// How often a customer's income is counted. The values are the segment indexes of the
        /// salary period control (day, week, month, year), which is what SalaryPeriod stores.
        /// </summary>
        public enum IncomeFrequency
        {
            FREQUENCY_DAY = 0,
            FREQUENCY_WEEK = 1,
            FREQUENCY_MONTH = 2,
            FREQUENCY_YEAR = 3
        }
    }
}
