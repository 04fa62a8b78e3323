using System;
using System.IO;

namespace SPAInternal
{
    /// <summary>
    /// Appends timestamped lines to a log file, skipping lines below the level the log was made with.
    /// </summary>
    public class SPLog
    {
        /// <summary>
        /// Where the log file lives; it is created on first write.
        /// </summary>
        private string fileName;
        private LogType level;

        /// <summary>
        /// Logs to SPA.log in the given folder, or to the given file when the path is not a folder.
        /// </summary>
        public SPLog(string path, LogType level)
        {
            // An existing folder gets SPA.log inside it; any other path is used as the file name.
            this.fileName = Directory.Exists(path) ? Path.Combine(path, "SPA.log") : path;
            this.level = level;
        }

        public SPLog(string folder, string fileName, LogType level)
        {
            this.fileName = Path.Combine(folder, fileName);
            this.level = level;
        }

        public void WriteLogLine(LogType type, string message)
        {
            // Off drops everything. Otherwise, types ordered below the level are dropped, by enum
            // order.
            if (level == LogType.Off || type < level)
            {
                return;
            }
            // Each line reopens and appends to the file, as "yyyy-MM-dd HH:mm:ss Type: message".
            File.AppendAllText(this.fileName, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine));
        }
    }
}
