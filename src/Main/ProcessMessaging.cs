/*
 * Exchanges one MyData struct with other processes through a shared-memory segment named "MyData",
 * sized by the struct's marshalled layout. GetShareMem reads the segment's bytes and converts them
 * into the struct. SetShareMem converts a struct to bytes and writes them. Both call Init first,
 * and both report failure through a MyData(-1) sentinel or false rather than throwing.
 */
using System;
using SolteBex;
using System.Runtime.InteropServices;
namespace SolteBex.Main
{
    public class ProcessMessaging
    {
        private static ShareMem Data = new ShareMem();
        public static MyData GetShareMem()
        {
            int MyDatasize = Marshal.SizeOf(typeof(MyData));
            // Each read replaces the shared handle before initialising it again.
            Data = new ShareMem();
            
            if (Data.Init("MyData", MyDatasize) != 0)
            {
                return new MyData(-1);
            }
            byte[] stringByte = new byte[MyDatasize];
            try
            {
                Data.Read(ref stringByte, 0, stringByte.Length);
                return (MyData)PubFunc.BytesToStruct(stringByte, typeof(MyData));
            }
            catch (Exception)
            {
                return new MyData(-1);
            }
        }
        /// <summary>
        /// Reuses the handle left by the last GetShareMem, or the one created when the class
        /// loaded, and initialises it again before writing.
        /// </summary>
        public static bool SetShareMem(MyData data)
        {
            int size = Marshal.SizeOf(typeof(MyData));
            
            if (Data.Init("MyData", size) != 0)
            {
                return false;
            }
            
            try
            {
                byte[] mybyte = PubFunc.StructToBytes(data);
                Data.Write(mybyte, 0, mybyte.Length);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
