namespace EvteVan
{
    /// <summary>
    /// Marks a page whose navigation bar shows the app's own back arrow; the Android navigation
    /// renderer checks for it.
    /// </summary>
    public interface ICustomNavigationIcon
    {
    }
}
