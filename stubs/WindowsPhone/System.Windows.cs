// Stands in for the Windows Phone SDK (Silverlight's System.Windows) so the app runs off the phone.
// There is no renderer: what the phone would show is printed as one line on standard output.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; private set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        internal bool IsClosed;

        public Application()
        {
            Current = this;
            // The phone theme's accent colour.
            Resources = new Dictionary<object, object> { { "PhoneAccentBrush", new SolidColorBrush(new Color { A = 255, R = 27, G = 161, B = 226 }) } };
        }

        /// <summary>
        /// An exception escaped the app: the app hears of it, then closes.
        /// </summary>
        internal void Crash()
        {
            if (UnhandledException != null)
                UnhandledException(this, new ApplicationUnhandledExceptionEventArgs());
            // The event args carry no Handled flag, so the app closes after every unhandled
            // exception; on the phone a handler that sets Handled keeps the app running.
            IsClosed = true;
        }

        internal void Close()
        {
            IsClosed = true;
            Console.WriteLine("[exit]");
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            var root = (FrameworkElement)component;
            root.names = new Dictionary<string, object>();
            Xaml.Fill(root, root, Xaml.Find(component.GetType().Assembly, path.Substring(path.IndexOf(";component/") + 11)));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher
    {
        public void BeginInvoke(Action a)
        {
            // Runs the action at once on the caller's thread; Silverlight queues it to run later
            // on the UI thread.
            a();
        }
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// Prints the message; with OKCancel the next input line answers it, "ok" for OK.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[message] " + (caption == "" ? "" : caption + ": ") + messageBoxText.TrimEnd());
            if (button == MessageBoxButton.OK || Console.ReadLine() == "ok")
                return MessageBoxResult.OK;
            return MessageBoxResult.Cancel;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum TextAlignment
    {
        Center,
        Left,
        Right
    }

    public class UIElement
    {
        public event EventHandler<GestureEventArgs> Tap;

        internal virtual void OnTap()
        {
            if (Tap != null)
                Tap(this, new GestureEventArgs());
        }

        /// <summary>
        /// Takes a child written inside this element in XAML.
        /// </summary>
        internal virtual void Add(object child)
        {
        }

        internal virtual IEnumerable<UIElement> Elements()
        {
            return Enumerable.Empty<UIElement>();
        }

        /// <summary>
        /// This element and all below it, in document order.
        /// </summary>
        internal IEnumerable<UIElement> Tree()
        {
            return new[] { this }.Concat(Elements().SelectMany(child => child.Tree()));
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public object FindName(string name)
        {
            object element;
            // Only an element that LoadComponent filled knows any names; any other returns null,
            // where Silverlight looks the name up in the element's namescope.
            return names != null && names.TryGetValue(name, out element) ? element : null;
        }
    }

    /// <summary>
    /// Builds a page's elements from its embedded XAML: names, texts, events, resources and children.
    /// Layout and look are not kept.
    /// </summary>
    internal static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The XAML embedded at this path, found without regard to case as in a XAP.
        /// </summary>
        internal static XElement Find(Assembly assembly, string path)
        {
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, path.TrimStart('/'), StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw new InvalidOperationException("No XAML at " + path);
            using (var stream = assembly.GetManifestResourceStream(name))
                return XDocument.Load(stream).Root;
        }

        internal static void Fill(FrameworkElement root, object target, XElement element)
        {
            Type type = target.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                EventInfo handler = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (name == "Name")
                    root.names[attribute.Value] = target;
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
                else if (property != null && property.CanWrite && property.PropertyType == typeof(string))
                    property.SetValue(target, attribute.Value);
            }
            foreach (var child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (!name.Contains('.'))
                {
                    ((UIElement)target).Add(Create(root, child));
                    continue;
                }
                // A property element, Owner.Property: attached ones and layout are built and let go.
                PropertyInfo property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                foreach (var item in child.Elements())
                {
                    if (name.EndsWith(".Resources"))
                    {
                        ((IDictionary)property.GetValue(target))[item.Attribute(X + "Key").Value] = Convert.ChangeType(item.Value, TypeOf(item));
                        continue;
                    }
                    object value = Create(root, item);
                    if (property == null)
                        continue;
                    var list = property.GetValue(target) as IList;
                    if (list != null)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        static object Create(FrameworkElement root, XElement element)
        {
            object value = Activator.CreateInstance(TypeOf(element));
            Fill(root, value, element);
            return value;
        }

        static Type TypeOf(XElement element)
        {
            string ns = element.Name.NamespaceName, name = element.Name.LocalName;
            Assembly stubs = typeof(Application).Assembly;
            if (!ns.StartsWith("clr-namespace:"))
                return stubs.GetType("System.Windows.Controls." + name) ?? stubs.GetType("System.Windows.Media." + name, true);
            ns = ns.Substring(14).Split(';')[0] + ".";
            return stubs.GetType(ns + name) ?? Type.GetType(ns + name, true);
        }
    }
}
