/*
 * Drives a fresh Phone through shell input lines and checks what the background agent prints. It
 * covers the radio states the agent writes onto pinned tiles, the date tile it redraws once its
 * stored day differs from today, and its removal of its own task when no date tile is pinned.
 * DayMovesOn lets a test change the agent's day between the setup lines and the agent runs.
 */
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
            // Cellular is on before the tiles are pinned, then Wi-Fi goes on and cellular off, so
            // the tile text must follow the radios at the time the agent runs.
            string printed = new Phone().Run("cellular on", "click menuItemWifi", "click menuItemCellular", "wifi on", "cellular off", "agent");

            Assert.EndsWith("[tile] updated /NavigationPage/WifiPage.xaml On /Image/wifi.png\n[tile] updated /NavigationPage/CellularPage.xaml Off /Image/Cellular.png\n"
                + "[agent] dateUpdate due in 00:30:00\n[agent] complete\n", printed);
        }

        [Fact]
        public void AgentRedrawsTheDateTileWhenTheDayHasMovedOn()
        {
            // 0: the agent runs in a process of its own, where no day has been drawn yet.
            foreach (int day in new[] { DateTime.Now.Day % 28 + 1, 0 })
            {
                var phone = new Phone();
                string printed = phone.Run(DayMovesOn(phone, day, "tap cDateTime", "ok"));

                DateTime today = DateTime.Now;
                Assert.Contains("[tile] updated /MainPage.xaml?datetime  isostore:/Shared/ShellContent/Tiles/datetime.jpg\n[agent] dateUpdate due in 00:30:00\n", printed);
                Assert.Equal(today.Day, phone.Day);
                Assert.Equal(new[] { today.ToString("yyyy年MM月"), today.Day.ToString(), today.DayOfWeek.ToString() }, Phone.DateImage());
            }
        }

        [Fact]
        public void AgentRemovesItsTaskWithNoDateTile()
        {
            var phone = new Phone();
            string printed = phone.Run(DayMovesOn(phone, DateTime.Now.Day % 28 + 1, "tap cDateTime", "ok", "unpin /MainPage.xaml?datetime"));

            Assert.EndsWith("[tile] deleted /MainPage.xaml?datetime\n[agent] complete\n", printed);
            // Two agent runs but one completion line: after the first run deletes the tile, the
            // second run is expected to print no completion.
            Assert.Equal(1, Phone.Count(printed, "[agent] complete"));
        }

        /// <summary>
        /// The lines, then the agent's day set to this day, then the agent run twice.
        /// </summary>
        static IEnumerable<string> DayMovesOn(Phone phone, int day, params string[] lines)
        {
            foreach (string line in lines)
                yield return line;
            // The iterator is lazy, so this runs only when the shell asks for the next line, after
            // the date tile is pinned and before the first agent run.
            phone.Day = day;
            yield return "agent";
            yield return "agent";
        }
    }
}
