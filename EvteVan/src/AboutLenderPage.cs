/*
 * Runs a two-view swappable page for one lender or resource card: a description view followed by a
 * contact view, both filled from CardViewModel card values. InitAsync jumps straight to the last
 * view with redo enabled when the view model already reports completion. NextButtonPrepare
 * restyles the navigation buttons on the view before the last one. Pressing next at MaxIndex fires
 * SaveCompletedActivity, which stamps the matching activity for the signed-in profile and links
 * the student to the lender or resource.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Connectivity;
using System.Diagnostics;
using Jalralio.Azure;
using Jalralio.Azure.Api;
using EvteVan;
using EvteVan.Helpers;
using EvteVan.UI.Layouts.Resources;
using EvteVan.ViewModels;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using EvteVan.Localization;

namespace EvteVan
{
    public class AboutLenderPage : SwappableContentPage<AboutFundingViewModel>, ICustomNavigationIcon
    {
        private ContactFundingAndResourcesLayout contactFundingAndResourcesLayout;
        /// <summary>
        /// Field initializers run before the constructor body, so this view reads the card values
        /// before Title and the button settings are applied.
        /// </summary>
        private AboutFundingAndResourcesLayout aboutFundingAndResourcesLayout = new AboutFundingAndResourcesLayout(CardViewModel.ShortDescriptionInCard(), CardViewModel.LongDescriptionInCard(), CardViewModel.ColorBackgroundInCard(), CardViewModel.TextFooterInCard());

        public AboutLenderPage()
        {
            // The page's own ViewModel is handed to the contact layout as its last argument.
            contactFundingAndResourcesLayout = new ContactFundingAndResourcesLayout(CardViewModel.IconSourceInCard(), CardViewModel.SiteUrlLabelInCard(), CardViewModel.SiteUrlInCard(), CardViewModel.ContactEmailInCard(), CardViewModel.ContactPhoneInCard(), CardViewModel.TextFooterContactInCard(), CardViewModel.CovidUrlUrlInCard(), ViewModel);
            
            Title = CardViewModel.TitleLenderOrResourceInCard();
            

            ViewModel.IsEnabledBoxLine = false;
            ViewModel.IsVisibleBoxLine = false;
            ViewModel.IsEnabledTitleLabel = false;
            ViewModel.IsVisibleTitleLabel = false;

            // The next button starts in the card's background color; NextButtonPrepare may later
            // swap it for an outlined, transparent style.
            ViewModel.ColorNextButton = CardViewModel.ColorBackgroundInCard();
            // The last view shows the upper-cased continue text, while every other view shows the
            // plain next text.
            TextNextButtonForLastView = AppResources.TemporarilyActionContinue.ToUpper();
            NextButtonText = AppResources.TemporarilyActionNext;
            ViewModel.ReturnToRoot = true;

            var viewsList = new List<View>();
            viewsList.Add(aboutFundingAndResourcesLayout);
            viewsList.Add(contactFundingAndResourcesLayout);

            // The list order fixes the view indices: description first, contact second.
            SetViewsForSwappableContent(viewsList);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();

            // The jump to the last view happens only for an already completed activity.
            if (await ViewModel.IsComplete())
            {
                IsRedoEnabled = true;
                // DisplayLast is posted to the main thread because the code after the awaits may
                // not be running on it.
                Device.BeginInvokeOnMainThread(() => { DisplayLast(); });
            }
        }

        public override void NextButtonPrepare()
        {
            // The outline style applies only when the card has a contact email and the page sits
            // one view before MaxIndex. The next button becomes a card-colored border and text on
            // a transparent fill. The back button's border and text become transparent.
            if (!string.IsNullOrEmpty(CardViewModel.contactEmail))
            {
                if (ViewModel.CurrentIndex == ViewModel.MaxIndex - 1)
                {
                    ViewModel.BorderWidthNextButton = 1;
                    ViewModel.BorderColorNextButton = CardViewModel.colorBackground;
                    ViewModel.TextColorNextButton = CardViewModel.colorBackground;
                    ViewModel.BorderColorBackButton = Color.Transparent;
                    ViewModel.TextColorBackButton = Color.Transparent;
                    ViewModel.ColorNextButton = Color.Transparent;
                }
            }
            
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
        }

        public override Task<bool> NextAsync(bool shouldFade = true)
        {
            // Saving happens only when next is pressed at MaxIndex. SaveCompletedActivity is async
            // void, so navigation continues without waiting for it.
            if (ViewModel.CurrentIndex == ViewModel.MaxIndex)
            {
                SaveCompletedActivity(SecureStorageService.Instance.Profile.Id, CardViewModel.ActivityTypeLenderOrResourceInCard());
            }

            return base.NextAsync(shouldFade);
        }

        /// <summary>
        /// Loads the student's activities and takes the first one whose Type equals the given type.
        /// Its Completed value is set to today's UTC date as yyyy-MM-dd and sent with
        /// UpdateActivity, and then the lender or resource link is created. If no activities come
        /// back or none matches, nothing is updated or linked.
        /// </summary>
        private async void SaveCompletedActivity(int studentId, Jalralio.Common.Models.Activity.ActivityType type)
        {
            Jalralio.Common.Models.Activity activity = null;

            var activities = await JalralioBusinessPlan.GetActivities(studentId);
            if (activities != null)
            {
                var lender = new Lender();
                lender.ActivitiesOverview = activities;
                // Find returns the first match or null, and a null result skips the rest of the
                // method.
                activity = lender.ActivitiesOverview.Find(a => a.Type.Equals(type));
            }

            if (activity != null)
            {
                activity.Completed = DateTime.UtcNow.ToString("yyyy-MM-dd");
                await JalralioBusinessPlan.UpdateActivity(activity);

                // A lender's card reads FUNDING_READ; any other type links the user to a resource.
                if (type == Jalralio.Common.Models.Activity.ActivityType.FUNDING_READ)
                {
                    await JalralioLenders.CreateStudentLender(studentId, CardViewModel.IdLenderOrResourceInCard());
                }
                else
                {
                    await JalralioResources.CreateStudentResource(studentId, CardViewModel.IdLenderOrResourceInCard());
                }
            }
        }

    }
}
