/*
 * Drives SettingsPage from the main page's btnSettings and checks the theme, photo, name, number
 * and contact rules through the screen and the stored settings; trial is the default, and tests
 * set LicenseInformation.Full for the full version.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Marketplace;
using Xunit;

namespace Sweetheart.Tests
{
    public class SettingsPageTests : PhoneTest
    {
        [Fact]
        public void InTrialAnotherThemeAsksToBuyAndGoesBackToTheHeart()
        {
            // In trial, picking theme 2 and answering ok opens the marketplace, and the picker and
            // stored theme go back to 1 with btnBuy2 shown.
            string screen = Run("tap btnSettings", "pick lpThemes 2", "ok");
            Assert.Contains("Trial mode: You can only use one of the 5 themes.\nok or cancel?\nMarketplace: the app's detail page", screen);
            Assert.Contains("lpThemes: 1 of", LastPage(screen));
            Assert.Contains("btnBuy2: (Buy)", LastPage(screen));
            Assert.Equal(1, App.Theme);
        }

        [Fact]
        public void TheFullVersionKeepsTheThemeAndHidesBuy()
        {
            LicenseInformation.Full = true;
            string screen = Run("tap btnSettings", "pick lpThemes 3", "back");
            Assert.DoesNotContain("btnBuy2", screen);
            Assert.Contains("LayoutRoot: /Sweetheart;component/gfx/themes/flower/main.jpg", LastPage(screen));
            Assert.Equal(3, App.Theme);
        }

        [Fact]
        public void AnOwnPhotoIsKeptAndShownAndACancelledOneGoesToTheHeart()
        {
            LicenseInformation.Full = true;
            string photo = Photo();
            // The typed path answers the photo prompt; the kept userpic.jpg must match that file
            // byte for byte.
            string screen = Run("tap btnSettings", "pick lpThemes 0", photo, "wait", "back");
            Assert.Contains("imgMain: 62x62 image of", LastPage(screen));
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream kept = store.OpenFile("userpic.jpg", FileMode.Open))
            {
                Assert.Equal(File.ReadAllBytes(photo), new BinaryReader(kept).ReadBytes((int)kept.Length));
            }
            Assert.Equal(0, App.Theme);

            // An empty line cancels the photo prompt, which leaves the heart, theme 1.
            Run("tap btnSettings", "pick lpThemes 2", "pick lpThemes 0", "", "wait");
            Assert.Equal(1, App.Theme);
        }

        [Fact]
        public void ANewNameIsKeptAndAnEmptyOnePutsTheOldBack()
        {
            // The second line types a blank name, which shows the information box and keeps Anna.
            string screen = Run("tap btnSettings", "type tbName Anna", "type tbName  ");
            Assert.Contains("[Information] Voice call or sms recipient", screen);
            Assert.Contains("tbName: [Anna]", LastPage(screen));
            Assert.Equal("Anna", App.Name);
        }

        [Fact]
        public void SelectNumberStoresItAndContactCarriesLanguageAndVersion()
        {
            // btnContact must open the contact page with the language and app version in its
            // query.
            string screen = Run("tap btnSettings", "tap btnSelect", "777", "wait", "tap btnContact");
            Assert.Equal("777", App.Number);
            Assert.Contains("Browser: http://www.syvarel.example/mobile_contact/?lang=English&app=Sweetheart&version=1.0", screen);
        }
    }
}
