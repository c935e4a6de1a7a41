/*
 * Lets the user edit two SMS presets, each a recipient and a body, for Yuer and Liuliang, kept in
 * isolated-storage application settings. Each arrival fills four text boxes from the stored
 * values, or from built-in defaults for any missing key. Each departure writes all four boxes
 * back, so edits persist on leaving, with no separate save step. NavigatedPage reads these same
 * four keys when a pinned SMS tile opens.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Resources;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Microsoft.Phone.Shell;
using Microsoft.Devices;
using System.Windows.Navigation;
using Microsoft.Phone.Net.NetworkInformation;

using Microsoft.Phone.Tasks;

namespace QuickSwitch
{
    public partial class SmsSettingPage : PhoneApplicationPage
    {

        public SmsSettingPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            IsolatedStorageSettings ApplicationSettings = IsolatedStorageSettings.ApplicationSettings;
            string YuerTo = "";
            // When the key is absent, TryGetValue returns false and the default below is used; a
            // stored value, even an empty string, is shown as it is.
            if (!ApplicationSettings.TryGetValue("YuerTo", out YuerTo))
            {
                
                YuerTo = "10086";
              
            }

            string YuerBody = "";
            if (!ApplicationSettings.TryGetValue("YuerBody", out YuerBody))
            {
               
                YuerBody = "ye";
              
            }

            string LiuliangTo = "";
            if (!ApplicationSettings.TryGetValue("LiuliangTo", out LiuliangTo))
            {
             
                LiuliangTo = "10086";
               
            }

            string LiuliangBody = "";
            if (!ApplicationSettings.TryGetValue("LiuliangBody", out LiuliangBody))
            {
               
                LiuliangBody = "cxtc";
               
            }

            

            // Defaults only appear in the boxes here and are not yet stored.
            tbYuerTo.Text = YuerTo;
            tbYuerBody.Text = YuerBody;
            tbLiuliangTo.Text = LiuliangTo;
            tbLiuliangBody.Text = LiuliangBody;

        }
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

            IsolatedStorageSettings ApplicationSettings = IsolatedStorageSettings.ApplicationSettings;
            // All four keys are written even if unchanged, so defaults shown on a first visit
            // become stored values once the user leaves the page.
            ApplicationSettings["YuerTo"] = tbYuerTo.Text;
            ApplicationSettings["YuerBody"] = tbYuerBody.Text;
            ApplicationSettings["LiuliangTo"] = tbLiuliangTo.Text;
            ApplicationSettings["LiuliangBody"] = tbLiuliangBody.Text;


        }

    }
}
