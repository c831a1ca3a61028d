using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Marketplace;
using WindowsPhone;
using Xunit;

// The tests share the app's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sweetheart.Tests
{
    /// <summary>Each test starts on a fresh install, in trial.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected PhoneTest()
        {
            FreshInstall();
        }

        public void Dispose()
        {
            LicenseInformation.Full = false;
        }

        protected static void FreshInstall()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.Remove();
            }
            IsolatedStorageSettings.ApplicationSettings.Reload();
        }

        /// <summary>Starts the app from /MainPage.xaml on the device, types the lines and returns the screen.</summary>
        protected static string Run(params string[] lines)
        {
            StringWriter screen = new StringWriter();
            Device.Run(() => new App(), "/MainPage.xaml", new StringReader(string.Join("\n", lines)), screen);
            return screen.ToString();
        }

        /// <summary>The page that the screen printed last.</summary>
        protected static string LastPage(string screen)
        {
            return screen.Substring(screen.LastIndexOf("--- "));
        }

        /// <summary>A photo file: the app's own 62x62 icon.</summary>
        protected static string Photo()
        {
            string path = Path.Combine(Path.GetTempPath(), "sweetheart-photo.png");
            using (FileStream file = File.Create(path))
            {
                typeof(App).Assembly.GetManifestResourceStream("gfx/themes/own/icon.png").CopyTo(file);
            }
            return path;
        }
    }
}
