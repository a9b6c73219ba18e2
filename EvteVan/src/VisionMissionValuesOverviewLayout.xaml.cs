/*
 * A scrollable view whose children come from its paired XAML, loaded in the constructor.
 */
using Xamarin.Forms;
using EvteVan.Helpers;
using Jalralio.Common;

namespace EvteVan
{
	public partial class VisionMissionValuesOverviewLayout : ScrollView
	{
		public VisionMissionValuesOverviewLayout()
		{
			InitializeComponent();
		}
	}
}
