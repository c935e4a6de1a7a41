using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Xna.Framework;

namespace QuickSwitch
{
    public partial class WifiPage : PhoneApplicationPage
    {
        /// <summary>
        /// Opens the Wi-Fi settings on construction; the tile is refreshed when the user comes back
        /// from them.
        /// </summary>
        public WifiPage()
        {
            ConnectionSettingsTask task = new ConnectionSettingsTask();
            task.ConnectionSettingsType = ConnectionSettingsType.WiFi;
            task.Show();
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The first arrival comes as the settings open, before the user has switched anything.
            if (e.NavigationMode == NavigationMode.New)
                return;
            string state = "Off";
            if (DeviceNetworkInformation.IsWiFiEnabled)
            {
                state = "On";
            }

            // Finds the tile whose URI contains "WifiPage"; if none is pinned, Update throws on
            // null.
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("WifiPage"));

            var data = new StandardTileData
            {
                BackgroundImage = new Uri("/Image/Wifi.png", UriKind.Relative),
                Title = state
            };

            tile.Update(data);

            Game game = new Game();
            game.Exit();
        }
    }
}
