/*
 * A mutable pair of double bounds; nothing checks that Lower ≤ Upper.
 */
namespace EvteVan
{
    public class Range
    {
        public double Lower { get; set; }
        public double Upper { get; set; }
    }
}
