/*
 * Drives MainPage through whole launches with typed lines, then checks the printed screen and the
 * stored settings. Settings carry from one Run to the next within a test, and FreshInstall wipes
 * them mid-test where a second case needs a clean start.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Phone.Marketplace;
using Xunit;

namespace Sweetheart.Tests
{
    public class MainPageTests : PhoneTest
    {
        /// <summary>
        /// The background line printed for theme 1, the heart.
        /// </summary>
        const string Heart = "LayoutRoot: /Sweetheart;component/gfx/themes/heart/main.jpg";

        [Fact]
        public void FreshInstallOpensTheMainPageWithThePushPromptOnce()
        {
            // The first launch must show ten trial actions and the push prompt, and the tap must
            // not reach the number chooser; the second, input-free launch must not show the prompt
            // again.
            string first = Run("back", "tap btnCall");
            Assert.Contains("tbTrialMode: Trial - 10 Trial actions remaining", first);
            Assert.Contains(Heart, first);
            Assert.Contains("btnAllow: (Allow)", first);
            Assert.DoesNotContain("Choose a phone number", first);
            Assert.DoesNotContain("btnAllow", Run());
        }

        [Fact]
        public void PushPromptSetsTheChoiceAndHides()
        {
            Assert.DoesNotContain("btnPushDisallow", LastPage(Run("tap btnPushDisallow")));
            Assert.Equal(false, IsolatedStorageSettings.ApplicationSettings["AllowPush"]);
            FreshInstall();
            Assert.DoesNotContain("btnAllow", LastPage(Run("tap btnAllow")));
            Assert.True(App.AllowPush);
        }

        [Fact]
        public void CallWithNoNumberAsksForOneAndCallsIt()
        {
            // Answering the number prompt with 5551234 places the call, stores the number and
            // spends one of the ten trial actions.
            string screen = Run("tap btnCall", "5551234", "wait");
            Assert.Contains("Phone: calling Sweetheart at 5551234", screen);
            Assert.Contains("Trial - 9 Trial actions remaining", LastPage(screen));
            Assert.Equal("5551234", App.Number);
        }

        [Fact]
        public void TextGoesToTheSelectedNumber()
        {
            Assert.Contains("Messaging: new text to 5551234", Run("tap btnSelect", "5551234", "wait", "tap btnSMS"));
        }

        [Fact]
        public void TheEleventhActionPlacesNothingAndOffersTheMarketplace()
        {
            // One call plus nine texts spends all ten actions; the eleventh tap gets the expiry
            // box, whose ok answer opens the marketplace, and no eleventh call or text is placed.
            List<string> lines = new List<string> { "tap btnCall", "555", "wait" };
            lines.AddRange(Enumerable.Repeat("tap btnSMS", 9));
            lines.AddRange(new[] { "tap btnCall", "ok" });
            string screen = Run(lines.ToArray());
            Assert.Equal(10, Regex.Matches(screen, "Phone: calling|Messaging: new text").Count);
            Assert.Contains("Trial has expired, buy now?\nok or cancel?\nMarketplace: the app's detail page", screen);
            Assert.Contains("Trial - 0 Trial actions remaining", Run());
        }

        [Fact]
        public void StartupOptionActsOnTheNextFreshLaunch()
        {
            // Startup option 1 calls the stored number on the next launch with no input; option 2
            // asks first, and only an ok answer sends the text.
            Run("tap btnSelect", "555", "wait", "tap btnSettings", "pick lpStartup 1");
            Assert.Contains("Phone: calling Sweetheart at 555", Run());
            Run("tap btnSettings", "pick lpStartup 2");
            string cancelled = Run("cancel");
            Assert.Contains("Are you sure?", cancelled);
            Assert.DoesNotContain("Messaging", cancelled);
            Assert.Contains("Messaging: new text to 555", Run("ok"));
        }

        [Fact]
        public void ACancelledPickDropsThePendingAction()
        {
            // An empty answer cancels the number prompt; the text tapped before it must not be
            // sent once a later call supplies a number.
            string screen = Run("tap btnSMS", "", "wait", "tap btnCall", "555", "wait");
            Assert.Contains("Phone: calling Sweetheart at 555", screen);
            Assert.DoesNotContain("Messaging", screen);
            FreshInstall();
            Assert.DoesNotContain("Phone: calling", Run("tap btnCall", "", "wait", "tap btnSelect", "777", "wait"));
            Assert.Equal("777", App.Number);
        }

        [Fact]
        public void OwnThemeWithoutItsPhotoFallsBackToTheHeart()
        {
            // Theme 0 with no stored photo must show the heart and no imgMain, and store theme 1.
            LicenseInformation.Full = true;
            IsolatedStorageSettings.ApplicationSettings["Theme"] = 0;
            string screen = Run();
            Assert.Contains(Heart, screen);
            Assert.DoesNotContain("imgMain", screen);
            Assert.Equal(1, App.Theme);
        }

        [Fact]
        public void ByteArrayToStringWritesEveryByte()
        {
            // Each byte becomes two upper-case hex digits: 0x0A, 0xFF, 0x01 give 0A, FF, 01.
            Assert.Equal("0AFF01", Utils.ByteArrayToString(new byte[] { 0x0A, 0xFF, 0x01 }));
        }
    }
}
