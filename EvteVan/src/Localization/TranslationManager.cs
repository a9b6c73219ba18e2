/*
 * Maps string keys to localized text through the AppResources resource manager, and holds the key
 * names that callers pass to Translate.
 */
using EvteVan.Localization;

namespace EvteVan.Localization
{
    public class TranslationManager
    {
        public static string Translate(string key)
        {
            // GetString resolves the key against the current UI culture and returns null when no
            // resource matches it.
            return AppResources.ResourceManager.GetString(key);
        }

        // Keys
        public static string KeyTextOneOf = "TextOneOf";
        public static string KeyTextEdit = "TextEdit";
        public static string KeyTextStart = "TextStart";
        public static string KeyTextLocked = "TextLocked";
        public static string KeyTextOneOfQuestions = "TextOneOfQuestions";
        /// <summary>
        /// The string value, not the field name, is the resource name, so from here the keys drop
        /// the Text prefix.
        /// </summary>
        public static string KeyTextToDo = "ToDo";
        public static string KeyTextComplete = "Complete";
        public static string KeyTextActionOk = "ActionOk";
        public static string KeyTextCongratulations = "Congratulations";
        public static string KeyTextCompleteListQuestions = "CompleteListQuestions";
    }
}
