/*
 * Turns pinned tiles into music controls. A tile whose URI holds a NextMusic query key skips to
 * the next track and exits. The other MusicPage tile toggles on MediaPlayer.State. If music is
 * playing, it starts the song bundled under /Song. Otherwise it plays the phone's music library
 * shuffled and repeating. In each case the toggle tile's image and title are swapped to match.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace QuickSwitch
{
    public partial class MusicPage : PhoneApplicationPage
    {
        

        public MusicPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            string NextMusic;
            if (NavigationContext.QueryString.TryGetValue("NextMusic", out NextMusic))
            {
                // MoveNext works on whatever queue MediaPlayer already holds, and the app is then
                // exited without building any further state.
                MediaPlayer.MoveNext();
                Game game = new Game();
                game.Exit();
            }
            else
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    // The toggle tile is the one whose URI contains MusicPage but not NextMusic,
                    // so the skip tile keeps its own look; FirstOrDefault yields null when no such
                    // tile is pinned.
                    ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("MusicPage") && !x.NavigationUri.ToString().Contains("NextMusic"));

                    var data = new StandardTileData
                    {
                        BackgroundImage = new Uri("/Image/StartMusic.png", UriKind.Relative),
                        Title = "打开"
                    };

                    tile.Update(data);


                    // Playing this packaged song replaces the track that was playing.
                    Song song = Song.FromUri("00.mp3", new Uri("/Song/00.mp3", UriKind.Relative));
                   
                        MediaPlayer.Play(song);

                        MediaPlayer.Play(song);
                    
                }
                else
                {
                    // Uses the same URI test as the playing branch, so both branches update one
                    // tile.
                    ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("MusicPage") && !x.NavigationUri.ToString().Contains("NextMusic"));

                    var data = new StandardTileData
                    {
                        BackgroundImage = new Uri("/Image/StopMusic.png", UriKind.Relative),
                        Title = "关闭"
                    };

                    tile.Update(data);
                    MediaLibrary mediaLibrary = new MediaLibrary();
                    // Shuffle and repeat are set before Play, so the library keeps cycling in
                    // random order rather than stopping after one pass.
                    MediaPlayer.IsShuffled = true;
                    MediaPlayer.IsRepeating = true;
                    // Next(Count) gives a start index from 0 to Count-1; an empty library has no
                    // song to start at, so nothing is played.
                    if (mediaLibrary.Songs.Count > 0)
                        MediaPlayer.Play(mediaLibrary.Songs, App.ran.Next(mediaLibrary.Songs.Count));
                }
            }
            base.OnNavigatedTo(e);
        }
    }
}
