/*
 * Lists four statement kinds, two plain and two company ones, numbered from zero to three.
 */
namespace EvteVan
{
    public enum StatementType
    {
        IncomeStatement = 0,
        BalanceSheet = 1,
        CompanyIncomeStatement = 2,
        CompanyBalanceSheet = 3
    }
}
