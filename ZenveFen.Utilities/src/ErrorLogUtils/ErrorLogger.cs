using System;
using System.IO;

namespace ZenveFen.Utilities.ErrorLogUtils
{
    /// <summary>
    /// Keeps the errors that the tools catch in a log file in the tools' application-data folder.
    /// </summary>
    public static class ErrorLogger
    {
        public const string LogFileName = "ErrorLog.txt";

        /// <summary>
        /// Appends the time and the error, with its stack, to the log; a log that can't be written
        /// is left as it is.
        /// </summary>
        public static void LogError(Exception exception)
        {
            if (exception == null)
                return;
            try
            {
                var path = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), LogFileName);
                File.AppendAllText(path, DateTime.Now.ToString("u") + " " + exception + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
