// Stand-in for the phone's Silverlight runtime (System.Windows): the application, the element
// base classes, message boxes, the dispatcher, navigation and the loading of a page's XAML. Only
// what the app calls; see README.md.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System.Xml.Linq;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, XElement.Load(GetResource(resourceLocator)));
        }

        /// <summary>
        /// "/Assembly;component/PATH" is resource PATH of that assembly; "/PATH" is resource PATH
        /// of the running app's assembly. Null where there is none.
        /// </summary>
        internal static Stream GetResource(Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            int component = path.IndexOf(";component/");
            if (component < 0)
            {
                return Current.GetType().Assembly.GetManifestResourceStream(path);
            }
            return Assembly.Load(path.Substring(0, component)).GetManifestResourceStream(path.Substring(component + ";component/".Length));
        }

        /// <summary>Raises UnhandledException; true when a handler marked it handled.</summary>
        internal bool Handle()
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs();
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class DependencyObject
    {
        static readonly Dispatcher dispatcher = new Dispatcher();

        public Dispatcher Dispatcher => dispatcher;
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        internal UIElement Parent;
        internal double Left;

        /// <summary>On the screen: visible, not moved off its right edge (480), in a shown parent.</summary>
        internal bool IsShown => Visibility == Visibility.Visible && Left < 480 && (Parent == null || Parent.IsShown);
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>The x:Name'd objects of this element's XAML, in document order.</summary>
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            return Names.GetValueOrDefault(name);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>Prints the box; an OK/Cancel box reads the answer: "ok" is OK, anything else Cancel.</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Device.Screen.WriteLine((caption.Length > 0 ? "[" + caption + "] " : "") + messageBoxText);
            if (button == MessageBoxButton.OK)
            {
                return MessageBoxResult.OK;
            }
            return Device.Prompt("ok or cancel?") == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    /// <summary>
    /// Builds a component from its XAML: the root element is the component, a child element
    /// becomes an object where this stand-in has its type and is skipped with its content where it
    /// has none; property elements (Owner.Prop) are walked into.
    /// </summary>
    internal static class Xaml
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(object component, XElement root)
        {
            Fill(component, root, component);
        }

        static void Fill(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                int dot = name.IndexOf('.');
                if (attribute.Name == X + "Name")
                {
                    (component as FrameworkElement)?.Names.Add(attribute.Value, target);
                }
                else if (dot > 0)
                {
                    // Owner.Prop="value" calls Owner.SetProp(target, value)
                    MethodInfo set = TypeOf(attribute.Name.Namespace == XNamespace.None ? element.Name.Namespace : attribute.Name.Namespace, name.Substring(0, dot))?.GetMethod("Set" + name.Substring(dot + 1));
                    object value = set == null ? null : Parse(attribute.Value, set.GetParameters()[1].ParameterType);
                    if (value != null)
                    {
                        set.Invoke(null, new[] { target, value });
                    }
                }
                else if (target.GetType().GetEvent(name) is EventInfo handler)
                {
                    MethodInfo method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handler.AddEventHandler(target, method.CreateDelegate(handler.EventHandlerType, component));
                }
                else if (target.GetType().GetProperty(name) is PropertyInfo property && property.CanWrite && Parse(attribute.Value, property.PropertyType) is object value)
                {
                    property.SetValue(target, value);
                }
            }

            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    Fill(target, child, component);
                    continue;
                }
                Type type = TypeOf(child.Name.Namespace, child.Name.LocalName);
                if (type == null)
                {
                    continue;
                }
                object created = Activator.CreateInstance(type);
                if (created is UIElement ui && target is UIElement parent)
                {
                    ui.Parent = parent;
                }
                Fill(created, child, component);
            }
        }

        /// <summary>clr-namespace:N names namespace N; the default namespace is System.Windows's.</summary>
        static Type TypeOf(XNamespace xmlns, string name)
        {
            string ns = xmlns.NamespaceName;
            if (ns.StartsWith("clr-namespace:"))
            {
                return typeof(Xaml).Assembly.GetType(ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name);
            }
            return typeof(Xaml).Assembly.GetExportedTypes().FirstOrDefault(t => t.Name == name && t.Namespace.StartsWith("System.Windows"));
        }

        /// <summary>A string, bool, double or enum value; null for other types and markup extensions.</summary>
        static object Parse(string text, Type type)
        {
            if (text.StartsWith("{"))
            {
                return null;
            }
            if (type.IsAssignableFrom(typeof(string)))
            {
                return text;
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type == typeof(double))
            {
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
            return type.IsEnum ? Enum.Parse(type, text) : null;
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        /// <summary>Queues the work on the device's UI thread.</summary>
        public void BeginInvoke(Action a)
        {
            Device.Post(a);
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}
