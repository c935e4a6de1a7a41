// The phone shell: plays the phone's part so QuickSwitch runs off the phone. It starts the app as the
// phone does, then reads commands from standard input, one a line, and prints what happens.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using QuickSwitch;

namespace Phone
{
    public static class Program
    {
        static readonly XElement manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml")).Root;
        static App app;

        public static void Main()
        {
            // A fresh phone: the app's isolated storage starts empty.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
            Run("start");
            string line;
            while ((line = Console.ReadLine()) != null)
                Run(line.Trim());
        }

        static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3);
            string command = words[0], name = words.Length > 1 ? words[1] : "", text = words.Length > 2 ? words[2] : "";
            try
            {
                if (!OnPhone(command, name) && !OnApp(command, name, text, line.Substring(command.Length).Trim()))
                    Console.WriteLine("unknown command: " + line);
            }
            catch (Exception e)
            {
                Console.WriteLine("[crash] " + e.GetBaseException().Message);
                app.Crash();
            }
        }

        /// <summary>
        /// The commands that the phone answers itself, with or without the app running.
        /// </summary>
        static bool OnPhone(string command, string uri)
        {
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(t => t.NavigationUri.OriginalString == uri);
            switch (command)
            {
                case "start":
                    if (uri == "")
                        Start("/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value);
                    else if (tile != null)
                        Start(uri);
                    else
                        Console.WriteLine("no tile pinned at " + uri);
                    return true;
                case "unpin":
                    if (tile != null)
                        tile.Delete();
                    else
                        Console.WriteLine("no tile pinned at " + uri);
                    return true;
                case "tiles":
                    foreach (var pinned in ShellTile.ActiveTiles)
                        Console.WriteLine(pinned);
                    return true;
                case "agent":
                    XElement agent = manifest.Descendants("BackgroundServiceAgent").First();
                    Type type = Type.GetType(agent.Attribute("Type").Value + ", " + agent.Attribute("Source").Value, true);
                    // The agent runs here at once and only on this command, on a new instance for
                    // each registered scheduled task, where the phone starts agents on its own
                    // schedule.
                    foreach (var task in ScheduledActionService.registered.OfType<ScheduledTask>().ToList())
                        ((ScheduledTaskAgent)Activator.CreateInstance(type)).Invoke(task);
                    return true;
                case "wifi":
                    DeviceNetworkInformation.IsWiFiEnabled = uri == "on";
                    return true;
                case "cellular":
                    DeviceNetworkInformation.IsCellularDataEnabled = uri == "on";
                    return true;
                case "":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The commands that act on the running app's current page.
        /// </summary>
        static bool OnApp(string command, string name, string text, string rest)
        {
            if (!new[] { "show", "tap", "click", "menu", "type", "back" }.Contains(command))
                return false;
            if (app.IsClosed)
            {
                Console.WriteLine("the app is not running");
                return true;
            }
            var page = (PhoneApplicationPage)app.RootFrame.Content;
            object element = page.FindName(name);
            switch (command)
            {
                case "show":
                    Console.WriteLine(page.source);
                    foreach (FrameworkElement shown in page.Tree())
                    {
                        string shownText = shown is TextBlock ? ((TextBlock)shown).Text : shown is TextBox ? ((TextBox)shown).Text : null;
                        if (shownText != null)
                            Console.WriteLine(string.IsNullOrEmpty(shown.Name) ? shownText : shown.Name + ": " + shownText);
                    }
                    break;
                case "menu":
                    page.ApplicationBar.MenuItems.First(item => item.Text == rest).OnClick();
                    break;
                case "back":
                    if (Launcher.Away)
                    {
                        // Back from a task's screen returns to the app's current page.
                        Launcher.Away = false;
                        // Only the page's OnNavigatedTo runs on the way back; the phone also
                        // deactivates the app when a task's screen opens and activates it again on
                        // return.
                        page.OnNavigatedTo(new System.Windows.Navigation.NavigationEventArgs { NavigationMode = System.Windows.Navigation.NavigationMode.Back });
                    }
                    else if (app.RootFrame.CanGoBack)
                        app.RootFrame.GoBack();
                    else
                        app.Close();
                    break;
                default:
                    if (element == null)
                        Console.WriteLine("nothing named " + name);
                    else if (command == "tap")
                        ((UIElement)element).OnTap();
                    else if (command == "click")
                        ((MenuItem)element).OnClick();
                    else
                        ((TextBox)element).Text = text;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Starts the app anew at the URI, as the phone does from a tile.
        /// </summary>
        static void Start(string uri)
        {
            Launcher.Away = false;
            app = new App();
            app.RootFrame.Navigate(new Uri(uri, UriKind.Relative));
        }
    }
}
