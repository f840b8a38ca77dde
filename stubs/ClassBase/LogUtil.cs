// Stands in for LogUtil of the host vision program's SDK (ClassBase): the plug-in's log, written
// to the console (standard error).
using System;

namespace ClassBase
{
    public static class LogUtil
    {
        private static readonly object gate = new object();

        public static void Init(string path, object owner)
        {
        }

        public static void LogError(string message) => Write("ERROR", message);

        public static void LogResult(string message) => Write("RESULT", message);

        private static void Write(string kind, string message)
        {
            lock (gate)
            {
                Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{kind}] {message}");
            }
        }
    }
}
