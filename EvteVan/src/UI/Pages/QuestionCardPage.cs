/*
 * Sets a QuestionModuleTitle as the navigation title view and gives it to the view model. The
 * title's segmented control is bound two-way to SelectedSegment, so segment taps and view model
 * changes stay in step.
 */
using Jalralio.Common;
using EvteVan.Localization;
using EvteVan.Pages;
using EvteVan.ViewModels.Questions;
using Xamarin.Forms;

namespace EvteVan.UI.Pages
{
    public class QuestionCardPage : QuestionCardCarouselPage
    {
        private QuestionModuleTitle pageTitle;

        private QuestionCardViewModel viewModel;

        public QuestionCardPage() 
        {
            pageTitle = new QuestionModuleTitle(AppResources.Questions);

            NavigationPage.SetTitleView(this, pageTitle);

            viewModel = new QuestionCardViewModel(pageTitle);

            BindingContext = viewModel;

            pageTitle.SegControl.SetBinding(SegmentedControl.SelectedSegmentProperty, nameof(viewModel.SelectedSegment), BindingMode.TwoWay);
        }
    }
}
