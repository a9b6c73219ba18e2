/*
 * Stores per-owner app settings as a SQLite row: two codes and flags for whether the income
 * statement and balance sheet have been viewed.
 */
using SQLite;

namespace EvteVan
{
    public class AppUserSettingsModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = -1;

        public int OwnerId { get; set; } = -1;

        public AppUserSettingsModel()
        {
        }

        public string LocationCode { get; set; }

        public string UndocumentedCode { get; set; }

        public bool HasIncomeStatementBeenViewed { get; set; }

        public bool HasBalanceSheetBeenViewed { get; set; }
    }
}
