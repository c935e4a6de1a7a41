/*
 * Opens the phone's airplane-mode settings as soon as the page is built, then creates an XNA Game
 * and calls its Exit, all before InitializeComponent runs.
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
    public partial class AirplaneModePage : PhoneApplicationPage
    {
        public AirplaneModePage()
        {
            ConnectionSettingsTask task = new ConnectionSettingsTask();
            task.ConnectionSettingsType = ConnectionSettingsType.AirplaneMode;
            task.Show();

            // The Game object is made only so that Exit can be called; the page uses it nowhere
            // else.
            Game game = new Game();
            game.Exit();
            InitializeComponent();
        }
    }
}
