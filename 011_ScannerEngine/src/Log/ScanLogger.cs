/*
 * Logging for the station on top of the base Logger: startup, station info and shutdown entries,
 * plus info, error and debug calls passed through.
 */
using Scanner.Engine.Dto;
using System;
using System.Reflection;
using System.Text;

namespace Scanner.Engine.Log
{
    public class ScanLogger : Logger.Logger.Logger
    {
        public void LogStartup(string computerInfo)
        {
            Info("Запуск станции");

            // GetEntryAssembly can return null, for example when the process is hosted by
            // unmanaged code. In that case the version and the computer info are both skipped.
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                return;
            }
            Info($"Last Build - {assembly.GetName().Version.Major}.{assembly.GetName().Version.Minor}[{assembly.GetName().Version}]");
            // Null or empty computer info adds no block.
            if (!string.IsNullOrEmpty(computerInfo))
            {
                var sb = new StringBuilder();
                sb.AppendLine("Информация о компьютере:");
                sb.AppendLine(computerInfo);
                Info(sb.ToString());
            }
        }

        public void LogStationInfo(Station station)
        {
            Info(station.Info());
        }

        public void LogShutdown()
        {
            Info("Закрытие станции.");
        }

        public void LogInfo(string message)
        {
            Info(message);
        }

        public void LogError(Exception e)
        {
            // Passes true as the base logger's second argument; the overload that takes a message
            // does not.
            Error(e, true);
        }

        public void LogError(string message, Exception e)
        {
            Error(message, e);
        }

        public void LogDebug(Exception e)
        {
            Debug(e);
        }

        public void LogDebug(object format)
        {
            Debug(format);
        }

        public void LogDebug(string format)
        {
            Debug(format);
        }

        public void LogDebug(string format, params object[] args)
        {
            Debug(format, args);
        }
    }
}
