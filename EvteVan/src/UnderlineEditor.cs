/*
 * Editor that attaches an underline effect, resolved by name, when constructed.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public class UnderlineEditor : Editor
    {
        public UnderlineEditor()
        {
            Effects.Add(Effect.Resolve("JalralioCommunity.UnderlineEditorEffect"));
        }
    }
}
