/*
 * Checks push registration against a local web service process, started once for the whole class,
 * which the app's requests reach through the default proxy. Tests read what the service stored
 * under the app's ID, and check the channel and the app's cleared settings once push is off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Notification;
using Xunit;

namespace Sweetheart.Tests
{
    /// <summary>The web service stand-in on a free port with a records file of its own; the app's host goes through it.</summary>
    public sealed class Server : IDisposable
    {
        readonly Process process;
        readonly string records = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

        public Server()
        {
            // The port comes from FreePort and the records file has a random name, so each server
            // gets its own.
            Port = FreePort();
            process = Process.Start(new ProcessStartInfo("dotnet", $"Server.dll --urls http://127.0.0.1:{Port} --records {records}") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
            ManualResetEventSlim listening = new ManualResetEventSlim();
            process.OutputDataReceived += (sender, e) => { if (e.Data?.Contains("Now listening") == true) listening.Set(); };
            process.BeginOutputReadLine();
            // Blocks until the process prints that it is listening, failing after 60 seconds; the
            // default proxy then sends the app's web requests to this port.
            Assert.True(listening.Wait(TimeSpan.FromSeconds(60)));
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port);
        }

        public int Port { get; }

        public static int FreePort()
        {
            // Port 0 asks the system for any unused loopback port; the listener stops at once,
            // leaving the port for the caller.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public JsonElement Record(string id)
        {
            // The file is read anew on each call, so it shows what the service has written so far;
            // GetProperty throws when the ID has no record.
            return JsonDocument.Parse(File.ReadAllText(records)).RootElement.GetProperty(id);
        }

        public void Dispose()
        {
            process.Kill();
            File.Delete(records);
        }
    }

    public class PushTests : PhoneTest, IClassFixture<Server>
    {
        const string PushOn = "tap chkAllowPush";
        readonly Server server;

        public PushTests(Server server)
        {
            this.server = server;
        }

        [Fact]
        public void PushOnRegistersTheChannelAndOffUnbindsIt()
        {
            string screen = Run("tap btnSettings", PushOn, "wait");
            JsonElement record = server.Record(App.ID);
            // DeviceId must be the upper-case hex SHA-1 of the UTF-8 machine name; the other
            // fields hold the channel URI, default name, heart theme and trial flag.
            Assert.Equal(Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))), record.GetProperty("DeviceId").GetString());
            Assert.Equal(App.PushUri, record.GetProperty("ChannelUri").GetString());
            Assert.Equal("Sweetheart", record.GetProperty("Name").GetString());
            Assert.Equal(1, record.GetProperty("Theme").GetInt32());
            Assert.True(record.GetProperty("Trial").GetBoolean());
            Assert.DoesNotContain("Progress", LastPage(screen));
            Assert.DoesNotContain("Something", screen);
            HttpNotificationChannel channel = HttpNotificationChannel.Find(App.ChannelName);
            Assert.True(channel.IsShellTileBound && channel.IsShellToastBound);

            // The channel found while push was on is kept, so its bindings can be checked after
            // this second tap turns push off.
            Run("tap btnSettings", PushOn);
            Assert.False(channel.IsShellTileBound || channel.IsShellToastBound);
            Assert.Null(HttpNotificationChannel.Find(App.ChannelName));
            Assert.Equal("", App.ID);
            Assert.Equal("", App.PushUri);
        }

        [Fact]
        public void OwnPhotoIsUploadedAndANewNamePostedAgain()
        {
            LicenseInformation.Full = true;
            string photo = Photo();
            // The photo path answers the prompt after theme 0 is picked; the service must then
            // hold the file's bytes in base64.
            Run("tap btnSettings", PushOn, "wait", "pick lpThemes 0", photo, "wait");
            JsonElement record = server.Record(App.ID);
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(photo)), record.GetProperty("Icon").GetString());
            Assert.Equal(0, record.GetProperty("Theme").GetInt32());

            Run("tap btnSettings", "type tbName Bob", "wait");
            Assert.Equal("Bob", server.Record(App.ID).GetProperty("Name").GetString());
        }

        [Fact]
        public void EachFailureShowsItsMessageAndStopsTheProgress()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // A proxy on a port where nothing listens makes registration fail; finally restores
            // the shared proxy for the class's other tests.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Server.FreePort());
            string screen;
            try
            {
                screen = Run("tap btnSettings", PushOn, "wait");
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.Contains("Something went wrong while registering the device.", screen);
            Assert.DoesNotContain("Progress", LastPage(screen));

            FreshInstall();
            // With "unknown" already stored as the ID, the failure reported is the one for sending
            // the notification.
            System.IO.IsolatedStorage.IsolatedStorageSettings.ApplicationSettings["ID"] = "unknown";
            screen = Run("tap btnSettings", PushOn, "wait");
            Assert.Contains("Something went wrong while sending the push notification.", screen);
            Assert.DoesNotContain("Progress", LastPage(screen));
        }

        [Fact]
        public void BackDuringAnUpdateAsksAndCancelStays()
        {
            // Back during the update asks whether to cancel it; a cancel answer leaves
            // SettingsPage as the last printed page.
            string screen = Run("tap btnSettings", PushOn, "back", "cancel", "wait");
            Assert.Contains("Cancel the update to visit the marketplace now?", screen);
            Assert.StartsWith("--- SettingsPage", LastPage(screen));
        }
    }
}
