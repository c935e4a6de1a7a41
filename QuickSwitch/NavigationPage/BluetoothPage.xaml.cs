/*
 * Opens the Bluetooth settings when the page is constructed, then calls Exit on a newly made XNA
 * Game, both before InitializeComponent builds the page's UI.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;

namespace QuickSwitch
{
    public partial class BluetoothPage : PhoneApplicationPage
    {
        public BluetoothPage()
        {

            
            ConnectionSettingsTask task = new ConnectionSettingsTask();
            task.ConnectionSettingsType = ConnectionSettingsType.Bluetooth;
            task.Show();
            // The Game instance serves only this Exit call; nothing else in the page touches it.
            Game game = new Game();
            game.Exit();
            InitializeComponent();
        }
    }
}
