/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace EvteVan
{
    public class IntercomMessenger
    {

        public IntercomMessenger()
        {
        }
    }
}
