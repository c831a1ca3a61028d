/*
 * Holds the app's user settings as static properties backed by the phone's isolated application
 * settings, and builds the root frame at startup. Each property setter updates both a private
 * static field and the settings dictionary under a fixed key, so reads come from memory and every
 * assignment is persisted. Load fills the fields from the dictionary once, from the App
 * constructor, and uses a default for any key that is missing or holds another type. It then asks
 * the marketplace licence whether the app is a trial and, if so, forces the theme back to 1. The
 * frame is created before navigation but only becomes the root visual after its first navigation.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Marketplace;

namespace Sweetheart
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame all pages navigate in; created in InitializePhoneApplication and made the
        /// RootVisual once it has navigated.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// Set true only by Application_Launching; nothing in this file resets it.
        /// </summary>
        public static bool FreshStart = false;
        /// <summary>
        /// Name of the push notification channel, passed to Push when the settings page binds or
        /// unbinds it.
        /// </summary>
        public const string ChannelName = "syvarelSweetheart";
        public const string Version = "1.0";

        /// <summary>
        /// Persisted settings store; the setters below write into it immediately and Load reads it
        /// back.
        /// </summary>
        private static IsolatedStorageSettings userSettings = IsolatedStorageSettings.ApplicationSettings;

        /// <summary>
        /// In-memory copies of the stored settings; their initial values match the fallbacks in
        /// Load.
        /// </summary>
        private static bool _FirstRun = true;
        private static bool _AllowPush = false;
        private static string _PushUri = "";
        private static string _ID = "";
        private static int _Theme = 1;
        private static int _Startup = 0;
        private static string _Name = "";
        private static string _Number = "";
        private static int _TrialActions = 0;
        public const int TrialMaxActions = 10;

        /// <summary>
        /// Every settings property has the same shape: assigning the property persists the value,
        /// while assigning the field directly, as Load does, changes only memory.
        /// </summary>
        public static string Number
        {
            get
            {
                return _Number;
            }

            set
            {
                _Number = value;
                userSettings["Number"] = value;
            }
        }

        public static bool AllowPush
        {
            get
            {
                return _AllowPush;
            }

            set
            {
                _AllowPush = value;
                userSettings["AllowPush"] = value;
            }
        }

        public static string PushUri
        {
            get
            {
                return _PushUri;
            }

            set
            {
                _PushUri = value;
                userSettings["PushUri"] = value;
            }
        }

        public static string ID
        {
            get
            {
                return _ID;
            }

            set
            {
                _ID = value;
                userSettings["ID"] = value;
            }
        }

        public static int Theme
        {
            get
            {
                return _Theme;
            }

            set
            {
                _Theme = value;
                userSettings["Theme"] = value;
            }
        }

        /// <summary>
        /// Stored under the key "Startup", not the property name; Load reads the same key.
        /// </summary>
        public static int StartupOption
        {
            get
            {
                return _Startup;
            }

            set
            {
                _Startup = value;
                userSettings["Startup"] = value;
            }
        }

        public static string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
                userSettings["Name"] = value;
            }
        }

        public static bool FirstRun
        {
            get
            {
                return _FirstRun;
            }

            set
            {
                _FirstRun = value;
                userSettings["FirstRun"] = value;
            }
        }

        public static int TrialActions
        {
            get
            {
                return _TrialActions;
            }

            set
            {
                _TrialActions = value;
                userSettings["TrialActions"] = value;
            }
        }

        /// <summary>
        /// Not persisted: starts true and is replaced by the licence check at the end of Load.
        /// </summary>
        public static bool IsTrial = true;
        
        /// <summary>
        /// Each key is read in its own try, so a missing key (the indexer throws) or a value of
        /// another type (the cast throws) resets only that field to its default and the remaining
        /// keys still load.
        /// </summary>
        public static void Load()
        {
            try
            {
                _Number = (string)userSettings["Number"];
                // A key stored with a null value casts to null without throwing; only Number maps
                // that case to an empty string.
                if (_Number == null) { _Number = ""; }
            }
            catch
            {
                _Number = "";
            }
            try
            {
                _AllowPush = (bool)userSettings["AllowPush"];
            }
            catch
            {
                _AllowPush = false;
            }
            try
            {
                _PushUri = (string)userSettings["PushUri"];
            }
            catch
            {
                _PushUri = "";
            }
            try
            {
                _ID = (string)userSettings["ID"];
            }
            catch
            {
                _ID = "";
            }
            try
            {
                _Theme = (int)userSettings["Theme"];
            }
            catch
            {
                _Theme = 1;
            }
            try
            {
                _Startup = (int)userSettings["Startup"];
            }
            catch
            {
                _Startup = 0;
            }
            try
            {
                _Name = (string)userSettings["Name"];
            }
            catch
            {
                // A missing name defaults to the localized app name.
                _Name = lang.AppResources.appname;
            }
            try
            {
                _FirstRun = (bool)userSettings["FirstRun"];
            }
            catch
            {
                _FirstRun = true;
            }

            try
            {
                _TrialActions = (int)userSettings["TrialActions"];
            }
            catch
            {
                _TrialActions = 0;
            }

            // Runs after all stored values are read, so the trial reset below overrides any stored
            // theme.
            CheckIfTrial();
            if (IsTrial)
            {
                // Goes through the property setter, so theme 1 is also written back to storage for
                // trial users.
                Theme = 1;
            }
        }

        private static void CheckIfTrial()
        {
            // Marketplace licence check that reports whether the installed app runs under a trial
            // licence.
            LicenseInformation license = new LicenseInformation();
            IsTrial = license.IsTrial();
        }

        /// <summary>
        /// The frame must exist before the tilt effect is enabled on it, so
        /// InitializePhoneApplication has to run first.
        /// </summary>
        public App()
        {
            UnhandledException += Application_UnhandledException;

            InitializeComponent();
            InitializePhoneApplication();
            TiltEffect.SetIsTiltEnabled(RootFrame, true);
            Load();
            // An empty stored name falls back to the app name; only the field is set, so the
            // stored value stays empty.
            if (_Name.Length<1)
            {
                _Name = lang.AppResources.appname;
            }
        }
        
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            FreshStart = true;
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            
        }
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            
        }
        private void Application_Closing(object sender, ClosingEventArgs e)
        {

        }

        /// <summary>
        /// Breaks into an attached debugger; otherwise the failure is left to the default handling.
        /// </summary>
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Guards against building the frame twice.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }
        /// <summary>
        /// Runs once: makes the frame the root visual on its first navigation, then unsubscribes
        /// itself.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
            {
                RootVisual = RootFrame;
            }
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
