/*
 * A contract with one method, OpenSettings, that takes and returns nothing.
 */
namespace EvteVan
{
    public interface IDeviceUri
    {
        void OpenSettings();
    }
}
