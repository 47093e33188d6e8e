using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FENRORAPrinterM;
using SolteBex.JobListView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolteBex.Tests
{
    /// <summary>
    /// The program as its start runs it: the job list window and the command server on 127.0.0.1:9004.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public readonly JobListForm Form;
        private readonly Thread m_MainThread = new Thread(Program.Main);

        public ProgramFixture()
        {
            m_MainThread.Start();
            for (int i = 0; i < 100 && Form == null; i++)
            {
                Thread.Sleep(100);
                Form = Application.OpenForms.OfType<JobListForm>().FirstOrDefault();
            }
        }

        public void Dispose()
        {
            Form.Invoke(new Action(Form.Close));
            Assert.True(m_MainThread.Join(5000));
            Assert.ThrowsAny<SocketException>(() => new TcpClient("127.0.0.1", 9004));
        }
    }

    public class TcpIPClassTests : IClassFixture<ProgramFixture>
    {
        private readonly JobListForm m_Form;
        private readonly string m_sJob = Path.GetTempFileName();

        public TcpIPClassTests(ProgramFixture program)
        {
            m_Form = program.Form;
            m_Form.Invoke(new Action(m_Form.m_lPrintJobList.Clear));
            CoreInterface.PrintedJobs.Clear();
        }

        private static string Send(string sCmd)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", 9004))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(sCmd);
                stream.Write(bytes, 0, bytes.Length);
                byte[] answer = new byte[1024];
                return Encoding.ASCII.GetString(answer, 0, stream.Read(answer, 0, answer.Length));
            }
        }

        [Fact]
        public void StatusAddJobAndSetXOriginPrint()
        {
            Assert.Equal("FENRORA:2,1,TAIL", Send("FENRORA:1,TAIL"));
            Assert.Equal("FENRORA:12,True,TAIL", Send("FENRORA:11," + m_sJob + ",TAIL"));
            ListView lvJobList = (ListView)m_Form.Controls.Find("m_lvJobList", true)[0];
            Assert.Equal(m_sJob, (string)m_Form.Invoke(new Func<string>(() => lvJobList.Items[0].Text)));

            Assert.Equal("FENRORA:14,TAIL", Send("FENRORA:13,254,2,TAIL"));
            Assert.Equal(10f, m_Form.GetAllParam().PrinterSetting.sFrequencySetting.fXOrigin, 4);
            Assert.Equal(10f, CoreInterface.PrinterSetting.sBaseSetting.fLeftMargin, 4);
            Assert.Equal(10f, EpsonLCD.Media_Info.MediaOrigin, 4);
            Assert.Equal((m_sJob, true, false), CoreInterface.PrintedJobs.Single());
            Assert.Contains("Read info: FENRORA:13,254,2,TAIL", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcpIPLog.txt")));
        }

        [Fact]
        public void NotReadyBoardOrBadXPositionAnswersSoAndPrintsNothing()
        {
            Send("FENRORA:11," + m_sJob + ",TAIL");
            Environment.SetEnvironmentVariable("PRINTER_STATUS", "RETURN_NCU_NOT_READY");
            try
            {
                Assert.Equal("FENRORA:2,2,TAIL", Send("FENRORA:1,TAIL"));
                Assert.Equal("FENRORA:14,NotReady,TAIL", Send("FENRORA:13,254,2,TAIL"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PRINTER_STATUS", null);
            }
            Assert.Equal("FENRORA:14,Error,TAIL", Send("FENRORA:13,abc,2,TAIL"));
            Assert.Empty(CoreInterface.PrintedJobs);
            Assert.Single(m_Form.m_lPrintJobList);
        }

        [Fact]
        public void AddingAMissingFileQueuesNothing()
        {
            Assert.Equal("FENRORA:12,False,TAIL", Send("FENRORA:11," + m_sJob + ".missing,TAIL"));
            Assert.Empty(m_Form.m_lPrintJobList);
        }
    }
}
