/*
 * A contract for items that give a string name and take an integer rank.
 */
namespace EvteVan.Helpers
{
    public interface ISortable
    {
        string UniqueName();
        void Rank(int i);
    }
}
