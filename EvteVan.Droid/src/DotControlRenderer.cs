/*
 * Renderer for the Forms DotControl that hosts a native DotsControl. When the element is set, it
 * copies the element's count, index and colours into the native view. After that it forwards each
 * property change, and out-of-range values are pulled back on the Forms element instead of being
 * applied.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EvteVan.Droid;

[assembly: ExportRenderer(typeof(EvteVan.DotControl), typeof(DotControlRenderer))]
namespace EvteVan.Droid
{
    public class DotControlRenderer : ViewRenderer
    {
        DotControl formsControl;
        DotsControl dotControl;

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if(e.NewElement != null) {
                formsControl = e.NewElement as DotControl;

                dotControl = new DotsControl(Forms.Context);                    
                SetNativeControl(dotControl);
            }

            if(Control != null) {
                // The total goes in before the index because the index setter rejects values above
                // the current total. The final UpdateDots picks up the colours, whose setters do
                // not redraw.
                dotControl.TotalDots = formsControl.TotalDots;
                dotControl.CurrentIndex = formsControl.CurrentIndex;
                dotControl.SelectedDotsColor = formsControl.SelectedDotsColor.ToAndroid();
                dotControl.UnselectedDotsColor = formsControl.UnselectedDotsColor.ToAndroid();
                dotControl.UpdateDots();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if(e.PropertyName == DotControl.CurrentIndexProperty.PropertyName) {
                // An index above the total is written back clamped; that write raises another
                // change, which then reaches the native view.
                if(this.formsControl.CurrentIndex > this.formsControl.TotalDots) {
                    this.formsControl.CurrentIndex = formsControl.TotalDots;
                    return;
                }

                dotControl.CurrentIndex = formsControl.CurrentIndex;
            }
            else if(e.PropertyName == DotControl.TotalDotsProperty.PropertyName) {
                // Totals below 1 are raised to 1 in the same way.
                if(formsControl.TotalDots < 1) {
                    formsControl.TotalDots = 1;
                    return;
                }
                dotControl.TotalDots = formsControl.TotalDots;
            }
            else if(e.PropertyName == DotControl.SelectedDotsColorProperty.PropertyName) {
                dotControl.SelectedDotsColor = formsControl.SelectedDotsColor.ToAndroid();
                dotControl.UpdateDots();
            }
            else if(e.PropertyName == DotControl.UnselectedDotsColorProperty.PropertyName) {
                dotControl.UnselectedDotsColor = formsControl.UnselectedDotsColor.ToAndroid();
                dotControl.UpdateDots();
            }
        }
    }
}
