// A stand-in for the printer board, which is a device: it keeps what it is sent, prints nothing,
// and writes one line to standard output for each call, so that a run shows what reached the printer.
// PRINTER_STATUS names the JetStatusEnum member that the board reports (RETURN_NO_ERROR when unset);
// PRINTER_EPSONLCD=0 makes a board without the Epson LCD.
using System;
using System.Collections.Generic;

namespace FENRORAPrinterM
{
    public static class CoreInterface
    {
        public static SPrinterSetting PrinterSetting;
        public static readonly List<(string File, bool Bky, bool Stay)> PrintedJobs = new List<(string File, bool Bky, bool Stay)>();

        public static JetStatusEnum GetBoardStatus()
        {
            string sStatus = Environment.GetEnvironmentVariable("PRINTER_STATUS");
            JetStatusEnum status = string.IsNullOrEmpty(sStatus) ? JetStatusEnum.RETURN_NO_ERROR : (JetStatusEnum)Enum.Parse(typeof(JetStatusEnum), sStatus);
            Console.WriteLine("Board: GetBoardStatus " + status);
            return status;
        }

        public static void SetPrinterSetting_New(ref SPrinterSetting setting)
        {
            PrinterSetting = setting;
            Console.WriteLine("Board: SetPrinterSetting_New XOrigin=" + setting.sFrequencySetting.fXOrigin + " LeftMargin=" + setting.sBaseSetting.fLeftMargin + " PaperWidth=" + setting.sBaseSetting.fPaperWidth);
        }

        public static int GetDebugInfo(byte[] debugInfo, int nLength)
        {
            Console.WriteLine("Board: GetDebugInfo (no motion debug data)");
            return 0;
        }

        public static void PrintJobFile(string sFilePath, bool bBky, bool bStay)
        {
            PrintedJobs.Add((sFilePath, bBky, bStay));
            Console.WriteLine("Board: PrintJobFile " + sFilePath + " Bky=" + bBky + " Stay=" + bStay);
        }
    }

    public static class EpsonLCD
    {
        public static USB_RPT_Media_Info Media_Info;
        public static ushort YActionInfo;

        public static void SetMedia_Info(USB_RPT_Media_Info info)
        {
            Media_Info = info;
            Console.WriteLine("Board: SetMedia_Info MediaOrigin=" + info.MediaOrigin + " MediaWidth=" + info.MediaWidth);
        }

        public static void SetYActionInfoAfterPrinted(ushort ctlInfo)
        {
            YActionInfo = ctlInfo;
            Console.WriteLine("Board: SetYActionInfoAfterPrinted 0x" + ctlInfo.ToString("X4"));
        }
    }

    public static class SPrinterProperty
    {
        public static bool EPSONLCD_DEFINED
        {
            get { return Environment.GetEnvironmentVariable("PRINTER_EPSONLCD") != "0"; }
        }
    }
}
