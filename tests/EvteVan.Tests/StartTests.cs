/*
 * Checks the first screens of a fresh install: the start page's two buttons lead to sign-in and
 * sign-up. Once signed in, a card in the business-plan carousel opens its first step.
 */
using Xunit;

namespace EvteVan.Tests
{
    // The app's start through MainActivity on the Android stand-in.
    public class StartTests : PhoneTest
    {
        public StartTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void StartsOnInitPageWhoseButtonsOpenSignInAndSignUp()
        {
            Install();
            Assert.StartsWith("== (InitPage) ==", Screen);

            Tap("Log in");
            Assert.StartsWith("== (SignInPage) ==", Screen);

            Do("back");
            Tap("Get started");
            // Only the first line, the page header, is checked for the sign-up page's name.
            Assert.Contains("SignUp", Screen.Split('\n')[0]);
        }

        [Fact]
        public void TappingACardsButtonOpensItsPageThroughTheCardPagerAdapter()
        {
            SignIn(NewAccount());
            Menu("Business Plan");
            Tap("Vision, Mission and Values");
            // The card's pager opens on page 1, right under the toolbar's menu line.
            Assert.Contains("1. toolbar: menu\npage 1 (current)", Screen);

            Tap("START");
            Assert.StartsWith("== Your Business ==", Screen);
        }
    }
}
