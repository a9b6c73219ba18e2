using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompetitorFocusOverview : ScrollView
	{
		/// <summary>
		/// Builds the overview; InitializeComponent in CompetitorFocusOverview.xaml.cs declares the
		/// focus rows and their icons in code.
		/// </summary>
		public CompetitorFocusOverview()
		{
			InitializeComponent();
		}
	}
}
