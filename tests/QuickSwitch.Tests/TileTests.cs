/*
 * Pins tiles from the menu or squares, then starts the shell on a tile's page path to check what
 * that launch does: it opens settings, updates the tile's text and image, plays music or composes
 * an SMS, and then exits. Each test matches the printed trace in order.
 */
using System;
using Xunit;

namespace QuickSwitch.Tests
{
    public class TileTests
    {
        [Fact]
        public void WifiAndCellularTilesOpenTheirSettingsAndShowTheRadio()
        {
            // Each radio is switched while its settings are open, so the update printed on back
            // shows the new state before the exit.
            string printed = new Phone().Run("click menuItemWifi", "click menuItemCellular",
                "start /NavigationPage/WifiPage.xaml", "wifi on", "back", "start /NavigationPage/WifiPage.xaml", "wifi off", "back",
                "start /NavigationPage/CellularPage.xaml", "cellular on", "back", "start /NavigationPage/CellularPage.xaml", "cellular off", "back");

            Assert.Contains("[settings] WiFi\n[tile] updated /NavigationPage/WifiPage.xaml On /Image/Wifi.png\n[exit]\n"
                + "[settings] WiFi\n[tile] updated /NavigationPage/WifiPage.xaml Off /Image/Wifi.png\n[exit]\n"
                + "[settings] Cellular\n[tile] updated /NavigationPage/CellularPage.xaml On /Image/Cellular.png\n[exit]\n"
                + "[settings] Cellular\n[tile] updated /NavigationPage/CellularPage.xaml Off /Image/Cellular.png\n[exit]\n", printed);
        }

        [Fact]
        public void AirplaneModeAndBluetoothTilesOpenTheirSettingsAndExit()
        {
            string printed = new Phone().Run("click menuItemAirplaneMode", "click menuItemBluetooth",
                "start /NavigationPage/AirplaneModePage.xaml", "show", "start /NavigationPage/BluetoothPage.xaml", "show");

            // "the app is not running" after each exit shows that show finds no page once a
            // settings tile has exited.
            Assert.EndsWith("[settings] AirplaneMode\n[exit]\nthe app is not running\n[settings] Bluetooth\n[exit]\nthe app is not running\n", printed);
        }

        [Fact]
        public void MusicTilesToggleTheMusicAndMoveToTheNextSong()
        {
            string printed = new Phone().Run("tap cMusic", "ok", "tap cNextMusic", "ok",
                "start /NavigationPage/MusicPage.xaml?MusicControl=true", "start /NavigationPage/MusicPage.xaml?NextMusic=true",
                "start /NavigationPage/MusicPage.xaml?MusicControl=true");

            // Songs are matched as a, b or c rather than one fixed name, because the order played
            // is not asserted.
            Assert.Matches("\\[tile\\] updated /NavigationPage/MusicPage.xaml\\?MusicControl=true 关闭 /Image/StopMusic.png\n\\[music\\] playing [abc]\n"
                + "\\[music\\] playing [abc]\n\\[exit\\]\n"
                + "\\[tile\\] updated /NavigationPage/MusicPage.xaml\\?MusicControl=true 打开 /Image/StartMusic.png\n\\[music\\] playing 00.mp3\n", printed);

            // A phone with no music.
            var phone = new Phone();
            // Clearing PHONE_MUSIC after the constructor set it leaves the shell with no music,
            // and the toggle still updates the tile but prints nothing after it.
            Environment.SetEnvironmentVariable("PHONE_MUSIC", null);
            printed = phone.Run("click menuItemNextMusic", "tap cMusic", "ok", "start /NavigationPage/MusicPage.xaml?MusicControl=true");

            Assert.EndsWith("[tile] updated /NavigationPage/MusicPage.xaml?MusicControl=true 关闭 /Image/StopMusic.png\n", printed);
        }

        [Fact]
        public void SmsTilesComposeWithTheStoredQueryThenCloseOnReturn()
        {
            // The changed Liuliang number is saved on back, so the Liuliang tile sends to 10010
            // while Yuer keeps its default.
            string printed = new Phone().Run("menu 设置短信", "type tbLiuliangTo 10010", "back", "click menuItemYuer", "click menuItemLiuliang",
                "start /NavigationPage/NavigatedPage.xaml?Type=Yuer", "back", "start /NavigationPage/NavigatedPage.xaml?Type=Liuliang", "back");

            Assert.EndsWith("[sms] to 10086: ye\n[exit]\n[sms] to 10010: cxtc\n[exit]\n", printed);
        }
    }
}
