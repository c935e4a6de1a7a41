// Stands in for the SOMA ad viewer, an ad service that is not rebuilt here: no network and no ads,
// only its starting, stopping and taps.
using System;
using System.Windows;

namespace SOMAWP7
{
    public delegate void AdErrorEventHandler(object sender, string ErrorCode, string ErrorDescription);

    public class SomaAdViewer : FrameworkElement
    {
        public int Adspace { get; set; }
        public int Pub { get; set; }
        public event EventHandler AdClick;
        public event AdErrorEventHandler AdError;

        public void StartAds()
        {
            Console.WriteLine("[ad] started");
        }

        public void StopAds()
        {
            Console.WriteLine("[ad] stopped");
        }

        internal override void OnTap()
        {
            if (AdClick != null)
                AdClick(this, EventArgs.Empty);
        }
    }
}
