/*
 * Main page of a phone app that offers shortcuts to system connection settings, SMS balance
 * queries, music control and a date display, and lets the user pin each one as a Start tile. On
 * every navigation it loads four SMS settings from isolated storage, filling in defaults, shows
 * today's date, and registers a periodic background task once. Pinning code finds existing tiles
 * by a substring of their navigation URI, so each URI fragment also serves as that tile's
 * identity. The date tile uses a JPEG that MakePicture renders into shared isolated storage, and
 * the day drawn is written to a static field on ScheduledAgent.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DateUpdateScheduledTaskAgent;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;

namespace QuickSwitch
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// One settings task is reused by every connection canvas; each case sets
        /// ConnectionSettingsType right before Show, so the type from an earlier tap is never
        /// carried over.
        /// </summary>
        ConnectionSettingsTask task = new ConnectionSettingsTask();
        /// <summary>
        /// Shared by both SMS canvases, which set To and Body each time before Show.
        /// </summary>
        SmsComposeTask smsTask = new SmsComposeTask();
        /// <summary>
        /// Recipient and body for the two SMS shortcuts. OnNavigatedTo fills them from isolated
        /// storage and Canvas_Tap reads them, so they stay null until the page has been navigated
        /// to.
        /// </summary>
        string YuerTo;
        string YuerBody;
        string LiuliangTo;
        string LiuliangBody;
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            somaAd.AdError += somaAd_AdError;
            // The casts need both resources to exist as boxed ints.
            somaAd.Adspace = (int)Resources["AdSpaceID"];
            somaAd.Pub = (int)Resources["Pub"];
            if ((DateTime.Now - default(DateTime)).Days > 1)
                somaAd.StartAds();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Each key is read again on every navigation, so values saved under these keys while
            // away from the page are picked up on return. A missing key gets a default that is
            // both stored and assigned, so later reads find it.
            if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue("YuerTo", out YuerTo))
                IsolatedStorageSettings.ApplicationSettings["YuerTo"] = YuerTo = "10086";
            if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue("YuerBody", out YuerBody))
                IsolatedStorageSettings.ApplicationSettings["YuerBody"] = YuerBody = "ye";

            if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue("LiuliangTo", out LiuliangTo))
                IsolatedStorageSettings.ApplicationSettings["LiuliangTo"] = LiuliangTo = "10086";
            if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue("LiuliangBody", out LiuliangBody))
                IsolatedStorageSettings.ApplicationSettings["LiuliangBody"] = LiuliangBody = "cxtc";

            // Day is not zero-padded, and DayOfWeek.ToString gives the enum name rather than a
            // localized one.
            DateTime today = DateTime.Now;
            tbDate.Text = today.ToString("yyyy年MM月");
            tbDay.Text = today.Day.ToString();
            tbWeekDay.Text = today.DayOfWeek.ToString();

            // Registration happens only when no action named "dateUpdate" exists, so repeated
            // visits don't try to add it again.
            if (ScheduledActionService.Find("dateUpdate") == null)
            {
                PeriodicTask periodicTask = new PeriodicTask("dateUpdate");
                periodicTask.Description = "更新网络状态和日期";
                try
                {
                    ScheduledActionService.Add(periodicTask);
                    // This asks the scheduler to run the agent about one minute from now instead of
                    // waiting for its normal period. It runs only right after a fresh registration.
                    ScheduledActionService.LaunchForTest("dateUpdate", TimeSpan.FromMinutes(1));
                }
                catch (InvalidOperationException exception)
                {
                    // Only the disabled-agent failure is reported to the user. Any other
                    // InvalidOperationException is swallowed and the task stays unregistered, so
                    // the next navigation tries again.
                    if (exception.Message.Contains("BNS Error: The action is disabled"))
                    {
                        MessageBox.Show("后台代理已被用户禁用！,无法更新网络状态");
                    }
                }
                catch (SchedulerServiceException)
                {
                    // No User Action Required.
                }
            }
        }

        /// <summary>
        /// Shared handler for the pin menu items; the sender's Name picks the tile. Each case first
        /// searches ActiveTiles for its URI fragment, so a second pin shows a message instead of
        /// creating a duplicate.
        /// </summary>
        private void PinItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;

            string name = item.Name;
            // Only the Wi-Fi and cellular cases use a title. It becomes "On" from the current
            // radio state, so the title is a snapshot taken at pin time.
            string title = "Off";
            ShellTile tile;
            switch (name)
            {
                case "menuItemWifi":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("WifiPage"));

                    if (DeviceNetworkInformation.IsWiFiEnabled) title = "On";

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/wifi.png", UriKind.Relative), Title = title };

                        ShellTile.Create(new Uri("/NavigationPage/WifiPage.xaml", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemCellular":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("CellularPage"));

                    if (DeviceNetworkInformation.IsCellularDataEnabled) title = "On";

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/Cellular.png", UriKind.Relative), Title = title };

                        ShellTile.Create(new Uri("/NavigationPage/CellularPage.xaml", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemBluetooth":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("BluetoothPage"));
                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/Bluetooth.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/BluetoothPage.xaml", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemAirplaneMode":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("AirplaneModePage"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/AirPlaneMode.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/AirplaneModePage.xaml", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemFlashLight":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("FlashLightPage"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/FlashLight.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/FlashLightPage.xaml", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemYuer":
                    // The Yuer and Liuliang tiles open the same page and differ only in the Type
                    // query value, which is also what the lookup matches.
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("Type=Yuer"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/Yuer.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/NavigatedPage.xaml?Type=Yuer", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemLiuliang":
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("Type=Liuliang"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/Liuliang.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/NavigatedPage.xaml?Type=Liuliang", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemStartMusic":
                    // Matches only the start form of the music tile, which carries MusicControl;
                    // Music() searches more broadly.
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("MusicControl"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/StartMusic.png", UriKind.Relative), Title = "打开" };

                        ShellTile.Create(new Uri("/NavigationPage/MusicPage.xaml?MusicControl=true", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                case "menuItemNextMusic":
                    // Canvas_Tap and Music() also rely on the NextMusic fragment to tell this tile
                    // apart from the start/stop tile.
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("NextMusic"));

                    if (tile == null)
                    {
                        StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/NextMusic.png", UriKind.Relative) };

                        ShellTile.Create(new Uri("/NavigationPage/MusicPage.xaml?NextMusic=true", UriKind.Relative), standardTileData);
                    }
                    else
                        MessageBox.Show("磁贴已经存在：)");
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Handles taps on the page's canvases, again keyed by Name. Connection canvases open the
        /// matching system settings page. The NextMusic and DateTime canvases toggle a pinned tile,
        /// asking before they pin and before they delete. The SMS canvases confirm first, then open
        /// the composer pre-filled.
        /// </summary>
        private void Canvas_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Canvas item = sender as Canvas;
            string name = item.Name;
            switch (name)
            {
                case "cWifi":
                    task.ConnectionSettingsType = ConnectionSettingsType.WiFi;
                    task.Show();
                    break;
                case "cCellular":
                    task.ConnectionSettingsType = ConnectionSettingsType.Cellular;
                    task.Show();
                    break;
                case "cMusic":
                    Music();
                    break;
                case "cNextMusic":
                    // A variable declared in one case is in scope for the whole switch block, so
                    // cDateTime reuses this tile variable.
                    ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("NextMusic"));
                    if (tile == null)
                    {
                        if (MessageBox.Show("是否固定到【开始】屏幕？", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/NextMusic.png", UriKind.Relative) };

                            ShellTile.Create(new Uri("/NavigationPage/MusicPage.xaml?NextMusic=true", UriKind.Relative), standardTileData);
                        }
                    }
                    else if (MessageBox.Show("磁贴已经存在，是否删除？", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        tile.Delete();
                    break;
                case "cAirplaneMode":
                    task.ConnectionSettingsType = ConnectionSettingsType.AirplaneMode;
                    task.Show();
                    break;
                case "cBluetooth":
                    task.ConnectionSettingsType = ConnectionSettingsType.Bluetooth;
                    task.Show();
                    break;
                case "cYuer":
                    // The prompt shows the exact body and recipient that will be pre-filled; the
                    // composer still waits for the user to send.
                    string s = "发送 \"" + YuerBody + "\" 到 \"" + YuerTo + "\" 吗 \n";
                    if (MessageBox.Show(s, "查话费短信：", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        smsTask.Body = YuerBody;
                        smsTask.To = YuerTo;
                        smsTask.Show();
                    }
                    break;
                case "cLiuliang":
                    // Reuses the s declared in the cYuer case, since both cases share the switch
                    // block's scope.
                    s = "发送 \"" + LiuliangBody + "\" 到 \"" + LiuliangTo + "\" 吗 \n";
                    if (MessageBox.Show(s, "查流量短信：", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        smsTask.Body = LiuliangBody;
                        smsTask.To = LiuliangTo;
                        smsTask.Show();
                    }
                    break;
                case "cDateTime":
                    // Lowercase "datetime" matches the query of the URI created below,
                    // "/MainPage.xaml?datetime".
                    tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("datetime"));
                    if (tile == null)
                    {
                        if (MessageBox.Show("是否固定到【开始】屏幕？", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            // Must run before Create, because the tile background is the isostore
                            // JPEG this call writes. It also stores today's day in
                            // ScheduledAgent.day. If it throws, the exception leaves this handler
                            // and no tile is created.
                            MakePicture();
                            // The shell reads tile images from isolated storage only under
                            // Shared/ShellContent, addressed by an absolute isostore: URI.
                            StandardTileData standardTileData = new StandardTileData() { BackgroundImage = new Uri("isostore:/Shared/ShellContent/Tiles/datetime.jpg", UriKind.Absolute) };
                            ShellTile.Create(new Uri("/MainPage.xaml?datetime", UriKind.Relative), standardTileData);

                        }
                    }
                    else if (MessageBox.Show("磁贴已经存在，是否删除？", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        tile.Delete();
                        // Day numbers run from 1 to 31, so 0 can never match a drawn date and
                        // marks that no date tile image is current.
                        DateUpdateScheduledTaskAgent.ScheduledAgent.day = 0;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Pins a music tile after confirming. The tile's form depends on MediaPlayer.State at that
        /// moment: while playing it gets the stop image and a URI with no query; otherwise it gets
        /// the start image with MusicControl=true, matching the menu's start tile.
        /// </summary>
        void Music()
        {
            if (MessageBox.Show("是否固定到主屏幕 :)", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Either form of the music tile counts, so one pinned while music played is found too.
                ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("MusicPage") && !x.NavigationUri.ToString().Contains("NextMusic"));
                if (tile == null)
                {
                    ShellTileData standardTileData;
                    string navigationUri;
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/StopMusic.png", UriKind.Relative), Title = "关闭" };
                        navigationUri = "/NavigationPage/MusicPage.xaml";
                    }
                    else
                    {
                        standardTileData = new StandardTileData() { BackgroundImage = new Uri("/Image/StartMusic.png", UriKind.Relative), Title = "打开" };
                        navigationUri = "/NavigationPage/MusicPage.xaml?MusicControl=true";
                    }
                    ShellTile.Create(new Uri(navigationUri, UriKind.Relative), standardTileData);
                }
                else
                    MessageBox.Show("磁贴已经存在：)");
            }
        }

        /// <summary>
        /// Draws the date tile image off-screen. It builds a 173 by 173 canvas filled with the
        /// phone's accent brush and adds white month, day and week-day text. It then renders the
        /// canvas into a WriteableBitmap and saves it as datetime.jpg in the shared tile folder,
        /// which the date tile in Canvas_Tap points to.
        /// </summary>
        void MakePicture()
        {
            DateTime today = DateTime.Now;
            Canvas bt = new Canvas();
            bt.Background = Application.Current.Resources["PhoneAccentBrush"] as SolidColorBrush;
            // The canvas is never added to the visual tree, so it gets an explicit size here; the
            // bitmap is captured at this size.
            bt.Height = bt.Width = 173;

            // The week-day block is 161 wide and right aligned, which leaves 12 pixels of margin
            // at the right edge of the 173-pixel tile. The other two blocks span the full width,
            // left aligned.
            TextBlock tbDateMonth = new TextBlock() { Width = bt.Width, TextAlignment = TextAlignment.Left, FontSize = 28 },
                tbDay = new TextBlock() { Width = bt.Width, TextAlignment = TextAlignment.Left, FontSize = 75 },
                tbWeekDay = new TextBlock() { Width = 161, TextAlignment = TextAlignment.Right, FontSize = 25 };
            tbDateMonth.Foreground = tbDay.Foreground = tbWeekDay.Foreground = new SolidColorBrush(Colors.White);
            tbDateMonth.Text = today.ToString("yyyy年MM月");
            tbDay.Text = today.Day.ToString();
            // Set at the moment the image is drawn, so the stored value always matches the day
            // shown on the tile.
            DateUpdateScheduledTaskAgent.ScheduledAgent.day = today.Day;
            tbWeekDay.Text = today.DayOfWeek.ToString();
            // Offsets of 10, 45 and 130 stack the 28-point month line, the 75-point day number and
            // the 25-point week day within the 173-pixel height.
            Canvas.SetTop(tbDateMonth, 10);
            Canvas.SetTop(tbDay, 45);
            Canvas.SetTop(tbWeekDay, 130);

            bt.Children.Add(tbDateMonth);
            bt.Children.Add(tbDay);
            bt.Children.Add(tbWeekDay);
            // A null transform renders the canvas as laid out, with no scaling or offset.
            var bitmap = new WriteableBitmap(bt, null);
            var isStorage = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {
                const string relativeSavePath = "Shared/ShellContent/Tiles";
                string savePath = relativeSavePath + "/" + "datetime.jpg";

                // The folder is created the first time a date tile is pinned.
                if (!isStorage.DirectoryExists(relativeSavePath))
                {
                    isStorage.CreateDirectory(relativeSavePath);
                }

                // FileMode.Create replaces an existing datetime.jpg, so pinning again draws the
                // current date.
                using (var stream = isStorage.OpenFile(savePath, System.IO.FileMode.Create))
                {
                    // Width and height equal the canvas size, so no scaling happens; orientation 0
                    // and quality 100.
                    bitmap.SaveJpeg(stream, 173, 173, 0, 100);
                }

            }
            finally
            {
                // The store is disposed even when saving throws, and the exception still reaches
                // the caller.
                if (isStorage != null)
                {
                    isStorage.Dispose();
                }
            }

        }
        /// <summary>
        /// Matches on the visible Text, so renaming a menu item needs the case label here changed
        /// too.
        /// </summary>
        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationBarMenuItem menu = sender as ApplicationBarMenuItem;
            switch (menu.Text)
            {
                case "设置短信":
                    NavigationService.Navigate(new Uri("/SmsSettingPage.xaml", UriKind.Relative));
                    break;
                case "好评我":
                    MarketplaceReviewTask market = new MarketplaceReviewTask();
                    market.Show();
                    break;
                case "关于":
                    NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
                    break;
                default:
                    break;
            }
        }

        #region 广告

        private void somaAd_AdClick(object sender, EventArgs e)
        {
            // Records the click time under AdClickTime, then stops ads for this page instance.
            IsolatedStorageSettings.ApplicationSettings["AdClickTime"] = DateTime.Now;
            somaAd.StopAds();
        }

        private void somaAd_AdError(object sender, string ErrorCode, string ErrorDescription)
        {
            // Any ad error stops rotation; ads start again only when a new MainPage is
            // constructed.
            somaAd.StopAds();
        }
        #endregion

    }
}
