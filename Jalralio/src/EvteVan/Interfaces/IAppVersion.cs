/*
 * Declares two methods that return the app's version and build strings.
 */
namespace EvteVan.Interfaces
{
    public interface IAppVersion
    {
        string GetVersion();

        string GetBuild();
    }
}
