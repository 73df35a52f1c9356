/*
 * Holds the process-wide log settings in one shared instance: a 1 MB file cap, the program folder,
 * and the saved level digits.
 */
using System;

namespace Interface
{
    /// <summary>
    /// 日志设置：日志文件大小上限、日志目录（程序所在目录）、保存的级别（1 调试/消息，2 警告，3 错误，4 自定义）
    /// </summary>
    public class SystemConfig
    {
        public static readonly SystemConfig Instance = new SystemConfig();

        public long LogfileSize = 1024 * 1024;
        public string LogFilePath = AppDomain.CurrentDomain.BaseDirectory;
        public string SavedLevels = "1234";
    }

    public enum LogType
    {
        Debug,
        Message,
        Warn,
        Error,
        Custom
    }
}
