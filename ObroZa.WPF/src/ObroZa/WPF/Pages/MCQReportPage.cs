using System;
using ObroZa.Models;
using ObroZa.Services.Settings;

namespace ObroZa.WPF.Pages
{
    public partial class McqExamPage
    {
        /// <summary>
        /// Raised when the exam window is closed, leaving the attempt.
        /// </summary>
        public event EventHandler McqAttemptCancelledEvent;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            McqAttemptCancelledEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The MCQ exam window showing the report of an attempt.
    /// </summary>
    public class MCQReportPage : McqExamPage
    {
        /// <summary>
        /// Raised when the report window is closed.
        /// </summary>
        public event EventHandler McqReportClosedEvent;

        public MCQReportPage(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService)
            : base(examAttemptList, content, product, settingsService, true)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            McqReportClosedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
