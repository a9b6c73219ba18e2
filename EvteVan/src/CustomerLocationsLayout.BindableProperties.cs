/*
 * Declares four integer bindable properties for the locations layout: WalkingDistanceValue,
 * ShortRideValue, LongRideValue and OnlineValue. Each defaults to 0, binds two-way and names its
 * own change handler.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public partial class CustomerLocationsLayout : Grid
    {
        /// <summary>
        /// Arguments in order: property name, return type, declaring type, default value, binding
        /// mode, no validation callback, and the handler run when the value changes.
        /// </summary>
        public static readonly BindableProperty WalkingDistanceValueProperty =
            BindableProperty.Create("WalkingDistanceValue", typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleWalkingDistanceUpdate);
        public static readonly BindableProperty ShortRideValueProperty =
            BindableProperty.Create("ShortRideValue", typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleShortRideUpdate);
        public static readonly BindableProperty LongRideValueProperty =
            BindableProperty.Create("LongRideValue", typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleLongRideUpdate);
        public static readonly BindableProperty OnlineValueProperty =
            BindableProperty.Create("OnlineValue", typeof(int), typeof(int), 0, BindingMode.TwoWay, null, HandleOnlineUpdate);
    }
}
