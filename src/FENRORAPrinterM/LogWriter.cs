using System;
using System.IO;

namespace FENRORAPrinterM
{
    public static class LogWriter
    {
        private static readonly object m_LogLock = new object();

        /// <summary>
        /// Appends the line to the TCP/IP log file beside the program; with bTime the line starts with the time.
        /// </summary>
        public static void WriteTcpIPLog(string sLog, bool bTime)
        {
            string sLine = (bTime ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") : "") + sLog + Environment.NewLine;
            lock (m_LogLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcpIPLog.txt"), sLine);
            }
        }
    }
}
