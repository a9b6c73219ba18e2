/*
 * Data holder for one category card: its name, a description with its title, and the questions
 * listed under it.
 */
using Jalralio.Azure.Api;

namespace EvteVan
{
    /// <summary>
    /// This model holds information that will be displayed at each card detail page
    /// </summary>
    public class QuestionCardModel
    {
        /// <summary>
        /// Every property stays null until it is set.
        /// </summary>
        public QuestionCardModel()
        {
        }

        /// <summary>
        /// The list is stored by reference, so later changes to the caller's list show through
        /// Questions.
        /// </summary>
        public QuestionCardModel(string categoryName, string categoryDescription, string categoryDescriptionTitle, System.Collections.Generic.List<Question> questions)
        {
            CategoryName = categoryName;
            CategoryDescription = categoryDescription;
            CategoryDescriptionTitle = categoryDescriptionTitle;
            Questions = questions;
        }

        public string CategoryName { get; set; }

        public string CategoryDescription { get; set; }

        public string CategoryDescriptionTitle { get; set; }

        public System.Collections.Generic.List<Question> Questions { get; set; }
    }
}
