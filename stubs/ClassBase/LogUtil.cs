// Stands in for LogUtil of the host vision program's SDK (ClassBase): the plug-in's log. Lines go
// to the file named in Init, or to the console (standard error) when no file is named.
using System;
using System.IO;

namespace ClassBase
{
    public static class LogUtil
    {
        private static readonly object gate = new object();
        private static string logFile = string.Empty;

        public static void Init(string path, object owner)
        {
            lock (gate)
            {
                logFile = path ?? string.Empty;
            }
        }

        public static void LogError(string message) => Write("ERROR", message);

        public static void LogResult(string message) => Write("RESULT", message);

        private static void Write(string kind, string message)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{kind}] {message}";
            lock (gate)
            {
                if (logFile.Length > 0)
                {
                    string dir = Path.GetDirectoryName(Path.GetFullPath(logFile));
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
                else
                {
                    Console.Error.WriteLine(line);
                }
            }
        }
    }
}
