// Resource ids of the files under Resources/ (drawable, layout and the @+id names the layouts
// declare), numbered as aapt numbers them: 0x7f07 drawables, 0x7f0b ids, 0x7f0d layouts.
namespace EvteVan.Droid
{
    public static class Resource
    {
        public static class Drawable
        {
            public const int arrowLeftReport = 2131165185;
            public const int borderButton = 2131165186;
            public const int borderButtonWhiteWithGreenBackground = 2131165187;
            public const int borderButtonWithBackground = 2131165188;
            public const int borderFilledBlueButton = 2131165189;
            public const int borderFilledGrayButton = 2131165190;
            public const int borderFilledLightGreenButton = 2131165191;
            public const int borderFilledPurpleButton = 2131165192;
            public const int borderLightGreenButton = 2131165193;
            public const int borderRoundedLightGreenButton = 2131165194;
            public const int roundLightGreenButtonSmall = 2131165195;
        }

        public static class Id
        {
            public const int cardControl = 2131427329;
            public const int cardMessageLabel = 2131427330;
            public const int cardTitleLabel = 2131427331;
            public const int carouselItem = 2131427332;
            public const int checkBox = 2131427333;
            public const int checkMark = 2131427334;
            public const int frameLayout = 2131427335;
            public const int leftArrow = 2131427336;
            public const int page = 2131427337;
            public const int pager = 2131427338;
            public const int pagerFrame = 2131427339;
            public const int questionInfo = 2131427340;
            public const int questionsDone = 2131427341;
            public const int questionsList = 2131427342;
            public const int rightArrow = 2131427343;
            public const int startActivityButton = 2131427344;
            public const int text = 2131427345;
            public const int textCheckable = 2131427346;
            public const int textNextCheckList = 2131427347;
            public const int textNextCheckListButton = 2131427348;
            public const int textOne = 2131427349;
            public const int toolbar = 2131427350;
        }

        public static class Layout
        {
            public const int Carousel = 2131558401;
            public const int CarouselCardLayout = 2131558402;
            public const int CarouselItem = 2131558403;
            public const int QuestionCell = 2131558404;
            public const int Tabbar = 2131558405;
            public const int Toolbar = 2131558406;
        }
    }
}
