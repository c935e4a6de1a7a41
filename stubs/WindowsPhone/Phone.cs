// Stands in for the Windows Phone SDK (Microsoft.Phone and the toolkit's context menu) so the app runs
// off the phone. What the phone would show is printed as one line on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        internal Uri source;
        public NavigationContext NavigationContext { get; internal set; }
        public NavigationService NavigationService { get; internal set; }
        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> back = new Stack<PhoneApplicationPage>();

        public bool CanGoBack
        {
            get { return back.Count > 0; }
        }

        /// <summary>
        /// Opens the page whose XAML is at the URI's path, with the URI's query.
        /// </summary>
        public bool Navigate(Uri source)
        {
            // Navigation finishes within this call: the leaving page's OnNavigatingFrom and
            // OnNavigatedFrom and the new page's OnNavigatedTo all run before it returns, where on
            // the phone Navigate only starts navigation and these run later.
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            var app = Application.Current.GetType().Assembly;
            XElement xaml = System.Windows.Xaml.Find(app, parts[0]);
            var left = Content as PhoneApplicationPage;
            if (left != null)
                left.OnNavigatingFrom(new NavigatingCancelEventArgs());
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(xaml.Attribute(System.Windows.Xaml.X + "Class").Value, true));
            page.source = source;
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : "");
            if (left != null)
            {
                left.OnNavigatedFrom(new NavigationEventArgs());
                back.Push(left);
            }
            Content = page;
            page.OnNavigatedTo(new NavigationEventArgs());
            return true;
        }

        public void GoBack()
        {
            var left = (PhoneApplicationPage)Content;
            left.OnNavigatingFrom(new NavigatingCancelEventArgs());
            left.OnNavigatedFrom(new NavigationEventArgs());
            Content = back.Pop();
            ((PhoneApplicationPage)Content).OnNavigatedTo(new NavigationEventArgs { NavigationMode = NavigationMode.Back });
        }
    }

    public class ContextMenu : FrameworkElement
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        internal override void Add(object child)
        {
            Items.Add((MenuItem)child);
        }
    }

    /// <summary>
    /// Named by the XAML, whose context menus need no keeping beyond their items' names.
    /// </summary>
    public static class ContextMenuService
    {
    }

    public class MenuItem : FrameworkElement
    {
        public string Header { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
    }

    public class ShellTile
    {
        static readonly List<ShellTile> pinned = new List<ShellTile>();
        internal string Title;
        internal Uri BackgroundImage;

        /// <summary>
        /// The pinned tiles.
        /// </summary>
        public static IEnumerable<ShellTile> ActiveTiles
        {
            // Only tiles made by Create are listed; on the phone ActiveTiles always starts with
            // the app's primary tile, pinned or not.
            get { return pinned.ToArray(); }
        }

        public Uri NavigationUri { get; private set; }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            if (pinned.Any(tile => tile.NavigationUri.OriginalString == navigationUri.OriginalString))
                throw new InvalidOperationException("A tile with this URI is pinned already");
            // Pinning leaves the app on its page; on the phone creating a tile takes the user to
            // the start screen and away from the app.
            var created = new ShellTile { NavigationUri = navigationUri };
            pinned.Add(created);
            created.Set(initialData, "pinned");
        }

        public void Update(ShellTileData data)
        {
            Set(data, "updated");
        }

        public void Delete()
        {
            pinned.Remove(this);
            Console.WriteLine("[tile] deleted " + NavigationUri);
        }

        /// <summary>
        /// Takes the title and the background image that the data sets.
        /// </summary>
        void Set(ShellTileData data, string done)
        {
            var standard = data as StandardTileData;
            Title = data.Title ?? Title;
            BackgroundImage = standard != null && standard.BackgroundImage != null ? standard.BackgroundImage : BackgroundImage;
            Console.WriteLine("[tile] " + done + " " + this);
        }

        /// <summary>
        /// The tile as the start screen shows it: URI, title, background image.
        /// </summary>
        public override string ToString()
        {
            return NavigationUri + " " + Title + " " + BackgroundImage;
        }
    }

    public class ApplicationBar
    {
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public static class SystemTray
    {
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// A task's screen takes the phone away from the app until the back key.
    /// </summary>
    internal static class Launcher
    {
        internal static bool Away;

        internal static void Show(string screen)
        {
            Console.WriteLine(screen);
            Away = true;
        }
    }

    public enum ConnectionSettingsType
    {
        WiFi,
        Bluetooth,
        Cellular,
        AirplaneMode
    }

    public class ConnectionSettingsTask
    {
        public ConnectionSettingsType ConnectionSettingsType { get; set; }

        public void Show()
        {
            Launcher.Show("[settings] " + ConnectionSettingsType);
        }
    }

    public class SmsComposeTask
    {
        public string To { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            Launcher.Show("[sms] to " + To + ": " + Body);
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Launcher.Show("[marketplace] review");
        }
    }
}

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public abstract class ScheduledTask : ScheduledAction
    {
        protected ScheduledTask(string name)
            : base(name)
        {
        }

        public string Description { get; set; }
    }

    public sealed class PeriodicTask : ScheduledTask
    {
        public PeriodicTask(string name)
            : base(name)
        {
        }
    }

    public class SchedulerServiceException : Exception
    {
    }

    public static class ScheduledActionService
    {
        internal static readonly List<ScheduledAction> registered = new List<ScheduledAction>();

        public static void Add(ScheduledAction action)
        {
            // A PeriodicTask with no Description is accepted here, where the phone's Add throws
            // for one.
            if (Find(action.Name) != null)
                throw new InvalidOperationException("An action named " + action.Name + " is registered already");
            registered.Add(action);
        }

        public static ScheduledAction Find(string name)
        {
            return registered.FirstOrDefault(action => action.Name == name);
        }

        public static void Remove(string name)
        {
            registered.Remove(Find(name));
        }

        /// <summary>
        /// Records that the agent is due for a registered task.
        /// </summary>
        public static void LaunchForTest(string name, TimeSpan delay)
        {
            // Nothing runs after the delay: the agent runs only on the shell's agent command,
            // where the phone launches it once the delay has passed.
            if (Find(name) != null)
                Console.WriteLine("[agent] " + name + " due in " + delay);
        }
    }

    public abstract class BackgroundAgent
    {
        protected void NotifyComplete()
        {
            // Prints only; on the phone NotifyComplete tells the system that the agent has
            // finished its work.
            Console.WriteLine("[agent] complete");
        }
    }

    public abstract class ScheduledTaskAgent : BackgroundAgent
    {
        protected abstract void OnInvoke(ScheduledTask task);

        internal void Invoke(ScheduledTask task)
        {
            OnInvoke(task);
        }
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    /// <summary>
    /// The device's radios, which the phone shell switches.
    /// </summary>
    public static class DeviceNetworkInformation
    {
        public static bool IsWiFiEnabled { get; internal set; }
        public static bool IsCellularDataEnabled { get; internal set; }
    }
}
