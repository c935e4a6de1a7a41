/*
 * A page class whose constructor only runs InitializeComponent.
 */
using Microsoft.Phone.Controls;

namespace QuickSwitch
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
