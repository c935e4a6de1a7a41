/*
 * Checks what a fresh start prints on the main page and what its first visit stores and schedules.
 */
using System;
using Xunit;

namespace QuickSwitch.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensMainPageWithTodaysDate()
        {
            string printed = new Phone().Run("show");

            DateTime today = DateTime.Now;
            Assert.Contains("/MainPage.xaml\n", printed);
            Assert.Contains("tbDate: " + today.ToString("yyyy年MM月") + "\n", printed);
            Assert.Contains("tbDay: " + today.Day + "\n", printed);
            Assert.Contains("tbWeekDay: " + today.DayOfWeek + "\n", printed);
        }

        [Fact]
        public void FirstVisitStoresSmsDefaultsAndRegistersTheAgentOnce()
        {
            var phone = new Phone();
            // The due line is counted once across the main page being shown twice, so returning
            // from About does not register the agent again.
            string printed = phone.Run("menu 关于", "back", "agent");

            Assert.Equal("10086", phone.Settings["YuerTo"]);
            Assert.Equal("ye", phone.Settings["YuerBody"]);
            Assert.Equal("10086", phone.Settings["LiuliangTo"]);
            Assert.Equal("cxtc", phone.Settings["LiuliangBody"]);
            Assert.Equal(1, Phone.Count(printed, "[agent] dateUpdate due in 00:01:00"));
            Assert.Equal(1, Phone.Count(printed, "[agent] complete"));
        }
    }
}
