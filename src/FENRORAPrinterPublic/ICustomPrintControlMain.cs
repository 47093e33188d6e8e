using SolteBex.JobListView;

namespace FENRORAPrinterPublic
{
    /// <summary>
    /// The customer hooks that the job list calls around each print.
    /// </summary>
    public abstract class ICustomPrintControlMain
    {
        /// <summary>
        /// Called before a job goes to the board; isCarriageStayInOriginPoint goes to the board with it.
        /// </summary>
        public abstract void OnJobBegin(PrintMode5P printMode,
                                        FeedingMode feedMode,
                                        int jobCount,
                                        ref bool isCarriageStayInOriginPoint,
                                        bool isYContinue);

        /// <summary>
        /// Called when Print is pressed: decides which jobs print.
        /// </summary>
        public abstract void PrintJob(JobListForm jobListForm,
                                      PrintMode5P mode,
                                      int selectedItemCount,
                                      int jobCount);

        /// <summary>
        /// Called once a job has gone to the board.
        /// </summary>
        public abstract void OnJobEnd(JobListForm jobListForm, PrintMode5P mode);
    }
}
