using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompetitorFocusOverview : ScrollView
	{
		// The focus cells that InitializeComponent builds, one per competitor and focus.
		FontAwesomeLabel firstCompetitorFocus1, secondCompetitorFocus1, thirdCompetitorFocus1;
		FontAwesomeLabel firstCompetitorFocus2, secondCompetitorFocus2, thirdCompetitorFocus2;
		FontAwesomeLabel firstCompetitorFocus3, secondCompetitorFocus3, thirdCompetitorFocus3;
		FontAwesomeLabel firstCompetitorFocus4, secondCompetitorFocus4, thirdCompetitorFocus4;
		FontAwesomeLabel firstCompetitorFocus5, secondCompetitorFocus5, thirdCompetitorFocus5;
		FontAwesomeLabel firstCompetitorFocus6, secondCompetitorFocus6, thirdCompetitorFocus6;
		FontAwesomeLabel firstCompetitorFocus7, secondCompetitorFocus7, thirdCompetitorFocus7;
		FontAwesomeLabel firstCompetitorFocus8, secondCompetitorFocus8, thirdCompetitorFocus8;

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
