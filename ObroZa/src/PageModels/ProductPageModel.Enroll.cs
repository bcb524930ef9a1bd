/*
 * Handles the product screen's reload, details and exam-entry actions. Reload_Clicked refills
 * ModulesAndContents and, only when the device is online, asks productService to refresh modules
 * and contents. EnrollToCourse lets the user in only if the product is not expired and the
 * product's serial key matches this device's key. It then sends type-2 content to the theory paper
 * page. Any other content has its exam attempts fetched and its played state updated, and then
 * either opens the MCQ exam or shows an already-attempted alert.
 */
using System;
using System.Linq;
using FreshMvvm;
using ObroZa.Models;
using ObroZa.Pages;
using Xamarin.Forms;
using static Xamarin.Forms.Device;
using ObroZa.Contracts;
using ObroZa.Services;
using Microsoft.AppCenter.Analytics;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        async void Reload_Clicked()
        {
            // The list is cleared and reloaded before the connectivity check, so it is refilled
            // even when offline.
            ModulesAndContents.Clear();
            await LoadModules("", CurrentModule.Id, false, 0, 12);
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // Modules are refreshed before contents, each from its own product file path.
            await productService.SetModules(CurrentProduct.Id, CurrentProduct.ProductModuleS3FilePath);
            await productService.SetContents(CurrentProduct.Id, CurrentProduct.ProductS3FilePath);
        }

        async void OpenProductDetails(object content)
        {
            // The content argument is ignored; only CurrentProduct is passed to the details page.
            await CoreMethods.PushPageModel<ViewDetailsPageModel>(CurrentProduct, true);
        }

        public async void EnrollToCourse(Content content)
        {
            if (CurrentProduct.IsExpired)
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // Entry requires the serial key read from the product to equal the key derived from
            // this device.
            if (SerialKeyReader.Get(CurrentProduct) != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // Type-2 content skips the attempt lookup and opens the theory paper page with the
            // product and content bundled.
            if (content.ExamEExamType == 2)
            {
                var data1 = new ActiveProductAndContent()
                {
                    ActiveProduct = CurrentProduct,
                    ActiveContent = content
                };
                await CoreMethods.PushPageModel<TheoryPaperPageModel>(data1, true);
                return;
            }
            else
            {
                // Only ActivationId and ContentId carry values; all other fields are left empty or
                // zero for the attempt lookup.
                GotoexamRequest goto_request = new GotoexamRequest()
                {
                    ActivationId = CurrentProduct.Id,
                    ContentId = content.Id.Value,
                    CourseName = null,
                    DurationRemain = 0,
                    EndDate = null,
                    ExamAttemptId = 0,
                    ExamAttemptSectionId = 0,
                    ExamCode = null,
                    ExamSectionId = 0,
                    Instruction = null,
                    IsSectionTimeFinished = false,
                    MarksObtained = 0f,
                    NextExamSectionId = 0,
                    ProductName = null,
                    SectionInstruction = null,
                    StartDate = null,
                    StudentDisplayName = null,
                    TenantName = null,
                    TotalMarks = 0,
                    TimeRemainInMins = 0,
                    TimeTaken = 0,
                    TotalTime = 0
                };
                bool IsExamAlreadyAttempted = false;
                ExamAttemptList examAttemptList = await this.FetchExamAttemptsAsync(goto_request, "", true);
                // An attempt with status 8 sets Examattempted, and one with status 7 changes
                // nothing. Any other status marks the exam as already attempted. Later items
                // overwrite earlier ones, so with attempts [status 8, Id 5] then [status 3, Id 9],
                // Examattempted ends as 9 and the alert is shown.
                foreach (var item in examAttemptList.ExamAttempts)
                {
                    if (item.EStatus == 7 || item.EStatus == 8)
                    {
                        if (item.EStatus == 8)
                        {
                            content.Examattempted = item.Id;
                        }
                    }
                    else
                    {
                        IsExamAlreadyAttempted = true;
                        content.Examattempted = item.Id;
                    }
                }
                // The first attempt with status 7 or 8 decides IsExamPlayed and supplies the start
                // time stored on the content.
                var examattemptdata = examAttemptList.ExamAttempts.FirstOrDefault(m => (m.EStatus == 8 || m.EStatus == 7));
                if (examattemptdata == null)
                {
                    content.IsExamPlayed = false;
                }
                else if (examattemptdata != null || examattemptdata.StartedAt != default(DateTime))
                {
                    content.IsExamPlayed = true;
                    // The start time is saved through UpdateContent before it is copied onto the
                    // in-memory content.
                    await this.UpdateContent(content, "UpdateLastExamAttempted", examattemptdata.StartedAt);
                    content.ExamPlayedDate = examattemptdata.StartedAt;
                }
                else
                {
                    content.IsExamPlayed = false;
                }

                var examactivation = new ActiveExamDetails
                {
                    examAttemptList = examAttemptList,
                    ActiveProduct = CurrentProduct,
                    ActiveContent = content
                };
                // The exam opens only when no attempt had a status other than 7 or 8.
                if (IsExamAlreadyAttempted == false)
                {
                    // Android opens the exam through the platform web service; other platforms
                    // push McqWebPageModel with the bundled attempt, product and content.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<IWebService>().OpenMcqExam(examAttemptList, content, CurrentProduct, settingsService);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<McqWebPageModel>(examactivation, false);
                    }
                }
                else
                {
                    await CoreMethods.DisplayAlert(AppResources.ExamAlreadyAttempted, AppResources.MultipleExamAttempted, AppResources.Ok);
                }
            }
        }
    }
}
