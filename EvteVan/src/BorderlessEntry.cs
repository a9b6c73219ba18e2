/*
 * Routing effect that each platform resolves by the given effect name.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public class BorderlessEntry : RoutingEffect
    {
        public BorderlessEntry() : base("JalralioCommunity.BorderlessEntry") { }
    }
}
