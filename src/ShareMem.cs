using System.IO;
using System.IO.MemoryMappedFiles;

namespace SolteBex
{
    /// <summary>
    /// Memory that every process opening the same name sees. Under Mono a named map is private to its
    /// process, so the map is backed by a file of that name in the temp folder, shared for read and write.
    /// </summary>
    public class ShareMem
    {
        private MemoryMappedFile m_MemMap;
        private MemoryMappedViewAccessor m_Accessor;

        /// <summary>
        /// Opens the memory; 0 once it is ready.
        /// </summary>
        public int Init(string strName, int nLength)
        {
            if (m_Accessor != null)
            {
                return 0;
            }

            try
            {
                FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), strName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                if (fs.Length < nLength)
                {
                    fs.SetLength(nLength);
                }
                m_MemMap = MemoryMappedFile.CreateFromFile(fs, null, nLength, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, false);
                m_Accessor = m_MemMap.CreateViewAccessor(0, nLength);
                return 0;
            }
            catch (System.Exception)
            {
                return 1;
            }
        }

        public void Read(ref byte[] bytData, int nOffset, int nCount)
        {
            m_Accessor.ReadArray(nOffset, bytData, 0, nCount);
        }

        public void Write(byte[] bytData, int nOffset, int nCount)
        {
            m_Accessor.WriteArray(nOffset, bytData, 0, nCount);
        }
    }
}
