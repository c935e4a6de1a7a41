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
    public partial class CellularPage : PhoneApplicationPage
    {
        ConnectionSettingsTask task;
        /// <summary>
        /// Opens the cellular settings on construction; the tile is refreshed when the user comes
        /// back from them.
        /// </summary>
        public CellularPage()
        {
            task = new ConnectionSettingsTask();
            task.ConnectionSettingsType = ConnectionSettingsType.Cellular;
            task.Show();
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The first arrival comes as the settings open, before the user has switched anything.
            if (e.NavigationMode == NavigationMode.New)
                return;
           string state="Off";
            if(DeviceNetworkInformation.IsCellularDataEnabled)
            {
                state = "On";
            }

            // The tile is found by the page name in its URI; if no such tile is pinned, tile is
            // null and Update throws.
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("CellularPage"));

            var data = new StandardTileData
            {
                BackgroundImage = new Uri("/Image/Cellular.png", UriKind.Relative),
                Title = state
            };

            tile.Update(data);

            // Exits without calling base.OnNavigatedTo.
            Game game = new Game();
            game.Exit();
        }
    }
}
