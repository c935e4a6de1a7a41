using System;
using System.Collections.Generic;
using Xunit;

namespace QuickSwitch.Tests
{
    public class AgentTests
    {
        [Fact]
        public void AgentShowsTheRadiosOnTheirTilesAndSchedulesItselfAgain()
        {
            string printed = new Phone().Run("cellular on", "click menuItemWifi", "click menuItemCellular", "wifi on", "cellular off", "agent");

            Assert.EndsWith("[tile] updated /NavigationPage/WifiPage.xaml On /Image/wifi.png\n[tile] updated /NavigationPage/CellularPage.xaml Off /Image/Cellular.png\n"
                + "[agent] dateUpdate due in 00:30:00\n[agent] complete\n", printed);
        }

        [Fact]
        public void AgentRedrawsTheDateTileWhenTheDayHasMovedOn()
        {
            var phone = new Phone();
            string printed = phone.Run(DayMovesOn(phone, "tap cDateTime", "ok"));

            DateTime today = DateTime.Now;
            Assert.Contains("[tile] updated /MainPage.xaml?datetime  isostore:/Shared/ShellContent/Tiles/datetime.jpg\n[agent] dateUpdate due in 00:30:00\n", printed);
            Assert.Equal(today.Day, phone.Day);
            Assert.Equal(new[] { today.ToString("yyyy年MM月"), today.Day.ToString(), today.DayOfWeek.ToString() }, Phone.DateImage());
        }

        [Fact]
        public void AgentRemovesItsTaskWithNoDateTile()
        {
            var phone = new Phone();
            string printed = phone.Run(DayMovesOn(phone, "tap cDateTime", "ok", "unpin /MainPage.xaml?datetime"));

            Assert.EndsWith("[tile] deleted /MainPage.xaml?datetime\n[agent] complete\n", printed);
            Assert.Equal(1, Phone.Count(printed, "[agent] complete"));
        }

        /// <summary>
        /// The lines, then the agent's day moved on, then the agent run twice.
        /// </summary>
        static IEnumerable<string> DayMovesOn(Phone phone, params string[] lines)
        {
            foreach (string line in lines)
                yield return line;
            phone.Day = DateTime.Now.Day % 28 + 1;
            yield return "agent";
            yield return "agent";
        }
    }
}
