/*
 * List cell for a Resource: construction sets the arrow glyph. Each time the binding context
 * becomes a Resource, the icon URL, name and short description are copied into the named XAML
 * elements, with font sizes scaled to screen width.
 */
namespace EvteVan {
    using Xamarin.Forms;
    using EvteVan.Helpers;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Forms;
    using Jalralio.Azure.Api;

    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ResourcesListViewCell : ViewCell {
		public ResourcesListViewCell () {
			InitializeComponent ();
			arrowIcon.Text = FontAwesomeIcons.AngleRight;
			arrowIcon.FontSize = App.ScreenWidth * 0.048;
        }
        protected override void OnBindingContextChanged () {
            base.OnBindingContextChanged ();
            var resource = BindingContext as Resource;
            // A null or non-Resource context changes nothing, so the elements keep the values
            // shown before.
            if (resource != null) {
                logo.Source = resource.IconUrl;
                name.Text = resource.Name;
                name.FontSize = App.ScreenWidth * 0.048;
                shortDescription.Text = resource.ShortDescription;
                shortDescription.FontSize = App.ScreenWidth * 0.034;
            };
        }
    }
}
