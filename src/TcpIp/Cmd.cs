/*
 * Defines codes for commands, command results and USB notifications, and a struct that pairs a
 * command number with its text data.
 */
using System.Net.Sockets;
using FENRORAPrinterM;

namespace SolteBex.TcpIp
{
    public enum CmdReturnValueEnum
    {
        None = 0,
        Success,
        Failure,
        Error,
    }

    public enum TcpIpCmdEnum
    {
        /// <summary>
        /// Error is -1, so the members after it count up from 0: StatusDirty is 0 and StopPrint is
        /// 8.
        /// </summary>
        Error = -1,
        StatusDirty,
        ReportSettings,
        UpdateSettings,
        SetSettings,
        SendFile,
        RipFile,
        CancelRipFile,
        StartPrint,
        StopPrint,
    }

    public enum UsbCmdEnum
    {
        StatusChanged = 0,
        ParaChanged,
    }

    public struct CmdInfo
    {
        public int CmdNumber;
        public string CmdData;
    }
}
