using System;
using System.Linq;
using FreshMvvm;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Utils;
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
            Product.Clear();
            // The product is reloaded before the network check, so the later check only guards the
            // module and content saves.
            await SyncProductAsync("", false, 0, 12, ActiveCourse.ModuleId);
            if (!DependencyService.Get<IDeviceService>().IsNetworkAvailable())
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // Modules are stored before contents, both keyed by the activation id.
            await productService.SetModules(ActiveProduct.ActivationId, ActiveProduct.Modules);
            await productService.SetContents(ActiveProduct.ActivationId, ActiveProduct.Contents);
        }

        async void CommandView_Clicked(Content_products content)
        {
            await CoreMethods.PushPageModel<ViewDetailsPageModel>(ActiveProduct, true);
        }

        public async void EnrollToCourse(Content content)
        {
            if (ActiveProduct.IsLocked)
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // The product may only be used on the device whose key matches its serial key.
            if (ActiveProduct.SerialKey != DependencyService.Get<IDeviceService>().GetDeviceKey())
            {
                await CoreMethods.DisplayAlert(AppResources.NetworkErrorTitle, AppResources.NetworkError, AppResources.Ok);
                return;
            }
            // Content type 2 opens as a theory paper and skips the attempt lookup; every other
            // type goes through the online exam flow.
            if (content.ContentTypeId == 2)
            {
                var data1 = new ActiveProductAndContent()
                {
                    ActiveProduct = this.ActiveProduct,
                    ActiveContent = content
                };
                await CoreMethods.PushPageModel<TheoryPaperPageModel>(data1, true);
                return;
            }
            else
            {
                // Only ActivationId and ContentId carry data; ContentId.Value throws when the
                // content has no id.
                GotoexamRequest goto_request = new GotoexamRequest()
                {
                    ActivationId = ActiveProduct.ActivationId,
                    ContentId = content.ContentId.Value,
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
                // An empty ExamAttempts list leaves IsExamAlreadyAttempted false and IsExamPlayed
                // false, so the exam opens.
                ExamAttemptList examAttemptList = await this.FetchExamAttemptsAsync(goto_request, "", true);
                foreach (var item in examAttemptList.ExamAttempts)
                {
                    // Status 7 and 8 never block a new attempt; any other status marks the exam as
                    // already attempted and stops it opening.
                    if (item.StatusId == 7 || item.StatusId == 8)
                    {
                        if (item.StatusId == 8)
                        {
                            // Attempts are walked in list order, so the last matching attempt in
                            // the list sets Examattempted.
                            content.Examattempted = item.ExamAttemptId;
                        }
                    }
                    else
                    {
                        IsExamAlreadyAttempted = true;
                        content.Examattempted = item.ExamAttemptId;
                    }
                }
                // Unlike the loop, this takes the first attempt with status 7 or 8, which may
                // differ from the one that set Examattempted.
                var examattemptdata = examAttemptList.ExamAttempts.FirstOrDefault(m => (m.StatusId == 8 || m.StatusId == 7));
                if (examattemptdata == null)
                {
                    content.IsExamPlayed = false;
                }
                else if (examattemptdata != null || examattemptdata.StartTime != default(DateTime))
                {
                    content.IsExamPlayed = true;
                    // The server record is updated before the local ExamPlayedDate, so a failed
                    // update leaves the local content unchanged.
                    await this.UpdateContent(content, "UpdateLastExamAttempted", examattemptdata.StartTime);
                    content.ExamPlayedDate = examattemptdata.StartTime;
                }
                else
                {
                    content.IsExamPlayed = false;
                }

                var examactivation = new ActiveExamDetails
                {
                    examAttemptList = examAttemptList,
                    ActiveProduct = ActiveProduct,
                    ActiveContent = content
                };
                if (IsExamAlreadyAttempted == false)
                {
                    // Android opens the exam through the platform web service, while other
                    // platforms push the in-app page with the attempt list.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<IWebService>().OpenMcqExam(examAttemptList, content, ActiveProduct, settingsService);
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
