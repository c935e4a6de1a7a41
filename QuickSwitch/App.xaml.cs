using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace QuickSwitch
{
    public class App : Application
    {
        /// <summary>
        /// The app's one Random; MusicPage picks the first song of the library with it.
        /// </summary>
        public static Random ran = new Random();

        /// <summary>
        /// The frame that the phone navigates.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            RootFrame = new PhoneApplicationFrame();
        }
    }
}
