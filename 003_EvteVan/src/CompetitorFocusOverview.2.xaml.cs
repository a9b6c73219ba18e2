using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompetitorFocusOverview : ScrollView
	{
		/// <summary>
		/// Builds the overview from its XAML; the focus rows and their icons are all declared
		/// there.
		/// </summary>
		public CompetitorFocusOverview()
		{
			InitializeComponent();
		}
	}
}
