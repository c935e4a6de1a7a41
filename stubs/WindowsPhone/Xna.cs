// Stands in for XNA's Game and media player on Windows Phone so the app runs off the phone. The phone's
// music library is the folder of .mp3 files that the environment variable PHONE_MUSIC names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Microsoft.Xna.Framework
{
    public class Game
    {
        /// <summary>
        /// Closes the running app.
        /// </summary>
        public void Exit()
        {
            Application.Current.Close();
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused
    }

    public sealed class Song
    {
        public string Name { get; private set; }

        /// <summary>
        /// A song in the app's content.
        /// </summary>
        public static Song FromUri(string name, Uri uri)
        {
            return new Song { Name = name };
        }

        internal static Song FromFile(string path)
        {
            return new Song { Name = Path.GetFileNameWithoutExtension(path) };
        }
    }

    public sealed class SongCollection : List<Song>
    {
    }

    public class MediaLibrary
    {
        public SongCollection Songs
        {
            get
            {
                var songs = new SongCollection();
                string folder = Environment.GetEnvironmentVariable("PHONE_MUSIC");
                if (folder != null)
                    songs.AddRange(Directory.GetFiles(folder, "*.mp3").OrderBy(path => path).Select(Song.FromFile));
                return songs;
            }
        }
    }

    public static class MediaPlayer
    {
        static readonly Random random = new Random();
        static List<Song> queue = new List<Song>();
        static int index;

        public static MediaState State { get; private set; }
        public static bool IsShuffled { get; set; }
        public static bool IsRepeating { get; set; }

        public static void Play(Song song)
        {
            Play(new List<Song> { song }, 0);
        }

        public static void Play(SongCollection songs, int index)
        {
            Play((List<Song>)songs, index);
        }

        /// <summary>
        /// Moves to the next song of the queue: a random one when shuffled, the first again past the
        /// end when repeating.
        /// </summary>
        public static void MoveNext()
        {
            index = IsShuffled && queue.Count > 0 ? random.Next(queue.Count) : index + 1;
            if (index >= queue.Count && IsRepeating)
                index = 0;
            Start();
        }

        static void Play(List<Song> songs, int at)
        {
            if (at < 0 || at >= songs.Count)
                throw new ArgumentOutOfRangeException("index");
            queue = songs.ToList();
            index = at;
            Start();
        }

        static void Start()
        {
            State = index < queue.Count ? MediaState.Playing : MediaState.Stopped;
            if (State == MediaState.Playing)
                Console.WriteLine("[music] playing " + queue[index].Name);
        }
    }
}
