using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Two-step mission editor: the mission is written under the vision (MissionEntryLayout), then
    /// shown as the statement, which can be edited with a long press.
    /// </summary>
    public class MissionPage : SwappableContentPage<MissionViewModel>, ICustomNavigationIcon
    {
        public MissionPage()
        {
            Title = AppResources.ActivityMissionTitle;

            var statementLayout = new SingleEditorLayout();
            statementLayout.EditableField.NumberOfLines = 5;
            statementLayout.EditableField.MaxLines = 5;
            statementLayout.EditableField.LongPressEditEnabled = true;
            statementLayout.EditableField.CanEdit = false;
            statementLayout.EditableField.SetBinding(Editor.TextProperty, nameof(MissionViewModel.Mission));

            SetViewsForSwappableContent(new List<View>
            {
                new MissionEntryLayout(),
                statementLayout
            });

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.MissionClicked);
        }

        /// <summary>
        /// A finished mission opens straight on the statement with redo enabled.
        /// </summary>
        public override async Task InitAsync()
        {
            await base.InitAsync();
            if (await ViewModel.IsComplete())
            {
                IsRedoEnabled = true;
                Device.BeginInvokeOnMainThread(() => DisplayLast());
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
        }
    }
}
