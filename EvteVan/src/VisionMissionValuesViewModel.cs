using System.Linq;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// The vision, mission and company values as the earlier steps stored them, each under its
    /// heading; the values are listed in company rank order.
    /// </summary>
    public class VisionMissionValuesViewModel : BaseViewModel
    {
        public FormattedString Vision => Headed(AppResources.VisionTitle, BusinessPlan?.Vision?.SelectedVision);

        public FormattedString Mission => Headed(AppResources.ActivityMissionTitle, BusinessPlan?.Mission?.CompanyMission);

        public FormattedString SharedValues => Headed(AppResources.SharedValuesTitle,
            string.Join("\n", BusinessPlan?.SharedValues.OrderBy(v => v.CompanyRank).Select(v => "• " + v.ValueLiteralUs) ?? Enumerable.Empty<string>()));

        /// <summary>
        /// A bold green heading on its own line, then the text (empty when null).
        /// </summary>
        public static FormattedString Headed(string heading, string text)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(new Span { Text = heading + "\n", FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreen });
            formatted.Spans.Add(new Span { Text = text ?? string.Empty });
            return formatted;
        }
    }
}
