/*
 * Declares a handler signature for connection-status changes, whose event arguments add nothing to
 * EventArgs.
 */
using FENRORAPrinterM;
using System.Net.Sockets;

namespace SolteBex.TcpIp
{
    public delegate void ConnectStatusChangedEventHandler(object sender, ConnectStatusChangedEventArgs eventArgs);

    public class ConnectStatusChangedEventArgs : System.EventArgs
    {
    }
}
