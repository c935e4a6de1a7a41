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
    }
}
