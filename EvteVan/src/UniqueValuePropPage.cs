/*
 * Presents the value-proposition summary with a cancel button, wrapping UniqueValuePropsLayout in
 * a SingleDotLayout and logging an analytics event on construction. On each appearance it stores a
 * local "completed" activity for the value-proposition section if none exists yet, then marks that
 * section for upload.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Jalralio.Common.enums;
using Jalralio.Common;
using Xamarin.Forms;

namespace EvteVan
{
    public class UniqueValuePropPage : BaseContentPage<UniqueValuePropViewModel>, ICustomNavigationIcon
    {
        public UniqueValuePropPage()
        {
            AddCancelButtonPopModalAsync();
            Title = AppResources.UniqueValuePropTitle;
            Content = new SingleDotLayout { Content = new UniqueValuePropsLayout() };
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.ProductsAndServices.UniqueValuePropositionClicked);
        }

        void cancelButtonClicked()
        {
            Navigation.PopModalAsync();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The existence check prevents a duplicate activity on repeat visits, while the upload
            // marking below runs every time.
            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(Jalralio.Common.enums.BpSection.ValueProposition))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(Jalralio.Common.enums.BpSection.ValueProposition)
                {
                    Event = "completed"
                });
            }

            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.ValueProposition, true);
        }
    }
}
