/*
 * Customizes how print jobs start, run and end for the job list. OnJobBegin chooses a post-print
 * Y-action code for the printer from the print mode and feed mode, and sets whether the carriage
 * stays at its origin. PrintJob starts printing through the job list form, choosing single, multi
 * or default printing by mode and by the counts of selected or queued jobs. OnJobEnd removes the
 * head of the queue and, for HorzFast and Vert, calls PrintMultiJob again, so each finished job
 * leads to the next print call.
 */
using System;
using FENRORAPrinterM;
using SolteBex.JobListView;
using FENRORAPrinterPublic;
using System.Windows.Forms;


namespace SolteBex
{
    public class ZensaviaCustomPrintControlMain : ICustomPrintControlMain
    {
        #region OnJobBegin
        /// <summary>
        /// 横向任务开始时回调, 可以在此改变任务打印及走纸模式
        /// </summary>
        /// <param name="printMode">
        /// ref参数 传入代表当前的打印模式, 可以更改参数以在任务开始时新设置
        /// </param>
        /// <param name="feedMode">
        /// ref参数 传入代表当前的走纸模式, 可以更改参数以在任务开始时新设置
        /// </param>
        /// <param name="isYContinue">
        /// 传入参数, 代表是否纵向打印连续, 在该函数不必设置, 仅根据参数执行不同操作
        /// </param>
        public override void OnJobBegin(PrintMode5P printMode,
                                        FeedingMode feedMode,
                                        int jobCount,
                                        ref bool isCarriageStayInOriginPoint,
                                        bool isYContinue)
        {
            // The code stays 0 if no branch sets it. For example, HorzFast with a feed mode that
            // is neither LessX nor GreatX still sends 0, and the carriage flag keeps the value the
            // caller passed in.
            UInt16 ctlInfo = 0x0000;
            switch (printMode)
            {
                #region 横向快速
                case PrintMode5P.HorzFast:
                    // LessX maps to code 1 with the carriage kept at its origin. GreatX maps to
                    // code 2 with the carriage not kept there.
                    if (FeedingMode.LessX == feedMode)
                    {
                        ctlInfo = 0x0001;
                        isCarriageStayInOriginPoint = true;
                    }
                    else if (FeedingMode.GreatX == feedMode)
                    {
                        ctlInfo = 0x0002;
                        isCarriageStayInOriginPoint = false;
                    }
                    // In HorzFast the code is sent whatever jobCount is.
                    EpsonLCD.SetYActionInfoAfterPrinted(ctlInfo);
                    break;
                #endregion
                #region 横向精细
                case PrintMode5P.HorzDetail:
                    // HorzDetail acts only when jobCount is exactly 1. With 2 jobs, nothing is
                    // sent and the carriage flag is left as passed in.
                    if (FeedingMode.LessX == feedMode && 1 == jobCount)                    
                    {                     
                        ctlInfo = 0x0001;
                        EpsonLCD.SetYActionInfoAfterPrinted(ctlInfo);
                        isCarriageStayInOriginPoint = true;                        
                    }
                    else if (FeedingMode.GreatX == feedMode && 1 == jobCount)
                    {
                        ctlInfo = 0x0002;
                        EpsonLCD.SetYActionInfoAfterPrinted(ctlInfo);
                        isCarriageStayInOriginPoint = false;                        
                    }
                    break;
                #endregion
                // Other modes, such as Vert, send no code and leave the carriage flag untouched.
                default:
                    break;
            }
        }
        #endregion

        #region PrintJob
        /// <summary>
        /// 横向任务开始打印时调用, 可重写此函数以实现个性化的抓纸、毛刷、皮带的拍打动作
        /// </summary>
        /// <param name="jobListForm">当前任务所处窗口对象</param>
        /// <param name="mode">打印模式</param>
        /// <param name="selectedItemCount">选中任务项的数量</param>
        /// <param name="jobCount">任务队列中任务的总数</param>
        public override void PrintJob(JobListForm jobListForm,
                                      PrintMode5P mode,
                                      int selectedItemCount,
                                      int jobCount)
        {
            switch (mode)
            {
                case PrintMode5P.Vert:
                    // In Vert, one selected item prints alone and several print as a multi-job.
                    // With zero selected, nothing starts.
                    if (1 == selectedItemCount)
                    {
                        jobListForm.PrintJob(false);
                    }
                    else if (selectedItemCount > 1)
                    {
                        jobListForm.PrintMultiJob(false);
                    }
                    break;
                case PrintMode5P.HorzFast:
                    // In HorzFast, an empty queue falls back to the default job. Otherwise the
                    // queue is printed with the argument-free PrintMultiJob overload.
                    if (0 == jobCount)
                    {
                        jobListForm.PrintDefaultJob(false);
                    }
                    else
                    {
                        jobListForm.PrintMultiJob();
                    }
                    break;
                case PrintMode5P.HorzDetail:
                    // HorzDetail always prints the default job, whatever the selection and queue
                    // counts.
                    jobListForm.PrintDefaultJob(false);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region OnJobEnd
        /// <summary>
        /// 横向某个任务打印结束回调函数, 可继续进行其他横向任务的打印
        /// </summary>
        /// <param name="jobListForm">任务队列管理窗体对象</param>
        /// <param name="mode">打印模式</param>
        public override void OnJobEnd(JobListForm jobListForm, PrintMode5P mode)
        {
            // This guard keeps RemoveAt(0) from throwing on an empty list. HorzDetail prints the
            // default job, not a queued one, so its run leaves the queue as it is.
            if (jobListForm.m_lPrintJobList.Count > 0 && PrintMode5P.HorzDetail != mode)
            {
                // The head entry is taken as the finished job. It is removed before PrintMultiJob
                // runs, so that call sees a list without it. For example, in Vert a queue of 3
                // drops to 2 before printing resumes.
                jobListForm.m_lPrintJobList.RemoveAt(0);
                switch (mode)
                {
                    // Only HorzFast and Vert continue printing. In any other mode that reaches
                    // here, the head is removed and nothing more is printed.
                    case PrintMode5P.HorzFast:
                    case PrintMode5P.Vert:
                        jobListForm.PrintMultiJob();
                        break;
                    default:
                        break;
                }

            }
        }
        #endregion
    }
}
