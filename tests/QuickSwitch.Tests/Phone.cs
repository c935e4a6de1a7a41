using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickSwitch.Tests
{
    /// <summary>
    /// A fresh phone: the shell, the app and the phone's stand-in loaded anew, so that no state is
    /// left from another test.
    /// </summary>
    class Phone : AssemblyLoadContext
    {
        static readonly string[] fresh = { "Phone", "QuickSwitch", "DateUpdateScheduledTaskAgent", "WindowsPhone" };

        public Phone()
        {
            // The phone's music: three songs, a, b and c.
            Environment.SetEnvironmentVariable("PHONE_MUSIC", Path.Combine(AppContext.BaseDirectory, "Music"));
        }

        /// <summary>
        /// The app's settings on this phone.
        /// </summary>
        public IDictionary Settings
        {
            get { return (IDictionary)Type("WindowsPhone", "System.IO.IsolatedStorage.IsolatedStorageSettings").GetProperty("ApplicationSettings").GetValue(null); }
        }

        /// <summary>
        /// The agent's day, the day of the month last drawn into the date image.
        /// </summary>
        public int Day
        {
            get { return (int)DayField.GetValue(null); }
            set { DayField.SetValue(null, value); }
        }

        FieldInfo DayField
        {
            get { return Type("DateUpdateScheduledTaskAgent", "DateUpdateScheduledTaskAgent.ScheduledAgent").GetField("day"); }
        }

        /// <summary>
        /// The lines of the date image in the app's isolated storage.
        /// </summary>
        public static string[] DateImage()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var reader = new StreamReader(store.OpenFile("Shared/ShellContent/Tiles/datetime.jpg", FileMode.Open)))
                return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// How many times the text was printed.
        /// </summary>
        public static int Count(string printed, string text)
        {
            return printed.Split(text).Length - 1;
        }

        Type Type(string assembly, string name)
        {
            return LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name, true);
        }

        protected override Assembly Load(AssemblyName name)
        {
            return fresh.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }

        /// <summary>
        /// Runs the shell on these input lines, read one at a time, and returns what it printed.
        /// </summary>
        public string Run(IEnumerable<string> lines)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            var printed = new StringWriter();
            Console.SetIn(new Lines(lines.GetEnumerator()));
            Console.SetOut(printed);
            try
            {
                LoadFromAssemblyName(new AssemblyName("Phone")).EntryPoint.Invoke(null, null);
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return printed.ToString();
        }

        public string Run(params string[] lines)
        {
            return Run((IEnumerable<string>)lines);
        }

        class Lines : TextReader
        {
            readonly IEnumerator<string> lines;

            public Lines(IEnumerator<string> lines)
            {
                this.lines = lines;
            }

            public override string ReadLine()
            {
                return lines.MoveNext() ? lines.Current : null;
            }
        }
    }
}
