using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using FENRORAPrinterM;
using FENRORAPrinterPublic;

namespace SolteBex.JobListView
{
    /// <summary>
    /// The main window: the queued jobs, the print and feeding modes, and the Print button.
    /// </summary>
    public class JobListForm : Form, IPrinterChange
    {
        /// <summary>
        /// The queue: the job files' paths in order.
        /// </summary>
        public List<string> m_lPrintJobList = new List<string>();

        private readonly AllParam m_AllParam = new AllParam();
        private readonly ICustomPrintControlMain m_CustomPrintControl = new ZensaviaCustomPrintControlMain();

        private ListView m_lvJobList;
        private ComboBox m_cbPrintMode;
        private ComboBox m_cbFeedingMode;
        private Button m_btnPrint;

        public JobListForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            m_lvJobList = new ListView();
            m_cbPrintMode = new ComboBox();
            m_cbFeedingMode = new ComboBox();
            m_btnPrint = new Button();
            FlowLayoutPanel pnlTools = new FlowLayoutPanel();

            m_lvJobList.Name = "m_lvJobList";
            m_lvJobList.Dock = DockStyle.Fill;
            m_lvJobList.View = View.Details;
            m_lvJobList.FullRowSelect = true;
            m_lvJobList.HideSelection = false;
            m_lvJobList.Columns.Add("Job", 560);

            m_cbPrintMode.Name = "m_cbPrintMode";
            m_cbPrintMode.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbPrintMode.Items.AddRange(new object[] { PrintMode5P.Vert, PrintMode5P.HorzFast, PrintMode5P.HorzDetail });
            m_cbPrintMode.SelectedIndex = 0;

            m_cbFeedingMode.Name = "m_cbFeedingMode";
            m_cbFeedingMode.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbFeedingMode.Items.AddRange(new object[] { FeedingMode.LessX, FeedingMode.GreatX });
            m_cbFeedingMode.SelectedIndex = 0;

            m_btnPrint.Name = "m_btnPrint";
            m_btnPrint.Text = "Print";
            m_btnPrint.Click += m_btnPrint_Click;

            pnlTools.Dock = DockStyle.Top;
            pnlTools.Height = 32;
            pnlTools.Controls.AddRange(new Control[] { m_cbPrintMode, m_cbFeedingMode, m_btnPrint });

            Controls.Add(m_lvJobList);
            Controls.Add(pnlTools);
            Text = "Job List";
            ClientSize = new System.Drawing.Size(600, 400);
        }

        private void m_btnPrint_Click(object sender, EventArgs e)
        {
            m_CustomPrintControl.PrintJob(this, (PrintMode5P)m_cbPrintMode.SelectedItem, m_lvJobList.SelectedItems.Count, m_lPrintJobList.Count);
        }

        public bool AddJobByFilePath(string sFilePath)
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<string, bool>(AddJobByFilePath), sFilePath);
            }

            m_lPrintJobList.Add(sFilePath);
            ShowJobList();
            return true;
        }

        public AllParam GetAllParam()
        {
            return m_AllParam;
        }

        /// <summary>
        /// Prints the selected job, or the first queued job when none is selected.
        /// </summary>
        public void PrintJob(bool bBky)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(PrintJob), bBky);
                return;
            }

            if (m_lvJobList.SelectedIndices.Count > 0)
            {
                PrintOneJob(m_lPrintJobList[m_lvJobList.SelectedIndices[0]], bBky);
            }
            else
            {
                PrintMultiJob(bBky);
            }
        }

        /// <summary>
        /// Prints the first queued job; OnJobEnd decides whether the queue goes on.
        /// </summary>
        public void PrintMultiJob(bool bBky = false)
        {
            if (m_lPrintJobList.Count > 0)
            {
                PrintOneJob(m_lPrintJobList[0], bBky);
            }
        }

        /// <summary>
        /// Prints the job file that the DefaultJob setting names; an empty setting or a missing file prints nothing.
        /// </summary>
        public void PrintDefaultJob(bool bBky)
        {
            string sDefaultJob = ConfigurationManager.AppSettings["DefaultJob"];
            if (File.Exists(sDefaultJob))
            {
                PrintOneJob(sDefaultJob, bBky);
            }
        }

        private void PrintOneJob(string sFilePath, bool bBky)
        {
            PrintMode5P mode = (PrintMode5P)m_cbPrintMode.SelectedItem;
            bool bStay = false;
            m_CustomPrintControl.OnJobBegin(mode, (FeedingMode)m_cbFeedingMode.SelectedItem, m_lPrintJobList.Count, ref bStay, m_lPrintJobList.Count > 1);
            CoreInterface.PrintJobFile(sFilePath, bBky, bStay);
            m_CustomPrintControl.OnJobEnd(this, mode);
            ShowJobList();
        }

        private void ShowJobList()
        {
            m_lvJobList.Items.Clear();
            foreach (string sFilePath in m_lPrintJobList)
            {
                m_lvJobList.Items.Add(sFilePath);
            }
        }
    }
}
