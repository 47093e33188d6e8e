using System.Runtime.InteropServices;

namespace SolteBex
{
    /// <summary>
    /// The record that ProcessMessaging shares between processes; -1 marks a failed read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MyData
    {
        public int nValue;

        public MyData(int value)
        {
            nValue = value;
        }
    }
}
