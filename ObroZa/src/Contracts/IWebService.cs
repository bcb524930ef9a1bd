/*
 * Declares opening an MCQ exam and its report, each given the attempt list, content, product and
 * settings service. It also declares two chat entry points: one takes a ProductRetrive, the other
 * a product id and a user id as strings.
 */
using ObroZa.Models;
using ObroZa.Services.Settings;

namespace ObroZa.Contracts
{
    public interface IWebService
    {
        void OpenMcqExam(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService);

        void OpenMCQReport(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService);

        void OpenChatv1(ProductRetrive productRetrive);

        void OpenChatv2(string productId, string userId);
    }
}
