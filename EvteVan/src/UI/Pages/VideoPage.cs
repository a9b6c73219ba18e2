/*
 * A StackLayout holding one screen-sized WebView. Its inline HTML embeds an iframe at 100% width
 * and height, so the video player fills the view.
 */
using Xamarin.Forms;

namespace EvteVan.UI.Pages
{
    public class VideoPage : StackLayout
    {
        public VideoPage()
        {
            var webview = new WebView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = App.ScreenHeight, WidthRequest = App.ScreenWidth };
            webview.Source = new HtmlWebViewSource() { Html = "<html><head></head><body><iframe src='https://player.vimeo.com/video/VIDEO_ID?h=VIDEO_HASH' width='100%' height='100%' frameborder='0'></iframe></body></html>" };
            Children.Add(webview);
        }
    }
}
