/*
 * Replaces the Forms NavigationPage renderer. Pushing a page that implements ICustomNavigationIcon
 * swaps the toolbar's back arrow for a custom drawable; other pushes are unchanged.
 */
using Android.App;
using Android.Support.V7.Content.Res;
using Android.Support.V7.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(EvteVan.Droid.NavigationPageRendererDroid))]
namespace EvteVan.Droid
{
    public class NavigationPageRendererDroid : NavigationPageRenderer
    {
        public NavigationPageRendererDroid(Android.Content.Context context) : base(context)
        {
        }

        protected override System.Threading.Tasks.Task<bool> OnPushAsync(Page view, bool animated)
        {
            // The base push starts first and its task is returned untouched, so the icon is set
            // while it may still run.
            var task = base.OnPushAsync(view, animated);

            if (view as ICustomNavigationIcon == null)
                return task;

            var activity = ((Activity)Forms.Context);

            var toolBar = activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            // Only an existing icon is replaced.
            if (toolBar?.NavigationIcon != null)
                toolBar.NavigationIcon = AppCompatResources.GetDrawable(activity, Resource.Drawable.arrowLeftReport);

            return task;
        }
    }
}
