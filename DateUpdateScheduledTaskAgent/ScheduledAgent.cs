/*
 * A Windows Phone background agent that, when the "dateUpdate" task runs, refreshes pinned Wi-Fi
 * and cellular status tiles and, at most once per day, redraws a date image used as the background
 * of a pinned date tile. OnInvoke drives the work: UpdateTile sets the status tile titles, then
 * BackWork has CreateImage draw and save the image on the UI dispatcher, waits for it, and points
 * the date tile at the saved file. The static day field, written by CreateImage, is what stops the
 * image being redrawn within the same day. The task asks to be launched again after 30 minutes.
 */
namespace DateUpdateScheduledTaskAgent
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Microsoft.Phone.Scheduler;
    using Microsoft.Phone.Shell;
    using System.Windows.Controls;
    
    public class ScheduledAgent : ScheduledTaskAgent
    {

        /// <summary>
        /// Holds the day of the month (1 to 31) that CreateImage last drew. For example, if it
        /// holds 14, a run on the 14th skips BackWork and a run on the 15th redraws.
        /// </summary>
        public static int day = 0;
        /// <summary>
        /// Being static, this flag makes the constructor hook UnhandledException only once per
        /// process, even if several agent instances are created.
        /// </summary>
        private static volatile bool _classInitialized;
        /// <remarks>
        /// ScheduledAgent constructor, initializes the UnhandledException handler
        /// </remarks>
        public ScheduledAgent()
        {
            if (!_classInitialized)
            {
                _classInitialized = true;
                // Subscribe to the managed exception handler
                Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    // The subscription is queued to the UI thread, so it takes effect only after
                    // the constructor has returned.
                    Application.Current.UnhandledException += ScheduledAgent_UnhandledException;
                });
            }
        }

        /// Code to execute on Unhandled Exceptions
        private void ScheduledAgent_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Without a debugger attached, this handler does nothing and does not mark the
            // exception handled.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        /// <summary>
        /// スケジュールドタスクを実行する
        /// </summary>
        ///
        /// <param name="task">実行されているタスク</param>
        protected override void OnInvoke(ScheduledTask task)
        {

            // For any other task name no work is done, but NotifyComplete is still called.
            if (task.Name == "dateUpdate")
            {
                UpdateTile();
                // day starts at 0 in each agent process, and the app sets it back to 0 when it
                // deletes the date tile; at 0 the date image is drawn only while a date tile is
                // pinned.
                if (DateTime.Now.Day != day && (day != 0 || ShellTile.ActiveTiles.Any(x => x.NavigationUri.ToString().Contains("datetime"))))
                {
                    BackWork();
                }
                // Requests the same task again in 30 minutes, which repeats the tile updates.
                ScheduledActionService.LaunchForTest(task.Name, TimeSpan.FromMinutes(30));
            }

            NotifyComplete();
        }

        private void BackWork()
        {
            // CreateImage builds Canvas and TextBlock elements and a WriteableBitmap, so it is
            // queued on the UI dispatcher; the tile update below waits until the image is saved.
            var drawn = new System.Threading.ManualResetEvent(false);
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                CreateImage();
                drawn.Set();
            });
            // Blocks the agent thread until the image file is written, so the tile is never
            // pointed at an old or partly written file.
            drawn.WaitOne();
            // Set when any pinned tile's link equals navi exactly. This is stricter than the
            // Contains check in OnInvoke.
            bool isOn = false;
            // 日付のタイルへのリンク
            var navi = new Uri("/MainPage.xaml?datetime", UriKind.Relative);
            // 使用しているフォアグラウンドタイルのリストを取得
            foreach (var tile in ShellTile.ActiveTiles)
            {
                // 使用するタイルが該当するかを確認
                if (tile.NavigationUri == navi)
                {
                    isOn = true;
                    // The image path points to the same file that CreateImage writes under
                    // Shared/ShellContent, the isolated storage folder that tiles can read images
                    // from.
                    var Data = new StandardTileData()
                    {

                        BackgroundImage = new Uri(@"isostore:/Shared/ShellContent/Tiles/datetime.jpg", UriKind.Absolute)
                    };
                    // タイルを更新
                    tile.Update(Data);
                }
            }

            /*日付のタイルが存在しない場合は、
            タスクを削除する。*/
            if (!isOn)
            {
                // With no date tile pinned, the task is unregistered, so the agent stops running
                // until the task is added again.
                ScheduledActionService.Remove("dateUpdate");
            }
        }
        //日付の画像を作って保存する
        private void CreateImage()
        {
            // 日付
            DateTime date = DateTime.Now;
            // Width=Height=173を持つ仮想の画面
            // backのなかにmonthやらtimeやらを放り込む
            var back = new Canvas()
            {
                // アクセントカラーを背景色にする
                Background = Application.Current.Resources["PhoneAccentBrush"] as System.Windows.Media.SolidColorBrush,
                // 仮想の画面は173*173
                Height = 173,
                Width = 173
            };
            // 年月が入ったTextBlock
            var month = new TextBlock()
            {
                // 横の長さは仮想の画面と同じ
                Width = 173
            };
            // 日(数字)が入ったTextBlock
            var time = new TextBlock()
            {
                Width = 173
            };
            // 曜日が入ったTextBlock
            var week = new TextBlock()
                            {
                                Width = 161
                            };
            // 年月と日を左寄せにする
            month.TextAlignment = time.TextAlignment = TextAlignment.Left;
            // 曜日を中央寄せにする
            week.TextAlignment = TextAlignment.Center;
            // 年月のフォントサイズを変更
            month.FontSize = 28;
            // 日は大きくしたい
            time.FontSize = 75;
            // 曜日は見やすいサイズに
            week.FontSize = 25;
            // White text on the accent-colour background.
            month.Foreground = time.Foreground = week.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            // The MM format pads the month to two digits, followed by the Japanese year and month
            // characters.
            month.Text = date.ToString("yyyy年MM月");
            // The day is not padded: 5 is drawn as "5", not "05".
            time.Text = date.Day.ToString();
            // Recording the day here is what makes OnInvoke skip redrawing until the date changes.
            day = date.Day;
            // DayOfWeek.ToString gives the enum name, such as "Monday", whatever the phone's
            // language.
            week.Text = date.DayOfWeek.ToString();
            // These are vertical offsets inside the 173-pixel canvas. The weekday block is 161
            // wide and centred, so it sits slightly left of the canvas centre.
            Canvas.SetTop(month, 10);
            Canvas.SetTop(time, 45);
            Canvas.SetTop(week, 130);
            back.Children.Add(month);
            back.Children.Add(time);
            back.Children.Add(week);
            // Renders the canvas and its three text blocks into a bitmap, with no transform.
            var wb = new WriteableBitmap(back, null);
            using (var ISF = IsolatedStorageFile.GetUserStoreForApplication())
            {
                var dir = "Shared/ShellContent/Tiles";
                var path = dir + "/datetime.jpg";
                // The folder is created first because opening a file in a missing folder fails.
                if (!ISF.DirectoryExists(dir))
                {
                    ISF.CreateDirectory(dir);
                }
                // FileMode.Create replaces the previous day's image.
                using (var iss = ISF.OpenFile(path, FileMode.Create))
                {
                    // Saves the image at 173×173 pixels, orientation 0 and quality 100.
                    wb.SaveJpeg(iss, 173, 173, 0, 100);
                }
            }
        }

        /// <summary>
        /// Sets the title of each pinned Wi-Fi or cellular tile to On or Off. One StandardTileData
        /// is reused for all of them, and only its Title changes between updates.
        /// </summary>
        private void UpdateTile()
        {
            // Defaults to "Off" and becomes "On" only when the device reports the radio as
            // enabled.
            string wifiState = "Off";
            if (Microsoft.Phone.Net.NetworkInformation.DeviceNetworkInformation.IsWiFiEnabled)
            {
                wifiState = "On";
            }
            string cellularState = "Off";
            if (Microsoft.Phone.Net.NetworkInformation.DeviceNetworkInformation.IsCellularDataEnabled)
            {
                cellularState = "On";
            }

            // 接続情報タイルへのリンク
            var wifiNavi = new Uri("/NavigationPage/WifiPage.xaml", UriKind.Relative);
            // 接続情報タイルへのリンク
            var cellularNavi = new Uri("/NavigationPage/CellularPage.xaml", UriKind.Relative);
            // タイルのデータを作る
            var Data = new StandardTileData();
            // 使用しているフォアグラウンドタイルのリストを取得
            foreach (var tile in ShellTile.ActiveTiles)
            {
                // 使用するタイルが該当するかを確認
                if (tile.NavigationUri == wifiNavi)
                {
                    Data.Title = wifiState;
                    // タイルを更新
                    tile.Update(Data);
                }
                else if (tile.NavigationUri == cellularNavi)
                {
                    Data.Title = cellularState;
                    // タイルを更新
                    tile.Update(Data);
                }
            }
        }
    }
}
