namespace FENRORAPrinterM
{
    /// <summary>
    /// The printer's settings. A class, so that its fields are changed in place through GetAllParam().
    /// </summary>
    public class AllParam
    {
        public SPrinterSetting PrinterSetting;
        public SEpsonAllParam EpsonAllParam;
    }

    public struct SPrinterSetting
    {
        public SFrequencySetting sFrequencySetting;
        public SBaseSetting sBaseSetting;
        public SMoveSetting sMoveSetting;
    }

    public struct SFrequencySetting
    {
        public float fXOrigin;
    }

    public struct SBaseSetting
    {
        public float fLeftMargin;
        public float fPaperWidth;
    }

    public struct SMoveSetting
    {
        public int nXMoveSpeed;
        public int nYMoveSpeed;
        public int nZMoveSpeed;
        public int n4MoveSpeed;
    }

    public struct SEpsonAllParam
    {
        public USB_RPT_Media_Info sUSB_RPT_Media_Info;
        public USB_RPT_MainUI_Param sUSB_RPT_MainUI_Param;
    }

    public struct USB_RPT_Media_Info
    {
        public float MediaOrigin;
        public float MediaWidth;
    }

    public struct USB_RPT_MainUI_Param
    {
        public float PrintOrigin;
    }
}
