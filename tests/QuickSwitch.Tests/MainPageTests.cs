/*
 * Checks the main page's squares, pin menu, application bar, SMS settings and ad by feeding shell
 * lines to a fresh Phone and matching the printed trace. Squares that pin or send ask first, so
 * each tap is followed by an answer line such as ok or no. A second tap on a pinned tile either
 * reports that it already exists or asks to delete it, depending on the square.
 */
using System;
using Xunit;

namespace QuickSwitch.Tests
{
    public class MainPageTests
    {
        [Fact]
        public void SettingsSquaresOpenTheirSettings()
        {
            // Each back returns to the main page so the next square can be tapped, and the
            // assertion needs the four settings lines in this order.
            string printed = new Phone().Run("tap cWifi", "back", "tap cCellular", "back", "tap cAirplaneMode", "back", "tap cBluetooth");

            Assert.Contains("[settings] WiFi\n[settings] Cellular\n[settings] AirplaneMode\n[settings] Bluetooth\n", printed);
        }

        [Fact]
        public void SmsSquaresComposeTheQueryAfterOk()
        {
            // ok answers the confirmation prompt; the numbers and bodies sent are the defaults
            // stored on the first visit.
            string printed = new Phone().Run("tap cYuer", "ok", "back", "tap cLiuliang", "ok");

            Assert.Contains("发送 \"ye\" 到 \"10086\" 吗\n[sms] to 10086: ye\n", printed);
            Assert.Contains("发送 \"cxtc\" 到 \"10086\" 吗\n[sms] to 10086: cxtc\n", printed);
        }

        [Fact]
        public void MusicSquarePinsTheTileOfThePlayersState()
        {
            // The first tap and ok pin the tile and the second reports it exists. After launching
            // and unpinning it, two more taps pin and report again, so the message is counted
            // twice. The tiles listing must end with the stopped image.
            string printed = new Phone().Run("tap cMusic", "ok", "tap cMusic", "ok",
                "start /NavigationPage/MusicPage.xaml?MusicControl=true", "unpin /NavigationPage/MusicPage.xaml?MusicControl=true",
                "start", "tap cMusic", "ok", "tap cMusic", "ok", "tiles");

            Assert.Contains("[tile] pinned /NavigationPage/MusicPage.xaml?MusicControl=true 打开 /Image/StartMusic.png\n", printed);
            Assert.Equal(2, Phone.Count(printed, "磁贴已经存在：)"));
            Assert.EndsWith("\n/NavigationPage/MusicPage.xaml 关闭 /Image/StopMusic.png\n", printed);
        }

        [Fact]
        public void NextTrackSquarePinsThenDeletesItsTile()
        {
            // On the second tap the existing tile gives a delete prompt, and ok deletes it, so the
            // listing prints nothing after the delete line.
            string printed = new Phone().Run("tap cNextMusic", "ok", "tap cNextMusic", "ok", "tiles");

            Assert.Contains("[tile] pinned /NavigationPage/MusicPage.xaml?NextMusic=true  /Image/NextMusic.png\n", printed);
            Assert.EndsWith("[tile] deleted /NavigationPage/MusicPage.xaml?NextMusic=true\n", printed);
        }

        [Fact]
        public void DateSquareDrawsTheDateAndPinsItsTile()
        {
            var phone = new Phone();
            // The tile is pinned, launched and shown, and then the second tap and ok delete it.
            // Day staying 0 shows that drawing from the page leaves the agent's day alone.
            string printed = phone.Run("tap cDateTime", "ok", "start /MainPage.xaml?datetime", "show", "tap cDateTime", "ok", "tiles");

            DateTime today = DateTime.Now;
            Assert.Equal(new[] { today.ToString("yyyy年MM月"), today.Day.ToString(), today.DayOfWeek.ToString() }, Phone.DateImage());
            Assert.Contains("[tile] pinned /MainPage.xaml?datetime  isostore:/Shared/ShellContent/Tiles/datetime.jpg\n", printed);
            Assert.Contains("/MainPage.xaml?datetime\nPageTitle: QuickSwitch\n", printed);
            Assert.Contains("tbDay: " + today.Day + "\n", printed);
            Assert.EndsWith("[tile] deleted /MainPage.xaml?datetime\n", printed);
            Assert.Equal(0, phone.Day);
        }

        [Fact]
        public void PinMenuPinsEachTileOnce()
        {
            // Each item is clicked twice: the first click pins and the second prints the
            // already-exists message, giving eight of each.
            string[] items = { "Wifi", "Cellular", "Bluetooth", "AirplaneMode", "Yuer", "Liuliang", "StartMusic", "NextMusic" };
            var lines = new System.Collections.Generic.List<string> { "cellular on" };
            foreach (string item in items)
                lines.AddRange(new[] { "click menuItem" + item, "click menuItem" + item });
            lines.Add("tiles");
            string printed = new Phone().Run(lines);

            Assert.Equal(8, Phone.Count(printed, "[tile] pinned"));
            Assert.Equal(8, Phone.Count(printed, "[message] 磁贴已经存在：)"));
            Assert.DoesNotContain("[crash]", printed);
            // Only the Wi-Fi and cellular tiles carry On or Off, read from the radios when pinned;
            // cellular on at the start gives Off for Wi-Fi and On for cellular.
            Assert.Contains("\n/NavigationPage/WifiPage.xaml Off /Image/wifi.png\n/NavigationPage/CellularPage.xaml On /Image/Cellular.png\n"
                + "/NavigationPage/BluetoothPage.xaml  /Image/Bluetooth.png\n/NavigationPage/AirplaneModePage.xaml  /Image/AirPlaneMode.png\n"
                + "/NavigationPage/NavigatedPage.xaml?Type=Yuer  /Image/Yuer.png\n/NavigationPage/NavigatedPage.xaml?Type=Liuliang  /Image/Liuliang.png\n"
                + "/NavigationPage/MusicPage.xaml?MusicControl=true 打开 /Image/StartMusic.png\n/NavigationPage/MusicPage.xaml?NextMusic=true  /Image/NextMusic.png\n", printed);
        }

        [Fact]
        public void ApplicationBarOpensSmsSettingsReviewAndAbout()
        {
            // show prints the current page's path and fields. The final show after leaving About
            // proves that back returns to the main page.
            string printed = new Phone().Run("menu 设置短信", "show", "back", "menu 好评我", "back", "menu 关于", "show", "back", "show");

            Assert.Contains("/SmsSettingPage.xaml\nPageTitle: 短信设置\n", printed);
            Assert.Contains("[marketplace] review\n", printed);
            Assert.Contains("/AboutPage.xaml\nPageTitle: 关于\nApplicationTitle: QuickSwitch\n/MainPage.xaml\n", printed);
        }

        [Fact]
        public void SmsSettingsAreShownAndSavedOnLeaving()
        {
            var phone = new Phone();
            // A type line with no value empties the field, and leaving the page saves it.
            // LiuliangBody is therefore stored as empty, while the changed YuerTo is used by the
            // Yuer square.
            string printed = phone.Run("menu 设置短信", "show", "type tbYuerTo 10010", "type tbLiuliangBody", "back", "tap cYuer", "ok");

            Assert.Contains("tbYuerTo: 10086\ntbYuerBody: ye\ntextBlock2: 流量查询\ntbLiuliangTo: 10086\ntbLiuliangBody: cxtc\n", printed);
            Assert.Contains("[sms] to 10010: ye\n", printed);
            Assert.Equal("", phone.Settings["LiuliangBody"]);
        }

        [Fact]
        public void AdClickStoresItsTimeAndStopsTheAds()
        {
            var phone = new Phone();
            string printed = phone.Run("tap somaAd");

            Assert.StartsWith("[ad] started\n", printed);
            Assert.EndsWith("[ad] stopped\n", printed);
            Assert.IsType<DateTime>(phone.Settings["AdClickTime"]);
        }

        [Fact]
        public void CancelPinsDeletesOrComposesNothing()
        {
            // Every prompt is refused, with no or an empty line. The one pin comes from the menu
            // item, and refusing its delete prompt keeps that tile listed.
            string printed = new Phone().Run("tap cYuer", "no", "tap cLiuliang", "", "tap cMusic", "no", "tap cNextMusic", "no", "tap cDateTime", "no",
                "click menuItemNextMusic", "tap cNextMusic", "no", "tiles");

            Assert.DoesNotContain("[sms]", printed);
            Assert.Equal(1, Phone.Count(printed, "[tile] pinned"));
            Assert.DoesNotContain("[tile] deleted", printed);
            Assert.EndsWith("[message] 磁贴已经存在，是否删除？\n/NavigationPage/MusicPage.xaml?NextMusic=true  /Image/NextMusic.png\n", printed);
        }
    }
}
