/*
 * Builds a card view model for either a lender or a resource, chosen by the type string. The
 * matching branch casts obj to that model and copies its display and contact fields. It then sets
 * the footer texts, the background colour and the activity type to log. Last, it fills the
 * carousel with an about card and a feedback card, and only the about card can start an activity.
 */
using System.Collections.Generic;
using Jalralio.Azure.Api;
using EvteVan.Localization;
using EvteVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using EvteVan.ViewModels;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class FundingAndResourcesCardViewModel: CardViewModel
    {
        public FundingAndResourcesCardViewModel(string type, object obj, Color colorBackground)
        {
            // Only "funding" and "resource" are handled; any other string leaves every property at
            // its default and CarouselItems unset. obj must be the matching model type, or the
            // cast throws InvalidCastException.
            if (type == "funding") //lender
            {
                Lender lender = (Lender)obj;
                // The explicit cast converts the icon URL into an ImageSource for the card image.
                IconSource = (ImageSource)lender.IconUrl;
                ShortDescription = lender.ShortDescription;
                LongDescription = lender.LongDescription;
                SiteUrlLabel = lender.SiteUrlLabel;
                SiteUrl = lender.SiteUrl;
                ContactEmail = lender.ContactEmail;
                ContactPhone = lender.ContactPhone;
                CovidUrl = lender.CovidUrl;
                IdLenderOrResource = lender.Id;

                // The funding branch tags the card as "lender", while the resource branch reuses
                // the incoming type string.
                TypeCard = "lender";
                IdTypeCard = lender.Id.ToString();

                TextFooterContact = AppResources.ContactLenderTextFooter;
                TextFooter = AppResources.AboutLenderTextFooter;
                ColorBackground = colorBackground;
                TitleLenderOrResource = AppResources.AboutLenderTitle;
                ActivityTypeLenderOrResource = Jalralio.Common.Models.Activity.ActivityType.FUNDING_READ;

                // Both cards open AboutLenderPage; they differ only by title, subtitle and
                // CanStartActivity.
                CardModel aboutLender = new CardModel(AppResources.AboutLenderTitle, AppResources.AboutLenderSubtitle, typeof(AboutLenderPage));
                CardModel feedback = new CardModel(AppResources.FeedbackLenderTitle, AppResources.FeedbackLenderSubtitle, typeof(AboutLenderPage));

                aboutLender.CanStartActivity = true;

                var modelCards = new List<CardModel>()
                {
                    aboutLender,
                    feedback
                };

                CarouselItems = modelCards;

            }
            else if (type == "resource") //resource
            {
                Resource resource = (Resource)obj;
                IconSource = (ImageSource)resource.IconUrl;
                ShortDescription = resource.ShortDescription;
                LongDescription = resource.LongDescription;
                SiteUrlLabel = resource.SiteUrlLabel;
                SiteUrl = resource.SiteUrl;
                ContactEmail = resource.ContactEmail;
                ContactPhone = resource.ContactPhone;
                CovidUrl = resource.CovidUrl;
                IdLenderOrResource = resource.Id;

                // Here TypeCard equals "resource", since only that string reaches this branch.
                TypeCard = type;
                IdTypeCard = resource.Id.ToString();
                TextFooterContact = AppResources.ContactResourceTextFooter;
                TextFooter = AppResources.AboutResourceTextFooter;
                ColorBackground = colorBackground;
                TitleLenderOrResource = AppResources.AboutResourceTitle;
                ActivityTypeLenderOrResource = Jalralio.Common.Models.Activity.ActivityType.RESOURCE_READ;

                // As in the funding branch, both cards target AboutLenderPage.
                CardModel aboutResource = new CardModel(AppResources.AboutResourceTitle, AppResources.AboutResourceSubtitle, typeof(AboutLenderPage));
                CardModel feedback = new CardModel(AppResources.FeedbackLenderTitle, AppResources.FeedbackLenderSubtitle, typeof(AboutLenderPage));

                aboutResource.CanStartActivity = true;

                var modelCards = new List<CardModel>()
                {
                    aboutResource,
                    feedback
                };

                CarouselItems = modelCards;

            }
        }
    }
}
