// Stand-in for the maker's Bis.Core library, which is not to be had here: the logger that the licence manager writes to.
using System;
using System.IO;

namespace Bis.Core
{
    public sealed class BisLogger
    {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "BisLogger.log");

        private readonly object gate = new object();
        private StreamWriter writer;

        public static BisLogger Instance { get; } = new BisLogger();

        public void WriteNormal(string format, params object[] args) => Write("Normal", format, args);

        public void WriteError(string format, params object[] args) => Write("Error", format, args);

        public void CloseDebugger()
        {
            lock (gate)
            {
                writer?.Dispose();
                writer = null;
            }
        }

        private void Write(string level, string format, object[] args)
        {
            lock (gate)
            {
                if (writer == null) writer = new StreamWriter(LogFile, true) { AutoFlush = true };
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, string.Format(format, args));
            }
        }
    }
}
