namespace Sweetheart
{
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Image imgMain;
        internal System.Windows.Controls.TextBlock tbTrialMode;
        internal System.Windows.Controls.Grid gridPushInfo;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sweetheart;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.imgMain = ((System.Windows.Controls.Image)(this.FindName("imgMain")));
            this.tbTrialMode = ((System.Windows.Controls.TextBlock)(this.FindName("tbTrialMode")));
            this.gridPushInfo = ((System.Windows.Controls.Grid)(this.FindName("gridPushInfo")));
        }
    }
}
