namespace Jalralio.Common.enums
{
    /// <summary>
    /// A team member's years of professional experience, sent as a number in professional_experience.
    /// </summary>
    public enum YearsExperience
    {
        LessThan3Months,
        LessThan6Months,
        LessThan12Months,
        LessThan24Months,
        LessThan5Years,
        MoreThan5Years
    }
}
