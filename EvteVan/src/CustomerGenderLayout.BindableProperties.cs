/*
 * Declares three two-way bindable integer properties for the male, female and other values on the
 * layout, each starting at 0 and sending changes to its own property-changed handler.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public partial class CustomerGenderLayout : Grid
    {
        /// <summary>
        /// The handler passed last runs after the value changes, so a binding that writes a new
        /// count through this property reaches the layout's update code.
        /// </summary>
        public static readonly BindableProperty MaleValueProperty =
            BindableProperty.Create(nameof(MaleValue), typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleMaleUpdate);
        public static readonly BindableProperty FemaleValueProperty =
            BindableProperty.Create(nameof(FemaleValue), typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleFemaleUpdate);
        public static readonly BindableProperty OtherValueProperty =
            BindableProperty.Create(nameof(OtherValue), typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleOtherUpdate);
    }
}
