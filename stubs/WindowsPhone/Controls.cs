// Stands in for the Windows Phone SDK (Silverlight's controls, media, navigation and settings) so the
// app runs off the phone. Layout and look are kept only as far as the app's code sets them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public SolidColorBrush Background { get; set; }

        internal override void Add(object child)
        {
            Children.Add((UIElement)child);
        }

        internal override IEnumerable<UIElement> Elements()
        {
            return Children;
        }
    }

    public class Canvas : Panel
    {
        /// <summary>
        /// Does nothing here; Silverlight stores the value as the element's Canvas.Top attached
        /// property, which places the element on the canvas.
        /// </summary>
        public static void SetTop(UIElement element, double length)
        {
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public UIElement Content { get; set; }

        internal override void Add(object child)
        {
            Content = (UIElement)child;
        }

        internal override IEnumerable<UIElement> Elements()
        {
            return Content == null ? Enumerable.Empty<UIElement>() : new[] { Content };
        }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public TextAlignment TextAlignment { get; set; }
        public double FontSize { get; set; }
        public SolidColorBrush Foreground { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
    }

    public class RowDefinition
    {
    }

    public class ColumnDefinition
    {
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
    }

    public static class Colors
    {
        public static Color White
        {
            get { return new Color { A = 255, R = 255, G = 255, B = 255 }; }
        }
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class Transform
    {
    }

    public class PlaneProjection
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class WriteableBitmap
    {
        internal readonly UIElement element;

        public WriteableBitmap(UIElement element, Transform transform)
        {
            // Only keeps the element for SaveJpeg; the transform is ignored and nothing is drawn,
            // where Silverlight renders the element with the transform into the bitmap.
            this.element = element;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// With no renderer, the image holds the texts it would draw, a line each.
        /// </summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            // Width, height, orientation and quality are ignored; the SDK's SaveJpeg encodes a
            // JPEG of the given size and quality.
            var writer = new StreamWriter(targetStream);
            foreach (var text in bitmap.element.Tree().OfType<TextBlock>())
                writer.WriteLine(text.Text);
            writer.Flush();
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    /// <summary>
    /// Has only New and Back, where Silverlight's NavigationMode also has Forward and Refresh.
    /// </summary>
    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationMode NavigationMode { get; internal set; }
    }

    /// <summary>
    /// Has no Cancel property, so a page cannot stop a navigation as it can on the phone.
    /// </summary>
    public class NavigatingCancelEventArgs : EventArgs
    {
    }

    public class NavigationContext
    {
        internal NavigationContext(string query)
        {
            QueryString = query.Split('&').Where(pair => pair != "").Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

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
}

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The app's settings, kept in memory for the phone's session.
    /// </summary>
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            bool found = base.TryGetValue(key, out stored);
            value = found ? (T)stored : default(T);
            return found;
        }
    }
}

// Namespaces that the pages' using lines name and whose types they do not use.
namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
    }
}

namespace Microsoft.Devices
{
    public class VibrateController
    {
    }
}
