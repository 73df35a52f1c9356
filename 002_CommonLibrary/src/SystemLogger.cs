/*
 * Writes timestamped text log entries, either a title and content or an exception's details, into
 * per-day, per-type folders under the configured log path. Every public Write overload ends in one
 * of the two private WriteLog methods. Each one holds a shared lock, checks the entry's type
 * against the configured levels, asks GetOrCreateFileName for the file to use, and appends a block
 * that ends with a separator line. The static fields read SystemConfig once, when the class is
 * first used.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Interface;

namespace CommonLibrary
{
    class SystemLogger
    {
        private static long logSize = SystemConfig.Instance.LogfileSize;
        private static string levels = "";
        /// <summary>
        /// Trailing backslashes are trimmed so exactly one separator comes before the UILog folder.
        /// </summary>
        private static string logFilePath = SystemConfig.Instance.LogFilePath.TrimEnd('\\') + @"\UILog\";
        private static string MainAppVer = Application.ProductVersion;
        /// <summary>
        /// Shared by both WriteLog methods, so every write in this process goes through one lock.
        /// </summary>
        private static readonly object _lockObj = new object();

        #region "Methods Implement"
        /// <summary>
        /// Entries without an explicit type are logged as Custom, which passes only if the level
        /// string contains "4".
        /// </summary>
        public static void Write(string content, string title)
        {
            SystemLogger.Write(LogType.Custom, content, title);
        }

        public static void Write(LogType type, string content, string title)
        {
            SystemLogger.WriteLog(type, content, title);
        }

        private static void WriteLog(LogType type, string content, string title)
        {
            // Choosing the file and appending both happen under the lock, so two threads in this
            // process cannot interleave lines or both decide to start the same new rollover file.
            lock (_lockObj)
            {
                // Filtered-out types return before any folder or file is touched.
                if (CheckLogLevel(type) == false)
                {
                    return;
                }
                FileStream fileStream = null;
                StreamWriter sw = null;
                try
                {
                    // The folder is the log path, then UILog, then the current yyyyMMdd date, then
                    // the type name, for example ...\UILog\yyyyMMdd\Warn\.
                    string filePath = logFilePath + DateTime.Now.ToString("yyyyMMdd") + @"\" + type.ToString() + @"\";
                    string fileName;
                    GetOrCreateFileName(filePath, out fileName);
                    // Opening with OpenOrCreate creates the file if it is missing. It is closed
                    // again so the StreamWriter can reopen it in append mode.
                    fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    fileStream.Close();
                    sw = new StreamWriter(fileName, true);

                    sw.WriteLine("Title         : " + title);
                    sw.WriteLine("Date Time     : " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff"));
                    sw.WriteLine("APP Version   : " + MainAppVer);
                    sw.WriteLine("Content       : " + content);
                    sw.WriteLine("^^-------------------------------------------------------------------^^");
                }
                catch (Exception)
                {

                }
                finally
                {
                    // Cleanup runs whether or not writing failed. Exceptions raised inside the try
                    // are swallowed, so a failed write never reaches the caller.
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions without an explicit type are logged as Error, level "3".
        /// </summary>
        public static void Write(Exception ex)
        {
            SystemLogger.Write(LogType.Error, ex);
        }

        public static void Write(LogType type, Exception ex)
        {
            SystemLogger.WriteLog(type, ex);
        }

        private static void WriteLog(LogType type, Exception ex)
        {
            lock (_lockObj)
            {
                if (CheckLogLevel(type) == false)
                {
                    return;
                }
                FileStream fileStream = null;
                StreamWriter sw = null;
                try
                {
                    string filePath = logFilePath + DateTime.Now.ToString("yyyyMMdd") + @"\" + type.ToString() + @"\";
                    string fileName;
                    GetOrCreateFileName(filePath, out fileName);
                    fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    fileStream.Close();
                    sw = new StreamWriter(fileName, true);

                    sw.WriteLine("Source        : " + ex.Source.Trim());
                    sw.WriteLine("Method        : " + ex.TargetSite.Name);
                    sw.WriteLine("Date Time     : " + DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff"));
                    sw.WriteLine("APP Version   : " + MainAppVer);
                    sw.WriteLine("Message       : " + ex.Message.Trim());
                    sw.WriteLine("Stack Trace   : " + ex.StackTrace.Trim());
                    sw.WriteLine("^^-------------------------------------------------------------------^^");

                }
                catch (Exception)
                {

                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
        }
        #endregion

        #region "private"
        /// <summary>
        /// Reuses the last .txt file that GetFiles returns while it is smaller than LogfileSize.
        /// Otherwise it names a new file numbered one past the file count. For example, with two
        /// files where the last has reached the limit, index becomes 3 and the name ends in
        /// _003.txt.
        /// </summary>
        private static bool GetOrCreateFileName(string filePath, out string fileName)
        {
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // This default _001 name is used when the folder holds no .txt files yet.
            fileName = filePath + DateTime.Now.ToString("yyyyMMdd") + "_001.txt";

            DirectoryInfo dir = new DirectoryInfo(filePath);
            FileInfo[] files = dir.GetFiles("*.txt", SearchOption.TopDirectoryOnly);
            int index = files.Length;
            if (index > 0)
            {
                if (files[index - 1].Length < SystemConfig.Instance.LogfileSize)
                {
                    fileName = files[index - 1].FullName;
                    return false;
                }
                else
                {
                    index += 1;
                    fileName = fileName.Replace("_001.txt", "_" + index.ToString("d3") + ".txt");
                }

            }
            return true;
        }

        /// <summary>
        /// Maps the type to a digit: Debug and Message to 1, Warn to 2, Error to 3, Custom to 4,
        /// and any other type to 1.
        /// </summary>
        private static bool CheckLogLevel(LogType type)
        {
            string t = "1";
            switch (type)
            {
                case LogType.Debug:
                case LogType.Message:
                    t = "1";
                    break;
                case LogType.Warn:
                    t = "2";
                    break;
                case LogType.Error:
                    t = "3";
                    break;
                case LogType.Custom:
                    t = "4";
                    break;
                default:
                    t = "1";
                    break;
            }
            // The level string is loaded on first use and kept. If the configured value is itself
            // empty, it is read again on every call.
            if (levels == "")
            {
                levels = SystemConfig.Instance.SavedLevels;
            }
            // A type is logged when its digit appears anywhere in the string. With "23", Warn and
            // Error are written, and Debug, Message and Custom are skipped.
            return levels.Contains(t);
        }
        #endregion
    }
}
