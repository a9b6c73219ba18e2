// Stands in for Plugin.Media (not served by any registry here): the app only reads a picked
// file's path.
namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}

namespace Plugin.Media
{
    // Imported by the app (CustomerView.xaml.cs) without using anything from it: only the
    // namespace has to exist.
    internal static class NamespaceMarker
    {
    }
}
