/*
 * Code-behind for a compiled-XAML Grid whose ListView selection handler clears each selection as
 * soon as it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan 
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class StrengthsWeaknessesCompleteLayout : Grid {
		public StrengthsWeaknessesCompleteLayout () {
			InitializeComponent ();
		}

		/// <summary>
		/// Clearing SelectedItem raises this event again with a null item, and clearing it again
		/// changes nothing.
		/// </summary>
		void Handle_ItemSelected (object sender, SelectedItemChangedEventArgs e) {
			((ListView)sender).SelectedItem = null;
		}
    }
}
