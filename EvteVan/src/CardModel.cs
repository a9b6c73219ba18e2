/*
 * Holds the data for one carousel card: title, message, completion flag, the page type to open and
 * whether the card may start an activity. Every constructor leaves CanStartActivity false until it
 * is set.
 */
using System;

namespace EvteVan
{
    public class CardModel
    {
        #region "Constructors"
        
        public CardModel()
        {
        }

        /// <summary>
        /// Leaves PageToDisplay null, so this card has no page to open.
        /// </summary>
        public CardModel(string title, string message, bool isComplete = false)
        {
            this.Title = title;
            this.Message = message;
            this.IsComplete = isComplete;
            this.PageToDisplay = null;
        }
        
        public CardModel(string title, string message, Type pageToDisplay, bool isComplete = false)
        {
            this.Title = title;
            this.Message = message;
            this.IsComplete = isComplete;
            this.PageToDisplay = pageToDisplay;
        }
        
        #endregion
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsComplete { get; set; }
        public Type PageToDisplay { get; set; }
        public bool CanStartActivity { get; set; }
    }

}
