/*
 * Runs a TCP command server on the loopback address, through which a local client can query
 * printer status, queue a print file and start a print at a given X origin. Connect starts a
 * listener and a thread that accepts clients. Each client's stream is read asynchronously, and
 * each completed read is decoded as ASCII, parsed by GetCmdInfo into a command number and data
 * fields, and answered by ProcessData on the same stream before the next read is posted. The
 * listener, latest client, stream, buffer and bListen flag are fields shared by the caller, the
 * accept thread and the read callbacks.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using FENRORAPrinterM;

namespace SolteBex.TcpIp
{
    public class TcpIPClass
    {
        /// <summary>
        /// Largest number of bytes taken in one read; each chunk a read returns is parsed as a
        /// separate command.
        /// </summary>
        const int BufferSize = 1024;
        const float Xoffset = 0;
        const float Yoffset = 0;

        private IPAddress ServerIP;
        private int ServerPort;
        /// <summary>
        /// Receive buffer, replaced for each newly accepted client and reused by each read that
        /// OnReadComplete posts.
        /// </summary>
        private byte[] buffer;

        private Thread threadListen;
        private TcpListener listener;
        private TcpClient tcpClient;
        private NetworkStream workStream;

        /// <summary>
        /// True while the server should run; the accept loop exits once it is false, and errors
        /// raised after it is cleared are not logged.
        /// </summary>
        private bool bListen;

        /// <summary>
        /// Receives the file and print requests of commands 11 and 13, so it must be set through
        /// SetPrinterChange before those commands arrive.
        /// </summary>
        private IPrinterChange m_iPrinterChange;

        public TcpIPClass()
        {
            ServerIP = IPAddress.Parse("127.0.0.1");
            ServerPort = 9004;
        }

        public void SetPrinterChange(IPrinterChange ic)
        {
            m_iPrinterChange = ic;
        }

        /// <summary>
        /// Starts listening only once: while bListen is already true it does nothing and still
        /// returns true. A failure to bind or start, for example when the port is already in use,
        /// is logged, shown in a message box, and makes the method return false.
        /// </summary>
        public bool Connect()
        {
            bool bOk = false;

            try
            {
                if (!bListen)
                {
                    listener = new TcpListener(new IPEndPoint(ServerIP, ServerPort));
                    listener.Start();
                    bListen = true;

                    LogWriter.WriteTcpIPLog("Begin TcpIPListener", true);

                    // A thread left from an earlier session is aborted before a new accept thread
                    // replaces it, and the short sleep gives it time to end.
                    if (threadListen != null)
                    {
                        threadListen.Abort();
                        Thread.Sleep(100);
                    }

                    threadListen = new Thread(ListenClientConnect);
                    threadListen.Start();
                }
                
                bOk = true;
            }
            catch (Exception e)
            {
                LogWriter.WriteTcpIPLog("Begin Error: " + e.Message, true);
                MessageBox.Show("port:" + ServerPort.ToString() + " Error:" + e.Message);
            }

            return bOk;
        }

        /// <summary>
        /// Clearing bListen first lets the accept loop and the read callbacks treat the exceptions
        /// caused by the closes that follow as shutdown rather than errors. Stopping the listener
        /// unblocks AcceptTcpClient so the accept thread can leave its loop. Any exception here is
        /// only logged.
        /// </summary>
        public void Close()
        {
            try
            {
                bListen = false;

                if (workStream != null)
                {
                    workStream.Close();
                }

                if (tcpClient != null)
                {
                    tcpClient.Close();
                }

                if (listener != null)
                {
                    listener.Stop();
                    listener.Server.Close();
                }

                if (threadListen != null)
                {
                    threadListen.Abort();
                }

                LogWriter.WriteTcpIPLog("Close TcpIPListener", true);
            }
            catch (Exception e)
            {
                LogWriter.WriteTcpIPLog("Close Error: " + e.Message, true);
            }
        }

        /// <summary>
        /// 等待客户端连接
        /// </summary>
        private void ListenClientConnect()
        {
            // Accepts one client per pass. Each new client overwrites tcpClient and workStream, so
            // these fields and CheckClient refer only to the latest client, while reads already
            // posted for an earlier client continue on the stream passed to them as callback
            // state.
            while (bListen)
            {
                try
                {
                    tcpClient = listener.AcceptTcpClient();     // 等待客户端连接

                    IPEndPoint ClientEP = (IPEndPoint)tcpClient.Client.RemoteEndPoint;
                    string sClient = ClientEP.Address.ToString() + ":" + ClientEP.Port.ToString();
                    LogWriter.WriteTcpIPLog("Client Connect:" + sClient, true);

                    // Get Stream object as network transmit
                    workStream = tcpClient.GetStream();
                    buffer = new byte[BufferSize];

                    // Asynchronously read the first data buffer from the network.
                    BeginRead(workStream, buffer);

                }
                catch (Exception e)
                {
                    // After Close, AcceptTcpClient fails because the listener was stopped; with
                    // bListen false this is not logged, and the loop ends.
                    if (bListen)
                    {
                        LogWriter.WriteTcpIPLog("Client Connect Error" + e.Message, true);
                    }

                }
            }
        }

        /// <summary>
        /// Posts one asynchronous read of up to BufferSize bytes. The stream is passed as state so
        /// that OnReadComplete can finish the read and post the next one on the same connection.
        /// </summary>
        public void BeginRead(NetworkStream stream, byte[] buffer)
        {
            AsyncCallback fpOnReadComplete = new AsyncCallback(OnReadComplete);
            stream.BeginRead(buffer, 0, BufferSize, fpOnReadComplete, stream);
        }

        // Asynchronously reads the network stream, forever.

        // The method OnReadComplete() handles the new data
        // as it arrives.
        private void OnReadComplete(IAsyncResult ar)
        {
            int nBytesRead = 0;

            NetworkStream stream = (NetworkStream)ar.AsyncState;

            try
            {
                //-------------- Can handle disconnect
                lock (stream)
                {
                    // EndRead returns the byte count; zero means the peer closed its side, which
                    // is handled below by closing the stream.
                    nBytesRead = stream.EndRead(ar);
                    LogWriter.WriteTcpIPLog(string.Format("Reading data, {0} bytes ...", nBytesRead), true);
                }
                //--------------
                if (nBytesRead != 0)
                {
                    // Decodes only the bytes just received: a 14-byte read yields a 14-character
                    // string. The whole buffer is then zeroed before it is reused.
                    string info = Encoding.ASCII.GetString(buffer, 0, nBytesRead);
                    Array.Clear(buffer, 0, buffer.Length);

                    LogWriter.WriteTcpIPLog(string.Format("Read info: {0}", info), true);

                    // ProcessData writes its reply synchronously, so each command is answered
                    // before the next read is posted on this stream.
                    ProcessData(info, stream);
                }
                else
                {
                    stream.Close();
                    return; //Terminate OnReadComplete() by returning
                }

                // Continue async read //We must call BeginRead() again to
                // read the next data buffer.
                lock (stream)
                {
                    // Posting the read again keeps one outstanding read per connection; without
                    // it, later commands from this client would never be read.
                    AsyncCallback fpOnReadComplete = new AsyncCallback(OnReadComplete);

                    stream.BeginRead(buffer, 0, BufferSize, fpOnReadComplete, stream);
                }
            }
            catch (Exception e)
            {
                // Any failure, including one raised while processing, closes this connection; it
                // is logged only while the server is still running.
                if (bListen)
                {
                    LogWriter.WriteTcpIPLog("OnReadComplete Error" + e.Message, true);
                }

                stream.Close();
            }
        }

        /// <summary>
        /// Parses one received chunk, runs the command by its number and writes the ASCII reply
        /// back on the same stream. Replies have the form prefix:number,fields,TAIL, and the reply
        /// number is one above the request number for commands 1, 11 and 13.
        /// </summary>
        private void ProcessData(string info, NetworkStream workStream)
        {
            CmdInfo cInfo = GetCmdInfo(info);
            string sResult = "";
            // CmdData holds the fields after the command number: a request for command 13 with
            // fields 100 and 2 gives CmdData "100,2" and strs ["100","2"].
            string[] strs = cInfo.CmdData.Split(',');

            switch (cInfo.CmdNumber)
            {
                // Status query: the board status maps to 1 for ready, 2 for not ready, 3 for
                // paused and 99 for any other value.
                case 1:
                    {
                        JetStatusEnum jse = CoreInterface.GetBoardStatus();

                        int nStatus = 0;

                        switch (jse)
                        {
                            case JetStatusEnum.RETURN_NO_ERROR: nStatus = 1; break; //Ready
                            case JetStatusEnum.RETURN_NCU_NOT_READY: nStatus = 2; break;//Not Ready
                            case JetStatusEnum.RETURN_PAUSED: nStatus = 3; break;
                            default: nStatus = 99; break;
                        }

                        sResult = "FENRORA:2," + nStatus.ToString() + ",TAIL";
                    }

                    break;

                case 11://添加文件的指令
                    {
                        // Split always returns at least one element, so this check passes whenever
                        // CmdData is set; only the first field is used, as a file path.
                        if (strs.Length > 0)
                        {
                            string sFilePath = strs[0].Trim();



                            // Because && short-circuits, AddJobByFilePath runs only when the file
                            // exists; a missing file and a refused job both produce the False
                            // reply.
                            if (System.IO.File.Exists(sFilePath) && m_iPrinterChange.AddJobByFilePath(sFilePath))
                            {
                                sResult = "FENRORA:12,True,TAIL";
                            }
                            else
                            {
                                sResult = "FENRORA:12,False,TAIL";
                            }
                        }
                    }
                    break;

                case 13: //XPosition,dir
                    {
                        JetStatusEnum jse = CoreInterface.GetBoardStatus();
                        // The command runs only when the board reports no error; otherwise the
                        // reply is NotReady and no setting changes.
                        if (jse == JetStatusEnum.RETURN_NO_ERROR)
                        {
                            float fXPos = 0;
                            bool bBky = false;
                            if (strs.Length > 0)
                            {
                                try
                                {
                                    float xPos = Convert.ToSingle(strs[0].Trim());
                                    fXPos = UIPreference.ToInchLength(UILengthUnit.MM, xPos);
                                    m_iPrinterChange.GetAllParam().PrinterSetting.sFrequencySetting.fXOrigin = fXPos;//设置文字起点
                                    if (SPrinterProperty.EPSONLCD_DEFINED)
                                    {
                                        //设置纸张截距时，需要相应设置纸张宽度
                                        float fMediaEnd = m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_Media_Info.MediaOrigin + m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_Media_Info.MediaWidth;
                                        // The right edge of the media stays fixed: the end is
                                        // taken before the origin moves, and the width is
                                        // recomputed from it. With origin 1 and width 10 the end
                                        // is 11, so a new origin of 3 gives a width of 8.
                                        m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_Media_Info.MediaOrigin = m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_MainUI_Param.PrintOrigin = m_iPrinterChange.GetAllParam().PrinterSetting.sFrequencySetting.fXOrigin;
                                        m_iPrinterChange.GetAllParam().PrinterSetting.sBaseSetting.fLeftMargin = m_iPrinterChange.GetAllParam().PrinterSetting.sFrequencySetting.fXOrigin;
                                        m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_Media_Info.MediaWidth = m_iPrinterChange.GetAllParam().PrinterSetting.sBaseSetting.fPaperWidth = fMediaEnd - m_iPrinterChange.GetAllParam().PrinterSetting.sBaseSetting.fLeftMargin;
                                    }

                                    // The updated printer settings are sent to the core first,
                                    // then the media info, and only after both does the print
                                    // start.
                                    CoreInterface.SetPrinterSetting_New(ref m_iPrinterChange.GetAllParam().PrinterSetting);
                                    EpsonLCD.SetMedia_Info(m_iPrinterChange.GetAllParam().EpsonAllParam.sUSB_RPT_Media_Info);

                                    if (strs.Length > 1)
                                    {
                                        // Only a second field of exactly "2" sets bBky for
                                        // PrintJob; any other value, or no second field, leaves it
                                        // false.
                                        bBky = strs[1].Trim() == "2";
                                    }

                                    // The success reply is set before PrintJob, so an exception
                                    // from PrintJob replaces it with the Error reply, as does a
                                    // field such as "abc" that Convert.ToSingle cannot parse.
                                    sResult = "FENRORA:14,TAIL";
                                    m_iPrinterChange.PrintJob(bBky);
                                }
                                catch (Exception e)
                                {
                                    sResult = "FENRORA:14,Error,TAIL";
                                    LogWriter.WriteTcpIPLog("ProcessData:" + info + " Error," + e.Message, true);
                                }
                            }
                        }
                        else
                        {
                            sResult = "FENRORA:14,NotReady,TAIL";
                        }
                    }
                    break;
                // Command 12 and any unknown number leave sResult empty, so the write below sends
                // zero bytes.
                case 12:
                    {
                        break;
                    }
                default:
                    break;
            }

            // Locking the stream serialises this write with the EndRead and BeginRead calls that
            // OnReadComplete makes under the same lock; a failed write is only logged.
            lock (workStream)
            {

                try
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(sResult);
                    workStream.Write(bytes, 0, bytes.Length);
                    workStream.Flush();
                    LogWriter.WriteTcpIPLog("SendInfo:" + info, true);
                }
                catch (Exception e)
                {
                    LogWriter.WriteTcpIPLog("ProcessData:" + info + " Error," + e.Message, true);
                }
            }
        }

        /// <summary>
        /// Selects the configured move speed for the axis of a direction: left and right use X, far
        /// and near use Y, up and down use Z, and any other direction uses the fourth-axis speed.
        /// </summary>
        private int GetSpeedWithDir(MoveDirectionEnum dir)
        {
            if (dir == MoveDirectionEnum.DIRECTION_LOGIC_LEFT || dir == MoveDirectionEnum.DIRECTION_LOGIC_RIGHT)
            {
                return m_iPrinterChange.GetAllParam().PrinterSetting.sMoveSetting.nXMoveSpeed;
            }
            else if (dir == MoveDirectionEnum.DIRECTION_LOGIC_FAR || dir == MoveDirectionEnum.DIRECTION_LOGIC_NEAR)
            {
                return m_iPrinterChange.GetAllParam().PrinterSetting.sMoveSetting.nYMoveSpeed;
            }
            else if (dir == MoveDirectionEnum.DIRECTION_LOGIC_UP || dir == MoveDirectionEnum.DIRECTION_LOGIC_DOWN)
            {
                return m_iPrinterChange.GetAllParam().PrinterSetting.sMoveSetting.nZMoveSpeed;
            }
            else
            {
                return m_iPrinterChange.GetAllParam().PrinterSetting.sMoveSetting.n4MoveSpeed;
            }
        }

        /// <summary>
        /// Fills info from the 64-byte debug block, where a nonzero return from GetDebugInfo counts
        /// as success. Starting at byte 4, six 32-bit values are read in order, each little-endian:
        /// bytes 0x10,0x02,0,0 give xPos 0x0210 = 528. A top byte of 0x80 or more makes the shifted
        /// value negative.
        /// </summary>
        private bool GetXAndYPos(out MotionDebugInfo info)
        {
            info = new MotionDebugInfo();

            byte[] debugInfo = new byte[64];

            int nRet = CoreInterface.GetDebugInfo(debugInfo, 64);

            if (nRet != 0)
            {
                int iBaseOffset = 4;

                info.xPos = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                iBaseOffset += 4;

                info.yPos = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                iBaseOffset += 4;

                info.nDebugInt1 = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                iBaseOffset += 4;

                info.nDebugInt2 = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                iBaseOffset += 4;

                info.nDebugInt3 = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                iBaseOffset += 4;

                info.nDebugInt4 = (debugInfo[iBaseOffset + 3] << 24) + (debugInfo[iBaseOffset + 2] << 16) +
                        (debugInfo[iBaseOffset + 1] << 8) + debugInfo[iBaseOffset + 0];

                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses text of the form prefix:number,data,TAIL. The number is whatever follows the
        /// first colon in the part before the first comma. CmdData is the input with that part and
        /// every TAIL removed, then trimmed of spaces and outer commas: "prefix:11,a.prn,TAIL"
        /// gives number 11 and data "a.prn". If the prefix, the colon or a valid number is missing,
        /// or the text has no comma, those fields keep their defaults.
        /// </summary>
        private CmdInfo GetCmdInfo(string info)
        {
            CmdInfo cinfo = new CmdInfo();

            if (info.IndexOf("FENRORA") >= 0)
            {
                try
                {
                    string sResult = info.Substring(info.IndexOf("FENRORA"));

                    string[] strs = sResult.Split(',');

                    if (strs[0].IndexOf(":") > 0)
                    {
                        int nCmdNum = 0;

                        if (int.TryParse(strs[0].Substring(strs[0].IndexOf(":") + 1).Trim(), out nCmdNum))
                        {
                            cinfo.CmdNumber = nCmdNum;

                            if (strs.Length > 1)
                            {
                                // Replace works on the full input, so any text before the prefix
                                // stays at the front of CmdData.
                                string sCmdData = info.Replace(strs[0], "").Trim();
                                sCmdData = sCmdData.Replace("TAIL", "").Trim();
                                sCmdData = sCmdData.Trim(',');

                                cinfo.CmdData = sCmdData;
                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteTcpIPLog("GetCmdInfo:" + info + " Error," + e.Message, true);
                }
            }

            return cinfo;
        }

        /// <summary>
        /// Reports only on the most recently accepted client; TcpClient.Connected reflects the
        /// socket state as of its last I/O, so a peer that has since gone can still read as
        /// connected.
        /// </summary>
        public bool CheckClient()
        {
            bool bIsConnected = false;
            if (tcpClient != null && tcpClient.Connected)
            {
                bIsConnected = true;
            }
            return bIsConnected;
        }

        /// <summary>
        /// Discards bytes already buffered on the stream, reading BufferSize chunks until
        /// DataAvailable is false; it does not wait for data still in transit.
        /// </summary>
        private void ClearStream(NetworkStream stream)
        {
            byte[] buffer = new byte[BufferSize];
            while (stream.DataAvailable)
            {
                stream.Read(buffer, 0, buffer.Length);
            }
        }

    }
}
