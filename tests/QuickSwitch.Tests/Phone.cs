using System;
using System.Collections.Generic;
using System.IO;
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
