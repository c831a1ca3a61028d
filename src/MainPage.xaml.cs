/*
 * Lets the user pick a phone number and then call or text it, counting each call or text against a
 * trial allowance of 10 when App.IsTrial is set. The Call and SMS flags remember which action was
 * waiting for a number, and the chooser's completion handler replays that action once a number is
 * picked. The constructor builds the chooser before it runs the startup action, because both
 * action handlers open the chooser when no number is stored. OnNavigatedTo paints the background
 * for the current theme. For theme 0 it also shows a user picture from isolated storage, and it
 * falls back to theme 1 when that picture can't be read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Sweetheart.lang;
using Microsoft.Phone.Tasks;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO.IsolatedStorage;

namespace Sweetheart
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// One chooser is reused for every pick, and its Completed handler is attached once in the
        /// constructor.
        /// </summary>
        PhoneNumberChooserTask pnct;
        /// <summary>
        /// Set when a call is requested before any number is stored; pnct_Completed reads it to
        /// resume the call, then clears it.
        /// </summary>
        bool Call = false;
        /// <summary>
        /// Set when a text is requested before any number is stored; pnct_Completed checks it
        /// before Call.
        /// </summary>
        bool SMS = false;

        // Constructor
        public MainPage()
        {
            InitializeComponent();

            if (App.IsTrial)
            {
                // Remaining actions are 10 minus the used count, e.g. TrialActions 3 shows 7; both
                // action handlers refresh this text after each counted use.
                tbTrialMode.Text = AppResources.trialmode + " - " + (10 - App.TrialActions).ToString() + " " + AppResources.trialactionsremaining;
                tbTrialMode.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                tbTrialMode.Visibility = System.Windows.Visibility.Collapsed;
            }

            pnct = new PhoneNumberChooserTask();
            pnct.Completed += new EventHandler<PhoneNumberResult>(pnct_Completed);

            // Clearing FreshStart after this block keeps a later construction of the page from
            // repeating the startup action, unless FreshStart is set again.
            if (App.FreshStart == true)
            {
                // show buttons for initialization
                if (App.StartupOption == 1)
                {
                    // The handlers are called with null arguments, which works because they never
                    // read sender or e.
                    btnCall_Click(null, null);
                }
                else if (App.StartupOption == 2)
                {
                    // The SMS startup option asks for confirmation first, and Cancel skips the
                    // text entirely.
                    if (MessageBox.Show(AppResources.msg_text, "Sweetheart", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        btnSMS_Click(null, null);
                    }
                }

                App.FreshStart = false;
            }

            if (App.FirstRun)
            {
                // Moves the push consent panel to the left edge; both consent handlers hide it and
                // move it back to offset 480.
                Canvas.SetLeft(gridPushInfo, 0);
                gridPushInfo.Visibility = System.Windows.Visibility.Visible;

                App.FirstRun = false;
            }
        }

        /// <summary>
        /// Runs on every visit, so a theme changed while away from this page is applied on return.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            try
            {
                ImageBrush ib = new ImageBrush();
                // GetMainImage picks an image by App.Theme.
                ib.ImageSource = Theme.GetMainImage();
                LayoutRoot.Background = ib;

                // Theme 0 additionally shows the user's picture in imgMain on top of the
                // background.
                if (App.Theme == 0)
                {
                    imgMain.Visibility = System.Windows.Visibility.Visible;

                    //find own image file
                    IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();

                    try
                    {
                        // A missing or unreadable file throws here, and the inner catch handles
                        // it.
                        IsolatedStorageFileStream file = isolatedStorageFile.OpenFile("userpic.jpg", System.IO.FileMode.Open,System.IO.FileAccess.Read);

                        byte[] data = new byte[file.Length];
                        file.Read(data, 0, data.Length);
                        file.Close();

                        // The bytes are read fully into memory first, and the bitmap then decodes
                        // from a separate MemoryStream.
                        MemoryStream ms = new MemoryStream(data);
                        BitmapImage b = new BitmapImage();
                        b.SetSource(ms);
                        ms.Close();

                        imgMain.Source = b;
                    }
                    catch
                    {
                        //error - set to theme 1 - maybe file got deleted
                        App.Theme = 1;
                        // The fallback switches to theme 1, rebuilds the background with that
                        // theme's image and hides imgMain. Any failure outside this inner try is
                        // swallowed by the outer catch, which leaves the background as it was.
                        ImageBrush ibb = new ImageBrush();
                        ibb.ImageSource = Theme.GetMainImage();
                        LayoutRoot.Background = ibb;
                        imgMain.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    imgMain.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        void pnct_Completed(object sender, PhoneNumberResult e)
        {
            // A cancelled or empty pick leaves the stored number unchanged and drops the pending
            // action.
            if (e.PhoneNumber == null || e.PhoneNumber.Length < 1)
            {
                SMS = false;
                Call = false;
                return;
            }

            // The stored number is replaced only by a non-empty pick.
            App.Number = e.PhoneNumber;

            // SMS is checked first, so if both flags were set only the text runs. Both flags are
            // cleared afterwards either way.
            if (SMS)
                btnSMS_Click(null, null);
            else if (Call)
                btnCall_Click(null, null);

            SMS = false;
            Call = false;
        }
 
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            // A direct pick sets neither flag, so its completion only stores the number.
            pnct.Show();
        }

        private void btnCall_Click(object sender, RoutedEventArgs e)
        {
            // With no stored number, this records a pending call and opens the chooser;
            // pnct_Completed re-enters this handler after a successful pick.
            if (App.Number.Length < 1)
            {
                Call = true;
                pnct.Show();

                return;
            }

            if (App.IsTrial)
            {
                // At 10 or more used actions the call is blocked, and OK opens the marketplace
                // details page. Otherwise the call is counted: with 9 used, the count becomes 10,
                // the label shows 0 and this call still goes through, while the next one is
                // blocked.
                if ((10 - App.TrialActions) <= 0)
                {
                    if (MessageBox.Show(AppResources.trialexpired, AppResources.appname, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        MarketplaceDetailTask mdt = new MarketplaceDetailTask();
                        mdt.Show();
                    }

                    return;
                }
                else
                {
                    App.TrialActions = App.TrialActions + 1;

                    tbTrialMode.Text = AppResources.trialmode + " - " + (10 - App.TrialActions).ToString() + " " + AppResources.trialactionsremaining;
                }
            }


            PhoneCallTask pc = new PhoneCallTask();
            pc.DisplayName = App.Name;
            pc.PhoneNumber = App.Number;
            pc.Show();
        }

        private void btnSMS_Click(object sender, RoutedEventArgs e)
        {
            // Same pending-action pattern as btnCall_Click, using the SMS flag.
            if (App.Number.Length < 1)
            {
                SMS = true;
                pnct.Show();

                return;
            }

            if (App.IsTrial)
            {
                // Calls and texts share TrialActions, so both draw from the same allowance of 10.
                if ((10 - App.TrialActions) <= 0)
                {
                    if (MessageBox.Show(AppResources.trialexpired, AppResources.appname, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        MarketplaceDetailTask mdt = new MarketplaceDetailTask();
                        mdt.Show();
                    }

                    return;
                }
                else
                {
                    App.TrialActions = App.TrialActions + 1;

                    tbTrialMode.Text = AppResources.trialmode + " - " + (10 - App.TrialActions).ToString() + " " + AppResources.trialactionsremaining;
                }
            }

            // Only the recipient is set, so the message body starts empty.
            SmsComposeTask sct = new SmsComposeTask();
            sct.To = App.Number;
            sct.Show();
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

        private void btnAllow_Click(object sender, RoutedEventArgs e)
        {
            // Records consent and returns the panel to offset 480, matching btnPushDisallow_Click.
            App.AllowPush = true;
            gridPushInfo.Visibility = System.Windows.Visibility.Collapsed;
            Canvas.SetLeft(gridPushInfo, 480);
           

        }

        private void btnPushDisallow_Click(object sender, RoutedEventArgs e)
        {
            App.AllowPush = false;
            gridPushInfo.Visibility = System.Windows.Visibility.Collapsed;
            Canvas.SetLeft(gridPushInfo, 480);
        }

    }
}
