using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Notification;
using System.Text;

namespace Sweetheart
{
    /// <summary>
    /// Wraps one named HttpNotificationChannel: finds or opens it, binds it to tile and toast, and
    /// republishes its URI through ChannelUriUpdated.
    /// </summary>
    public class Push
    {
        public event EventHandler ChannelUriUpdated;

        public string ChannelUri = "";

        private string channelName = "";

        Collection<Uri> externalTileUris;

        HttpNotificationChannel channel= null;

        /// <summary>
        /// ExternalTileUris may be null or empty; then the tile is bound without a list of remote
        /// image hosts.
        /// </summary>
        public Push(string ChannelName, Collection<Uri> ExternalTileUris)
        {
            channelName = ChannelName;
            externalTileUris = ExternalTileUris;
        }

        public void BindChannel()
        {
            // Find returns the channel kept from an earlier run under the same name, so the name
            // must stay the same across versions.
            channel = HttpNotificationChannel.Find(channelName);

            if (channel == null)
            {
                // The channel was not found, so create a new one.
                channel = new HttpNotificationChannel(channelName);

                // Handlers are attached before Open so the first ChannelUriUpdated from the new
                // channel is not missed.
                SubscribeToChannelEvents();

                // Open a new push notification channel.
                // "You can open only one channel at a time per push-enabled application. 
                // If you try to open another channel when an existing channel is already open, 
                // the open attempt fails and an InvalidOperationException exception occurs."
                // http://msdn.microsoft.com/en-us/library/ff402558(v=VS.92).aspx
                channel.Open();
            }
            else
            {
                if (channel != null)
                {
                    if (channel.ChannelUri != null)
                    {
                        // A found channel may already hold a URI, and no ChannelUriUpdated follows
                        // for it, so it is copied here and into App.PushUri.
                        ChannelUri = channel.ChannelUri.AbsoluteUri;

                        App.PushUri = ChannelUri;
                    }
                }
                // A channel from Find comes back without this object's handlers, so they are
                // attached again.
                SubscribeToChannelEvents();
            }

            // Binding runs on both paths, so a found but unbound channel still gets tile and toast
            // binding; the Is...Bound checks keep repeat calls from binding twice.
            if (!channel.IsShellTileBound)
            {
                // Easily pin the current tile.
                if (externalTileUris != null && externalTileUris.Count > 0)
                {
                    channel.BindToShellTile(externalTileUris);
                }
                else
                {
                    channel.BindToShellTile();
                }
            }

            if (!channel.IsShellToastBound)
            {
                // Set up the channel for Toast notifications.
                channel.BindToShellToast();
            }
        }

        public void UnBindChannel()
        {
            // The channel is found or opened first so the binding flags can be read and cleared
            // before it is closed.
            channel = HttpNotificationChannel.Find(channelName);

            if ( channel == null )
            {
                // The channel was not found, so create a new one.
                channel = new HttpNotificationChannel(channelName);

                SubscribeToChannelEvents();

                // Open a new push notification channel.
                // "You can open only one channel at a time per push-enabled application. 
                // If you try to open another channel when an existing channel is already open, 
                // the open attempt fails and an InvalidOperationException exception occurs."
                // http://msdn.microsoft.com/en-us/library/ff402558(v=VS.92).aspx
                channel.Open();
            }
            else
            {
                SubscribeToChannelEvents();
            }

            // Unbind from tiles.
            if ( channel.IsShellTileBound )
            {
                channel.UnbindToShellTile();
            }

            // Unbind from toast messages.
            if ( channel.IsShellToastBound )
            {
                channel.UnbindToShellToast();
            }

            // After Close and Dispose, channel is null; a later BindChannel creates a fresh
            // channel.
            channel.Close();
            channel.Dispose();
            channel = null;
            return;
        }

        /// <summary>
        /// Each call adds another handler set; a repeated call on the same instance makes every
        /// handler run more than once.
        /// </summary>
        private void SubscribeToChannelEvents()
        {
            channel.ShellToastNotificationReceived += new EventHandler<NotificationEventArgs>(channel_ShellToastNotificationReceived);
            channel.ChannelUriUpdated += new EventHandler<NotificationChannelUriEventArgs>(channel_ChannelUriUpdated);
            channel.HttpNotificationReceived += new EventHandler<HttpNotificationEventArgs>(channel_HttpNotificationReceived);
            channel.ErrorOccurred += new EventHandler<NotificationChannelErrorEventArgs>(channel_ErrorOccurred);
        }
        private void UnsubscribeFromChannelEvents()
        {
            channel.ShellToastNotificationReceived -= new EventHandler<NotificationEventArgs>(channel_ShellToastNotificationReceived);
            channel.ChannelUriUpdated -= new EventHandler<NotificationChannelUriEventArgs>(channel_ChannelUriUpdated);
            channel.HttpNotificationReceived -= new EventHandler<HttpNotificationEventArgs>(channel_HttpNotificationReceived);
            channel.ErrorOccurred -= new EventHandler<NotificationChannelErrorEventArgs>(channel_ErrorOccurred);
        }


        /// <summary>
        /// Event handler for when a push notification with a new associated Uri is acquired
        /// </summary>
        private void channel_ChannelUriUpdated(object sender, NotificationChannelUriEventArgs e)
        {
            // Only ChannelUri is updated here; App.PushUri is set in BindChannel alone.
            ChannelUri = e.ChannelUri.AbsoluteUri;

            if ( ChannelUriUpdated != null )
                ChannelUriUpdated(this, null);
        }


        /// <summary>
        /// Event handler for when std raw notifications are received, meant to be an applications standard data update not a toast or tile image update
        /// </summary>
        void channel_HttpNotificationReceived(object sender, HttpNotificationEventArgs e)
        {
            byte[] contents;
            // The body is read whole into a buffer sized by its Length before decoding as UTF-8.
            using (System.IO.Stream body = e.Notification.Body)
            {
                contents = new byte[body.Length];
                body.Read(contents, 0, (int)body.Length);
            }
            string response = Encoding.UTF8.GetString(contents, 0, contents.Length);
        }


        /// <summary>
        /// Event handler for when a raw message is received when the notification is a Toast
        /// </summary>
        private void channel_ShellToastNotificationReceived(object sender, NotificationEventArgs e)
        {
        }



        /// <summary>
        /// Event handler for when an error occurs while the channel is communicating with the web service
        /// </summary>
        void channel_ErrorOccurred(object sender, NotificationChannelErrorEventArgs e)
        {
            // Any channel error drops the channel and rebinds from scratch, which can open a new
            // channel and raise a new URI.
            channel.Close();
            channel.Dispose();
            channel = null;

            BindChannel();
        }


        

    }
}
