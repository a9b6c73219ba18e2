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
            Assert.Contains("SignUp", Screen.Split('\n')[0]);
        }
    }
}
