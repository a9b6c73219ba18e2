using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan.ViewModels.Questions
{
    /// <summary>
    /// Behind the questions carousel: one card per question category, each holding all of its
    /// questions. The carousel filters them by SelectedSegment (0 = to do, the unanswered ones;
    /// 1 = all, the answered ones marked complete).
    /// </summary>
    public class QuestionCardViewModel : BaseViewModel
    {
        private readonly QuestionModuleTitle pageTitle;
        private List<QuestionCardModel> carouselItems = new List<QuestionCardModel>();
        private int currentIndex;
        private int selectedSegment;

        /// <summary>
        /// The title holds the segmented control and the loading state, so it is bound to this
        /// view model too.
        /// </summary>
        public QuestionCardViewModel(QuestionModuleTitle pageTitle)
        {
            this.pageTitle = pageTitle;
            pageTitle.ViewModel = this;
        }

        public List<QuestionCardModel> CarouselItems
        {
            get => carouselItems;
            set
            {
                RaiseAndUpdate(ref carouselItems, value);
                OnPropertyChanged(nameof(CardCount));
            }
        }

        public int CardCount => CarouselItems.Count;

        public int CurrentIndex
        {
            get => currentIndex;
            set => RaiseAndUpdate(ref currentIndex, value);
        }

        public int SelectedSegment
        {
            get => selectedSegment;
            set => RaiseAndUpdate(ref selectedSegment, value);
        }

        public Color ColorBackground => JalralioColors.JalralioGreen;

        /// <summary>
        /// Reloads the categories and their questions, with the answers the server holds. On a
        /// failed load the cards already shown stay.
        /// </summary>
        public async Task UpdateCategories()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            pageTitle.IsLoading = true;
            try
            {
                var categories = await JalralioQuestions.GetCategoriesAsync();
                if (categories != null)
                {
                    CarouselItems = categories.OrderBy(c => c.Order)
                                              .Select(c => new QuestionCardModel(c.Name, c.Description, c.DescriptionTitle, c.Questions.OrderBy(q => q.Order).ToList()))
                                              .ToList();
                    if (CurrentIndex >= CardCount)
                    {
                        CurrentIndex = 0;
                    }
                }
            }
            catch (UpdateException)
            {
                UpdateAlert.ShowAlert();
            }
            finally
            {
                IsBusy = false;
                pageTitle.IsLoading = false;
            }
        }
    }
}
