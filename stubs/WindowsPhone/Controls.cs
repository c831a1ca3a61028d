// Stand-in for the phone's controls, pages and frame (Silverlight, the phone SDK and the two parts
// of the phone toolkit that the app uses: ListPicker and TiltEffect), its brushes, bitmaps and
// storyboards. The phone's renderer is not rebuilt: the device's console screen prints what they
// hold. Only what the app calls; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class ButtonBase : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal virtual void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    public class CheckBox : ButtonBase
    {
        bool? isChecked = false;

        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;

        /// <summary>A change raises Checked or Unchecked, also when the code sets it.</summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }

        internal override void Tap()
        {
            IsChecked = IsChecked != true;
            base.Tap();
        }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class UserControl : Control
    {
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static void SetLeft(UIElement element, double length)
        {
            element.Left = length;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }

        public event EventHandler<RoutedEventArgs> LostFocus;

        internal void Type(string text)
        {
            Text = text;
            LostFocus?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    /// <summary>Opens pages from their XAML resource and keeps the back stack.</summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        internal static PhoneApplicationFrame Current;

        readonly Stack<PhoneApplicationPage> pages = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public PhoneApplicationFrame()
        {
            Current = this;
        }

        internal PhoneApplicationPage Page => pages.Peek();

        public bool Navigate(Uri source)
        {
            Stream xaml = Application.GetResource(source);
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            string type = XElement.Load(xaml).Attribute((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml" + "Class").Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(type, true));
            page.NavigationService = new NavigationService(this);
            pages.Push(page);
            Show();
            return true;
        }

        /// <summary>The back key: false when it leaves the first page, which closes the app.</summary>
        internal bool GoBack()
        {
            CancelEventArgs e = new CancelEventArgs();
            Page.OnBackKeyPress(e);
            if (e.Cancel)
            {
                return true;
            }
            pages.Pop();
            if (pages.Count == 0)
            {
                return false;
            }
            Show();
            return true;
        }

        void Show()
        {
            NavigationEventArgs e = new NavigationEventArgs();
            Page.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
        }
    }

    /// <summary>The toolkit's list picker; SelectionChanged follows every change of the selection.</summary>
    public class ListPicker : Control
    {
        int selectedIndex = -1;

        public List<object> Items { get; } = new List<object>();

        public IEnumerable ItemsSource { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                {
                    return;
                }
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        internal List<object> Shown => ItemsSource?.Cast<object>().ToList() ?? Items;
    }

    public static class TiltEffect
    {
        /// <summary>The tilt is only how a control leans when pressed: the console screen shows no such thing.</summary>
        public static void SetIsTiltEnabled(DependencyObject source, bool value)
        {
        }
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }

    public class Brush
    {
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>Keeps the encoded bytes it got; its size comes from the PNG or JPEG header.</summary>
    public class BitmapSource : ImageSource
    {
        internal byte[] Data = new byte[0];

        public int PixelWidth => Size().Width;

        public int PixelHeight => Size().Height;

        public void SetSource(Stream streamSource)
        {
            MemoryStream data = new MemoryStream();
            streamSource.CopyTo(data);
            Data = data.ToArray();
        }

        (int Width, int Height) Size()
        {
            byte[] d = Data;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P')
            {
                return (d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
            }
            // JPEG: walk the segments to the frame header (SOF0 to SOF3)
            for (int i = 2; d.Length > 1 && d[0] == 0xFF && d[1] == 0xD8 && i + 8 < d.Length; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3)
                {
                    return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
                }
            }
            return (0, 0);
        }

        public override string ToString()
        {
            return PixelWidth + "x" + PixelHeight + " image of " + Data.Length + " bytes";
        }
    }

    public class BitmapImage : BitmapSource
    {
        readonly Uri uriSource;

        public BitmapImage()
        {
        }

        /// <summary>Takes the bytes of the app's resource that the URI names.</summary>
        public BitmapImage(Uri uriSource)
        {
            this.uriSource = uriSource;
            using Stream resource = Application.GetResource(uriSource);
            if (resource != null)
            {
                SetSource(resource);
            }
        }

        public override string ToString()
        {
            return uriSource?.OriginalString ?? base.ToString();
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        int[] pixels;

        public WriteableBitmap(BitmapSource source)
        {
            Data = source.Data;
        }

        /// <summary>Blank: the renderer that would decode them is not rebuilt.</summary>
        public int[] Pixels => pixels ??= new int[PixelWidth * PixelHeight];

        /// <summary>Writes the bytes it holds unchanged.</summary>
        public void SaveJpeg(Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            targetStream.Write(Data, 0, Data.Length);
        }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>The console screen shows a storyboard while it runs.</summary>
    public class Storyboard
    {
        internal bool Running;

        public void Begin()
        {
            Running = true;
        }

        public void Stop()
        {
            Running = false;
        }
    }
}
