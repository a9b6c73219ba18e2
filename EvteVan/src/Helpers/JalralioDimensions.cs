namespace EvteVan.Helpers
{
    /// <summary>
    /// Shared sizes, in device-independent units. Each radius is half its button's size, so the
    /// button is round.
    /// </summary>
    public static class JalralioDimensions
    {
        public static readonly double HorizontalMarginValue = 16;
        public static readonly double RoundedButtonSize = 100;
        public static readonly int RoundedButtonRadius = 50;
        public static readonly double TabletRoundedButtonSize = 150;
        public static readonly int TabledRoundedButtonRadius = 75;
    }
}
