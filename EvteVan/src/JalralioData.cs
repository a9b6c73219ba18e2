namespace EvteVan
{
    /// <summary>
    /// The shape of the customer gender split that CustomerGenderLayout binds to: whole
    /// percentages for each gender.
    /// </summary>
    public class JalralioData
    {
        public int MalePercentage { get; set; }
        public int FemalePercentage { get; set; }
        public int OtherPercentage { get; set; }
    }
}
