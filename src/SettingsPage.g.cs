namespace Sweetheart
{
    public partial class SettingsPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Media.Animation.Storyboard Progress;
        internal Microsoft.Phone.Controls.ListPicker lpThemes;
        internal System.Windows.Controls.CheckBox chkAllowPush;
        internal System.Windows.Controls.TextBox tbName;
        internal Microsoft.Phone.Controls.ListPicker lpStartup;
        internal System.Windows.Controls.TextBlock tbVersion;
        internal System.Windows.Controls.Button btnBuy2;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sweetheart;component/SettingsPage.xaml", System.UriKind.Relative));
            this.Progress = ((System.Windows.Media.Animation.Storyboard)(this.FindName("Progress")));
            this.lpThemes = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpThemes")));
            this.chkAllowPush = ((System.Windows.Controls.CheckBox)(this.FindName("chkAllowPush")));
            this.tbName = ((System.Windows.Controls.TextBox)(this.FindName("tbName")));
            this.lpStartup = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpStartup")));
            this.tbVersion = ((System.Windows.Controls.TextBlock)(this.FindName("tbVersion")));
            this.btnBuy2 = ((System.Windows.Controls.Button)(this.FindName("btnBuy2")));
        }
    }
}
