/*
 * Holds app-wide values: Google OAuth client ids and redirect URIs built from one key fetched
 * through DependencyService, card icon file names, button titles, resource ids, and sentinel
 * values for personal-value ranking and product measure types. Static fields initialize in textual
 * order, so the key field must stay above every field that concatenates it.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public static class Constants 
    {
        /// <summary>
        /// Fetched once, during type initialization, so an IAppKey implementation must be
        /// registered with DependencyService before any member of Constants is first read.
        /// </summary>
        static readonly string GoogleOAuthKey = DependencyService.Get<Interfaces.IAppKey>().GetGoogleOAuthKey();

		public static string AppName = "Jalralio";
		public static string SocialMediaGoogle = "google";

        /// <summary>
        /// Both platforms build the same client id from the same key, e.g. key K gives
        /// K.apps.googleusercontent.com.
        /// </summary>
        public static string iOSClientId           = GoogleOAuthKey + ".apps.googleusercontent.com";
        public static string AndroidClientId       = GoogleOAuthKey + ".apps.googleusercontent.com";
        public static string Scope = "https://www.googleapis.com/auth/userinfo.email";
        public static string AuthorizeUrl          = "https://accounts.google.com/o/oauth2/auth";
        public static string AccessTokenUrl        = "https://www.googleapis.com/oauth2/v4/token";
        public static string UserInfoUrl           = "https://www.googleapis.com/oauth2/v2/userinfo";

        /// <summary>
        /// The redirect uses the reversed client id as a custom URI scheme, giving
        /// com.googleusercontent.apps.K:/oauth2redirect for key K.
        /// </summary>
        public static string iOSRedirectUrl     = "com.googleusercontent.apps." + GoogleOAuthKey + ":/oauth2redirect";
        public static string AndroidRedirectUrl = "com.googleusercontent.apps." + GoogleOAuthKey + ":/oauth2redirect";

        public static readonly string BusinessFinanceIcon	= "BF_cardicon.png";
		public static readonly string MarketAnalysisIcon		= "MA_cardicon.png";
		public static readonly string MarketStrategyIcon		= "MS_cardicon.png";
		public static readonly string OperationsIcon			= "OPS_cardicon.png";
		public static readonly string PersonalFinanceIcon	= "PF_cardicon.png";
		public static readonly string ProductsIcon			= "PRD_cardicon.png";
		public static readonly string VisionMissionValuesIcon = "VMV_cardicon.png";

		public static readonly string CancelButtonTitle = "CANCEL";
		public static readonly string YesButtonTitle = "YES";
		public static readonly string WizButtonTitle = "Wiz";
        public static readonly string RedoButtonTitle = "REDO";

		public static readonly int ResourceIdButtonEditCard = 1;
		public static readonly int ResourceIdRoundButton = 2;
		public static readonly int ResourceIdButtonNext = 3;
		public static readonly int ResourceIdButtonSave = 4;
		public static readonly int ResourceIdButtonNextPersonalValues = 5;
		public static readonly int ResourceIdRoundButtonSmall = 6;

		public static class PersonalValues
		{
            /// <summary>
            /// -100 lies well below MinRank 1, so it can't be mistaken for a real rank.
            /// </summary>
            public static readonly int NotRanked = -100;
			public static readonly int ShValueNotRanked = -100;
			public static readonly int MinRank = 1;
            public static readonly int NumberOfItems = 8;
		}

		public static class ProductsAndServices
		{
			public static readonly int MeasureTypeDefault = 0;
			public static readonly int MeasureTypeItem = 1;
			public static readonly int MeasureTypeHour = 2;
			public static readonly int MeasureTypeUserDefined = 255;
			/// <summary>
			/// Both add-new values are negative, outside the 0 to 255 range that the real measure
			/// types here use.
			/// </summary>
			public static readonly int MeasureTypeAddNew = -1;

			public static readonly int MeasureTypeAddNewHidden = -2;
		}

    }
}
