namespace FENRORAPrinterM
{
    /// <summary>
    /// What the TCP/IP command server asks of the window that holds the job list.
    /// </summary>
    public interface IPrinterChange
    {
        bool AddJobByFilePath(string sFilePath);

        AllParam GetAllParam();

        void PrintJob(bool bBky);
    }
}
