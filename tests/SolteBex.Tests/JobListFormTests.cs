using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENRORAPrinterM;
using FENRORAPrinterPublic;
using SolteBex.JobListView;
using Xunit;

namespace SolteBex.Tests
{
    public class JobListFormTests : IDisposable
    {
        private readonly JobListForm m_Form = new JobListForm();

        public JobListFormTests()
        {
            File.WriteAllText("default.prt", "job");
            m_Form.Show();
            CoreInterface.PrintedJobs.Clear();
        }

        public void Dispose()
        {
            m_Form.Dispose();
        }

        private T Find<T>(string sName) where T : Control
        {
            return (T)m_Form.Controls.Find(sName, true)[0];
        }

        private void PressPrint(PrintMode5P mode, FeedingMode feedMode, string sQueue, params int[] selected)
        {
            Find<ComboBox>("m_cbPrintMode").SelectedItem = mode;
            Find<ComboBox>("m_cbFeedingMode").SelectedItem = feedMode;
            foreach (string sJob in sQueue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                m_Form.AddJobByFilePath(sJob);
            }
            foreach (int i in selected)
            {
                Find<ListView>("m_lvJobList").Items[i].Selected = true;
            }
            Find<Button>("m_btnPrint").PerformClick();
        }

        [Theory]
        [InlineData(PrintMode5P.Vert, "a,b,c", new[] { 1 }, "b,b,c", "")]
        [InlineData(PrintMode5P.Vert, "a,b,c", new[] { 0, 1 }, "a,b,c", "")]
        [InlineData(PrintMode5P.HorzFast, "", new int[0], "default.prt", "")]
        [InlineData(PrintMode5P.HorzFast, "a,b,c", new int[0], "a,b,c", "")]
        [InlineData(PrintMode5P.HorzDetail, "a,b,c", new[] { 1 }, "default.prt", "a,b,c")]
        public void PrintPrintsWhatTheHooksDecide(PrintMode5P mode, string sQueue, int[] selected, string sPrinted, string sLeft)
        {
            PressPrint(mode, FeedingMode.LessX, sQueue, selected);

            Assert.Equal(sPrinted, string.Join(",", CoreInterface.PrintedJobs.Select(job => job.File)));
            Assert.Equal(sLeft, string.Join(",", m_Form.m_lPrintJobList));
            Assert.Equal(sLeft, string.Join(",", Find<ListView>("m_lvJobList").Items.Cast<ListViewItem>().Select(item => item.Text)));
        }

        [Theory]
        [InlineData(FeedingMode.LessX, 1, true)]
        [InlineData(FeedingMode.GreatX, 2, false)]
        public void JobBeginSendsTheYActionForTheFeedingMode(FeedingMode feedMode, int nYAction, bool bStay)
        {
            PressPrint(PrintMode5P.HorzFast, feedMode, "a,b");

            Assert.Equal(nYAction, EpsonLCD.YActionInfo);
            Assert.Equal(new[] { ("a", false, bStay), ("b", false, bStay) }, CoreInterface.PrintedJobs);
        }
    }
}
