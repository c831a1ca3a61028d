// Stand-in for the phone SDK's services (Microsoft.Phone.*) and the app's settings store: the
// application service, launchers and choosers (printed on and read from the device's console
// screen), the device id, the push channel, the store's licence and IsolatedStorageSettings. Only
// what the app calls; see README.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using WindowsPhone;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public PhoneApplicationService()
        {
            Current = this;
        }

        internal void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; internal set; }
    }

    public class PhoneNumberResult : TaskEventArgs
    {
        public string PhoneNumber { get; internal set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; internal set; }
    }

    /// <summary>A chooser's Completed comes back through the dispatcher, as on the phone.</summary>
    public abstract class ChooserBase<TTaskEventArgs> where TTaskEventArgs : TaskEventArgs
    {
        public event EventHandler<TTaskEventArgs> Completed;

        public abstract void Show();

        internal void Complete(TTaskEventArgs e)
        {
            Device.Post(() => Completed?.Invoke(this, e));
        }
    }

    public class PhoneNumberChooserTask : ChooserBase<PhoneNumberResult>
    {
        public override void Show()
        {
            string number = Device.Prompt("Choose a phone number (empty cancels):");
            bool chosen = !string.IsNullOrEmpty(number);
            Complete(new PhoneNumberResult { TaskResult = chosen ? TaskResult.OK : TaskResult.Cancel, PhoneNumber = chosen ? number : null });
        }
    }

    public class PhotoChooserTask : ChooserBase<PhotoResult>
    {
        public bool ShowCamera { get; set; }
        public int PixelHeight { get; set; }
        public int PixelWidth { get; set; }

        public override void Show()
        {
            // ShowCamera, PixelWidth and PixelHeight are ignored here, so the file's bytes come
            // back as they are, while the phone offers the camera and has the user crop the photo
            // to the set size.
            string path = Device.Prompt("Choose a photo: a file's path (empty cancels):");
            bool chosen = !string.IsNullOrEmpty(path) && File.Exists(path);
            Complete(new PhotoResult { TaskResult = chosen ? TaskResult.OK : TaskResult.Cancel, ChosenPhoto = chosen ? new MemoryStream(File.ReadAllBytes(path)) : null });
        }
    }

    public class PhoneCallTask
    {
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }

        public void Show()
        {
            Device.Screen.WriteLine("Phone: calling " + DisplayName + " at " + PhoneNumber);
        }
    }

    public class SmsComposeTask
    {
        public string To { get; set; }

        public void Show()
        {
            Device.Screen.WriteLine("Messaging: new text to " + To);
        }
    }

    public class WebBrowserTask
    {
        public string URL { get; set; }

        public void Show()
        {
            Device.Screen.WriteLine("Browser: " + URL);
        }
    }

    public class MarketplaceDetailTask
    {
        public void Show()
        {
            Device.Screen.WriteLine("Marketplace: the app's detail page");
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Device.Screen.WriteLine("Marketplace: the app's review page");
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store answers trial. Only a test's own call may set Full.</summary>
    public class LicenseInformation
    {
        internal static bool Full;

        public bool IsTrial()
        {
            return !Full;
        }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>DeviceUniqueId: 20 bytes, the SHA-1 of the machine's name.</summary>
        public static object GetValue(string propertyName)
        {
            // The property name is ignored, so every name gives these same 20 bytes, while the
            // phone answers each property with its own value.
            return SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
        }
    }
}

namespace Microsoft.Phone.Notification
{
    /// <summary>
    /// A push channel; open channels are kept by name for Find. Open posts ChannelUriUpdated with a
    /// new unique URI; a closed channel raises nothing.
    /// </summary>
    public class HttpNotificationChannel : IDisposable
    {
        /// <summary>
        /// Open channels live only in this process, so Find gives null after a restart, while the
        /// phone keeps an app's channel across its runs.
        /// </summary>
        static readonly Dictionary<string, HttpNotificationChannel> open = new Dictionary<string, HttpNotificationChannel>();

        readonly string channelName;

        public HttpNotificationChannel(string channelName)
        {
            this.channelName = channelName;
        }

        public Uri ChannelUri { get; private set; }
        public bool IsShellTileBound { get; private set; }
        public bool IsShellToastBound { get; private set; }

        public event EventHandler<NotificationChannelUriEventArgs> ChannelUriUpdated;
        public event EventHandler<NotificationChannelErrorEventArgs> ErrorOccurred;
        public event EventHandler<HttpNotificationEventArgs> HttpNotificationReceived;
        public event EventHandler<NotificationEventArgs> ShellToastNotificationReceived;

        public static HttpNotificationChannel Find(string channelName)
        {
            return open.GetValueOrDefault(channelName);
        }

        public void Open()
        {
            open[channelName] = this;
            Device.Post(() =>
            {
                if (Find(channelName) == this)
                {
                    ChannelUri = new Uri("http://push.phone.example/channel/" + Guid.NewGuid().ToString("N"));
                    ChannelUriUpdated?.Invoke(this, new NotificationChannelUriEventArgs { ChannelUri = ChannelUri });
                }
            });
        }

        public void Close()
        {
            if (Find(channelName) == this)
            {
                open.Remove(channelName);
            }
        }

        public void Dispose()
        {
        }

        public void BindToShellTile()
        {
            IsShellTileBound = true;
        }

        public void BindToShellTile(Collection<Uri> baseUri)
        {
            IsShellTileBound = true;
        }

        public void BindToShellToast()
        {
            IsShellToastBound = true;
        }

        public void UnbindToShellTile()
        {
            IsShellTileBound = false;
        }

        public void UnbindToShellToast()
        {
            IsShellToastBound = false;
        }
    }

    public class NotificationChannelUriEventArgs : EventArgs
    {
        public Uri ChannelUri { get; internal set; }
    }

    public class NotificationChannelErrorEventArgs : EventArgs
    {
    }

    public class NotificationEventArgs : EventArgs
    {
    }

    public class HttpNotificationEventArgs : EventArgs
    {
        public HttpNotification Notification { get; internal set; }
    }

    public class HttpNotification
    {
        public Stream Body { get; internal set; }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The app's settings, kept in a file of its isolated store: written on each set, read afresh
    /// at each launch. A missing key throws KeyNotFoundException.
    /// </summary>
    public class IsolatedStorageSettings
    {
        const string FileName = "__ApplicationSettings";

        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        IsolatedStorageSettings()
        {
            Reload();
        }

        public object this[string key]
        {
            get { return values[key]; }
            set
            {
                // Each set rewrites the whole file here, while the phone stores the settings only
                // on Save or when the app closes.
                values[key] = value;
                using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                using StreamWriter file = new StreamWriter(store.CreateFile(FileName));
                // each value as its type's name and its invariant text
                file.Write(JsonSerializer.Serialize(values.ToDictionary(v => v.Key, v => new[] { (v.Value ?? "").GetType().FullName, Convert.ToString(v.Value, CultureInfo.InvariantCulture) })));
            }
        }

        internal void Reload()
        {
            values.Clear();
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(FileName))
            {
                return;
            }
            using StreamReader file = new StreamReader(store.OpenFile(FileName, FileMode.Open, FileAccess.Read));
            foreach (KeyValuePair<string, string[]> v in JsonSerializer.Deserialize<Dictionary<string, string[]>>(file.ReadToEnd()))
            {
                // Only types that Convert.ChangeType can rebuild from text come back, and a null
                // was written as an empty string's type and text, so it returns as "" rather than
                // null as on the phone.
                values[v.Key] = Convert.ChangeType(v.Value[1], Type.GetType(v.Value[0]), CultureInfo.InvariantCulture);
            }
        }
    }
}
