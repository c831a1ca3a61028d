/*
 * Edits the settings kept on App and keeps a push registration on a web server in step with them.
 * A change to theme, name or push option runs InitPush, which chains asynchronous steps: GetID
 * obtains a server ID from the device ID unless one is stored, AfterGetID binds the push channel
 * with a tile image URL built from that ID, the channel URI is posted with name and theme, and for
 * the own-picture theme the photo is uploaded last. IsProgress is set at the start and cleared on
 * any failure or at the end; while it is set, the back key asks before leaving.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using System.Collections.ObjectModel;
using Microsoft.Phone.Notification;
using Microsoft.Phone.Tasks;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Threading;
using Microsoft.Phone.Marketplace;

namespace Sweetheart
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        /// <summary>
        /// Photo chooser for the own-picture theme (index 0); its Completed handler saves the
        /// picture and may start the upload chain.
        /// </summary>
        private PhotoChooserTask photoTask;
        private PhoneNumberChooserTask pnct;
        /// <summary>
        /// True while an InitPush chain is running; read by the back key handler and cleared
        /// through the Dispatcher by whichever step ends the chain.
        /// </summary>
        private bool IsProgress;
        /// <summary>
        /// Raw bytes of the photo chosen in this session, as read from the chooser stream; PostIcon
        /// uploads these if set and otherwise reads userpic.jpg.
        /// </summary>
        private byte[] photo;

        public SettingsPage()
        {
            InitializeComponent();

            // The buy button is shown only under a trial licence.
            if(App.IsTrial)
            {
                btnBuy2.Visibility = Visibility.Visible;
            }
            else
            {
                btnBuy2.Visibility = Visibility.Collapsed;
            }
            // The index of each item is what StartupOption stores, so this order defines the
            // stored values, starting at 0.
            lpStartup.Items.Add(lang.AppResources.donothing);
            lpStartup.Items.Add(lang.AppResources.call_lc);
            lpStartup.Items.Add(lang.AppResources.text_lc);
            tbVersion.Text = lang.AppResources.appname + " v" + App.Version;
            chkAllowPush.IsChecked = App.AllowPush;
            // Checked and Unchecked share one handler that reads IsChecked; subscribing after
            // IsChecked is set keeps the initial value from starting push setup.
            chkAllowPush.Checked += chkAllowPush_Checked;
            chkAllowPush.Unchecked += chkAllowPush_Checked;
            tbName.Text = App.Name;

            // List position is the theme number kept in App.Theme: 0 own picture, 1 the heart
            // theme, 2 fire, 3 flower; the handlers below rely on 0 and 1 specifically.
            List<Theme> themelist = new List<Theme>();

            ImageBrush ib = new ImageBrush();
            ib.ImageSource = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/own/icon.png", UriKind.Relative));
            themelist.Add(new Theme(lang.AppResources.ownpicture, ib));

            ImageBrush ib2 = new ImageBrush();
            ib2.ImageSource = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/heart/icon.png", UriKind.Relative));
            themelist.Add(new Theme(lang.AppResources.appname, ib2));

            ImageBrush ib3 = new ImageBrush();
            ib3.ImageSource = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/heart_f/icon.png", UriKind.Relative));
            themelist.Add(new Theme(lang.AppResources.fire, ib3));


            ImageBrush ib4 = new ImageBrush();
            ib4.ImageSource = new BitmapImage(new Uri("/Sweetheart;component/gfx/themes/flower/icon.png", UriKind.Relative));
            themelist.Add(new Theme(lang.AppResources.flower, ib4));

            lpThemes.ItemsSource = themelist;
            // Set before SelectionChanged is subscribed, so restoring the stored theme neither
            // opens the photo chooser nor posts to the server.
            lpThemes.SelectedIndex = App.Theme;

            photoTask = new PhotoChooserTask();
            photoTask.Completed += photoTask_Completed;

            lpThemes.SelectionChanged += lpThemes_SelectionChanged;

            // Likewise restored before subscribing, so loading the page does not rewrite the
            // setting.
            lpStartup.SelectedIndex = App.StartupOption;
            lpStartup.SelectionChanged += lpStartup_SelectionChanged;

            pnct = new PhoneNumberChooserTask();
            pnct.Completed += pnct_Completed;
        }

        /// <summary>
        /// Asks only while a push update is running; choosing Cancel keeps the page open, OK lets
        /// navigation continue.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // just catch the back key if we're still waiting for update reply
            if(IsProgress)
            {
                if(MessageBox.Show(lang.AppResources.msg_cancelupdate, "Sweetheart", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            base.OnBackKeyPress(e);
        }

        private void pnct_Completed(object sender, PhoneNumberResult e)
        {
            // A null or empty number, for example after the chooser is dismissed, leaves the
            // stored number unchanged.
            if (e.PhoneNumber == null || e.PhoneNumber.Length<1)
            {
                return;
            }
            App.Number = e.PhoneNumber;
        }

        private void lpStartup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.StartupOption = lpStartup.SelectedIndex;
        }

        /// <summary>
        /// On success the chosen stream is used twice: first read into photo for upload, then
        /// decoded into a bitmap and re-encoded as a JPEG at quality 90 into userpic.jpg, replacing
        /// any earlier file.
        /// </summary>
        void photoTask_Completed(object sender, PhotoResult e)
        {
            // Check if something has been selected
            if (e.TaskResult == TaskResult.OK)
            {
                BitmapImage bi = new BitmapImage();
                photo = new Byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(photo, 0, photo.Length);
                // Read leaves the stream at its end; without rewinding, SetSource would have
                // nothing to decode.
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);
                bi.SetSource(e.ChosenPhoto);
                System.Windows.Media.Imaging.WriteableBitmap wb = new System.Windows.Media.Imaging.WriteableBitmap(bi);
                using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream fileStream = isoStore.CreateFile("userpic.jpg"))
                    {
                        wb.SaveJpeg(fileStream, wb.PixelWidth, wb.PixelHeight, 0, 90);
                    }
                }
                
                lpThemes.SelectedIndex = 0;
                // stored before InitPush, which may post the theme at once
                App.Theme = 0;
                if (App.AllowPush)
                {
                    InitPush();
                }
            }
            else
            {
                // Dismissing the chooser falls back to the default theme 1.
                lpThemes.SelectedIndex = 1;
            }
            // Stores the final selection: 0 after a picture was chosen, 1 after the chooser was
            // dismissed.
            App.Theme = lpThemes.SelectedIndex;
        }

        void lpThemes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Trial users may keep only theme 1: any other choice offers the store page and resets
            // the selection, which raises this handler again with index 1 and reaches the else
            // branch, where nothing is posted unless the stored theme differs.
            if(App.IsTrial)
            {
                if(lpThemes.SelectedIndex!=1)
                {
                    if (MessageBox.Show(lang.AppResources.trialtheme, lang.AppResources.appname, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        MarketplaceDetailTask details = new MarketplaceDetailTask();
                        details.Show();
                    }
                    lpThemes.SelectedIndex = 1;
                    return;
                }
            }

            // Theme 0 is not stored here; photoTask_Completed stores 0 once a picture is chosen,
            // or 1 if the chooser is dismissed. The chooser offers the camera and asks for a 270
            // by 270 pixel crop.
            if (lpThemes.SelectedIndex == 0)
            {
                photoTask.ShowCamera = true;
                photoTask.PixelHeight = 270;
                photoTask.PixelWidth = 270;
                photoTask.Show();
            }
            else
            {
                // Re-selecting the current theme changes nothing and sends no server update.
                if (App.Theme != lpThemes.SelectedIndex)
                {
                    App.Theme = lpThemes.SelectedIndex;
                    if (App.AllowPush)
                    {
                        InitPush();
                    }
                }
            }
        }

        /// <summary>
        /// Turning push off unbinds the named channel and clears the stored channel URI and server
        /// ID, so turning it on again makes GetID fetch a new ID.
        /// </summary>
        private void chkAllowPush_Checked(object sender, RoutedEventArgs e)
        {
            App.AllowPush = chkAllowPush.IsChecked == true;
            if (App.AllowPush == false)
            {
                Push _push = new Push(App.ChannelName, null);
                _push.UnBindChannel();
                App.PushUri = "";
                App.ID = "";
            }
            else
            {
                InitPush();
            }
        }

        /// <summary>
        /// Start of the update chain; the busy state set here is cleared by whichever later step
        /// ends the chain.
        /// </summary>
        private void InitPush()
        {
            Progress.Begin();
            IsProgress = true;
            GetID();
        }
        
        #region Push
        /// <summary>
        /// Raised by Push once the channel URI is known; an empty URI ends the chain with a
        /// message, otherwise the URI is stored and posted.
        /// </summary>
        void p_ChannelUriUpdated(object sender, EventArgs e)
        {
            Push p = (Push)sender;
            if (p.ChannelUri.Length < 1)
            {
                MessageBox.Show(lang.AppResources.msg_channelurifailed);
                Dispatcher.BeginInvoke(() =>
                {
                    Progress.Stop();
                    IsProgress = false;
                });
                return;
            }
            App.PushUri = p.ChannelUri;
            PostChannelUriUpdated();
        }

        /// <summary>
        /// Sends the server ID, the escaped channel URI and name, the theme number and the trial
        /// flag as a form body; the trial flag goes as "True" or "False" from bool.ToString, unlike
        /// the 1 or 0 that GetID sends.
        /// </summary>
        private void PostChannelUriUpdated()
        {
            WebClient wc = new WebClient();
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            wc.UploadStringCompleted += wcUri_UploadStringCompleted;
            wc.UploadStringAsync(new Uri("http://sweetheart.syvarel.example/uri.php"), "POST", "u=" + App.ID + "&c=" + Uri.EscapeDataString(App.PushUri) + "&n=" + Uri.EscapeDataString(App.Name) + "&t=" + App.Theme.ToString() + "&trial=" + App.IsTrial.ToString());
        }

        void wcUri_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Any reply other than exactly "OK" after trimming counts as failure, including an
            // error, a cancellation, an empty body or an exception while reading Result.
            string sresult = "NOT OK";
            try
            {
            if (e.Error == null && e.Cancelled == false && e.Result != null)
            {
                if (e.Result.Length > 0)
                {
                    sresult = e.Result.Trim();
                }
            }
            }
            catch
            {
                sresult = "NOT OK";
            }
            if (sresult != "OK")
            {
                Dispatcher.BeginInvoke(() =>
                {
                    Progress.Stop();
                    IsProgress = false;
                });
                MessageBox.Show(lang.AppResources.msg_pushurifailed);
            }
            else
            {
                // After a successful post, only the own-picture theme continues to the icon
                // upload; every other theme ends the chain here. The check runs on the UI thread
                // because it reads the list picker.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (lpThemes.SelectedIndex == 0)
                    {
                        PostIcon();
                    }
                    else
                    {
                        Progress.Stop();
                        IsProgress = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Prefers this session's photo bytes (the picture as chosen, not the re-encoded JPEG) and
        /// otherwise reads userpic.jpg. The data is Base64 encoded and then URL-escaped, since
        /// Base64 can contain +, / and =, which a form body would misread. A missing file throws
        /// and ends the chain with an upload error.
        /// </summary>
        private void PostIcon()
        {
            string b64 = "";
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                try
                {
                    if (photo == null || photo.Length<1)
                    {
                        using (var file = isoFile.OpenFile("userpic.jpg", FileMode.Open, FileAccess.Read))
                        {                            
                            byte[] bytes = new byte[file.Length];
                            file.Read(bytes, 0, bytes.Length);
                            file.Close();
                            b64 = Convert.ToBase64String(bytes);
                            b64 = Uri.EscapeDataString(b64);
                        }
                    }
                    else
                    {
                        b64 = Convert.ToBase64String(photo);
                        b64 = Uri.EscapeDataString(b64);
                    }
                }
                catch
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        Progress.Stop();
                        IsProgress = false;
                    });
                    MessageBox.Show(lang.AppResources.msg_uploadfailed);
                    return;
                }
            }
            WebClient wc = new WebClient();
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            wc.UploadStringCompleted += wcIcon_UploadStringCompleted;
            wc.UploadStringAsync(new Uri("http://sweetheart.syvarel.example/icon.php"), "POST", "u=" + App.ID + "&d=" + b64);
        }

        /// <summary>
        /// Copies the bitmap's 32-bit pixel ints into bytes in memory order, four bytes per pixel;
        /// for example, a 270 by 270 bitmap gives 72900 ints and 291600 bytes.
        /// </summary>
        public static byte[] ToByteArray(WriteableBitmap bmp)
        {
            int[] p = bmp.Pixels;
            int len = p.Length * 4;
            byte[] result = new byte[len];
            System.Buffer.BlockCopy(p, 0, result, 0, len);
            return result;
        }

        /// <summary>
        /// Ends the chain whatever the outcome; an error message appears only when the reply is not
        /// "OK".
        /// </summary>
        void wcIcon_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            string sresult = "NOT OK";
            try
            {
                if (e.Error == null && e.Cancelled == false && e.Result != null)
                {
                    if (e.Result.Length > 0)
                    {
                        sresult = e.Result.Trim();
                    }
                }
            }
            catch
            {
                sresult = "NOT OK";
            }
            Dispatcher.BeginInvoke(() =>
            {
                Progress.Stop();
                IsProgress = false;
            });
            if (sresult != "OK")
            {
                MessageBox.Show(lang.AppResources.msg_iconerror);
            }
        }

        /// <summary>
        /// Reuses the stored ID if there is one. Otherwise it sends the device unique ID, converted
        /// by Utils.ByteArrayToString, together with the app version and the trial flag as 1 or 0,
        /// and the reply becomes the ID.
        /// </summary>
        private void GetID()
        {
            if (App.ID.Length > 0)
            {
                AfterGetID();
                return;
            }
            string deviceid = "";
            Byte[] bytes = (Byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId");
            deviceid = Utils.ByteArrayToString(bytes);
            WebClient wc = new WebClient();
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            wc.UploadStringCompleted += wc_UploadStringCompleted;
            int istrial = 0;
            if (App.IsTrial)
            {
                istrial = 1;
            }
            wc.UploadStringAsync(new Uri("http://sweetheart.syvarel.example/getid.php"), "POST", "u=" + deviceid + "&v=" + App.Version + "&t=" + istrial.ToString());
        }

        /// <summary>
        /// A non-empty reply is trimmed and stored as the ID; on any failure App.ID stays empty,
        /// and AfterGetID then reports the error and ends the chain.
        /// </summary>
        void wc_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null && e.Cancelled == false && e.Result != null)
                {
                    if (e.Result.Length > 0)
                    {
                        App.ID = e.Result.Trim();
                    }
                }
            }
            catch
            {
                App.ID = "";
            }
            AfterGetID();
        }

        /// <summary>
        /// Binds the channel and passes it the tile image URL built from the ID. If a channel URI
        /// is already stored it is posted straight away; otherwise posting waits for
        /// ChannelUriUpdated.
        /// </summary>
        private void AfterGetID()
        {
            if (App.ID.Length < 1)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    Progress.Stop();
                    IsProgress = false;
                });
                MessageBox.Show(lang.AppResources.msg_iderror);
                return;
            }
            Collection<Uri> tileImages = new Collection<Uri>();
            tileImages.Add(new Uri("http://sweetheart.syvarel.example/i/" + App.ID + ".png"));
            Push _push = new Push(App.ChannelName, tileImages);
            _push.ChannelUriUpdated += p_ChannelUriUpdated;
            _push.BindChannel();
            if (App.PushUri.Length > 0)
            {
                PostChannelUriUpdated();
            }
        }

        #endregion

        /// <summary>
        /// Blank input restores the previous name. A changed, trimmed name is stored and, with push
        /// on, posted through the full chain; with push off only an information message is shown.
        /// </summary>
        private void tbName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (tbName.Text.Trim().Length < 1)
            {
                tbName.Text = App.Name;
                return;
            }
            if (App.Name != tbName.Text.Trim())
            {
                App.Name = tbName.Text.Trim();
                if (App.AllowPush)
                {
                    InitPush();
                }
                else
                {
                    MessageBox.Show(lang.AppResources.msg_pushinfo, "Information", MessageBoxButton.OK);
                }
            }
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            pnct.Show();
        }

        private void hbWebsite_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.URL = "http://www.syvarel.example/";
            wbt.Show();
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceDetailTask details = new MarketplaceDetailTask();
            details.Show();
        }

        private void btnRateIt_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceReviewTask details = new MarketplaceReviewTask();
            details.Show();
        }

        private void btnContact_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            // The contact page URL carries the UI language resource and the app version as query
            // parameters.
            wbt.URL = "http://www.syvarel.example/mobile_contact/?lang="+ lang.AppResources.lang+"&app=Sweetheart&version="+App.Version;
            wbt.Show();
        }
    }
}
