using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace QuickSwitch
{
    public partial class NavigatedPage : PhoneApplicationPage
    {
        /// <summary>
        /// One compose task is kept for the page's lifetime and reused by whichever query type the
        /// URI names.
        /// </summary>
        SmsComposeTask task;
        /// <summary>
        /// Cleared after the first SMS is shown, so the next navigation to this page exits the app
        /// instead of composing again.
        /// </summary>
        bool isFirstVisit =true;

        public NavigatedPage()
        {
            task = new SmsComposeTask();
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Needs a query string and a first visit; any other arrival exits the app.
            if (NavigationContext.QueryString.Count > 0 && isFirstVisit)
            {
                // Reading "Type" throws if the query string has other keys but no "Type" entry.
                if (NavigationContext.QueryString["Type"] == "Yuer")
                {
                    // MainPage stores these keys, with their defaults, each time it opens, and these
                    // tiles are pinned from it, so the keys are there.
                    task.To = IsolatedStorageSettings.ApplicationSettings["YuerTo"] as string;
                    task.Body = IsolatedStorageSettings.ApplicationSettings["YuerBody"] as string;
                    task.Show();
                }
                else if (NavigationContext.QueryString["Type"] == "Liuliang")
                {
                    task.To = IsolatedStorageSettings.ApplicationSettings["LiuliangTo"] as string;
                    task.Body = IsolatedStorageSettings.ApplicationSettings["LiuliangBody"] as string;
                    task.Show();
                }
                isFirstVisit = false;

            }
            else
            {
                // Creating an XNA Game and calling Exit is how every page here closes the app.
                Game game = new Game();
                game.Exit();
            }
            base.OnNavigatedTo(e);
        }
    }
}
