/*
 * Opens exam, report and chat windows non-modally for the rest of the app. The mcqExamPage field
 * holds the most recently opened exam page, and both event handlers use it to detach the
 * exam-cancel handler, whether the event came from that exam page or from a report page.
 */
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.WPF.Pages;
using System;
using System.Windows;

namespace ObroZa.WPF.Services
{
    public class WebService : Contracts.IWebService
    {
        /// <summary>
        /// Replaced on every OpenMcqExam call, so only the latest exam page is reachable here.
        /// </summary>
        Pages.McqExamPage mcqExamPage;
        public void OpenMcqExam(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService)
        {

            mcqExamPage = new(examAttemptList, content, product, settingsService);

            mcqExamPage.McqAttemptCancelledEvent += MCQExamPage_McqAttemptCancelledEvent;

            mcqExamPage.Show();
        }        

        public void OpenMCQReport(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService)
        {
            MCQReportPage mcqReportPage = new(examAttemptList, content, product, settingsService);

            mcqReportPage.McqReportClosedEvent += McqReportPage_McqReportClosedEvent;

            mcqReportPage.Show();
        }

        public void OpenChatv1(ProductRetrive productRetrive)
        {
            // Version 1 chat opens only when the product has an EntityId, and passes an empty user
            // id.
            if ( productRetrive?.EntityId is not null)
            {
                ChatPage chatWindow = new(productRetrive.EntityId, string.Empty);
                chatWindow.Show();
            }            
        }

        public void OpenChatv2(string productId, string userId)
        {

            ChatPage chatWindow = new(productId,userId);
            chatWindow.Show();
        }

        private void MCQExamPage_McqAttemptCancelledEvent(object? sender, EventArgs e)
        {
            // Null only if no exam page has been opened yet.
            if(mcqExamPage != null)
            {
                mcqExamPage.McqAttemptCancelledEvent -= MCQExamPage_McqAttemptCancelledEvent;
            }                        
        }

        private void McqReportPage_McqReportClosedEvent(object? sender, EventArgs e)
        {
            if(mcqExamPage != null )
            {
                mcqExamPage.McqAttemptCancelledEvent -= MCQExamPage_McqAttemptCancelledEvent;
            }
        }
    }
}
