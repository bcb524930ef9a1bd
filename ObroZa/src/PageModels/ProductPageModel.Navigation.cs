/*
 * Handles module search, opening an exam content's report, and breadcrumb navigation for the
 * product page. Search and breadcrumb navigation both empty the shown list and reload the first
 * page through LoadModules, using the current SearchedText and CurrentModule with page 0 and size
 * 12. Starting a content first checks that the product has not expired and that the product's
 * serial key matches this device's key. It then branches on the content's exam type: type 1
 * fetches attempts before opening the MCQ report, and type 2 pushes the theory report page.
 */
using System;
using System.Collections.ObjectModel;
using FreshMvvm;
using ObroZa.Models;
using Xamarin.Forms;
using ObroZa.Interfaces;
using ObroZa.Contracts;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        /// <summary>
        /// The argument is not used; the search text comes from SearchedText and the search stays
        /// within CurrentModule.
        /// </summary>
        private async void SearchModules(object obj)
        {
            // The shown modules and contents are cleared, then the first page matching the search
            // text is loaded.
            ModulesAndContents.Clear();
            await LoadModules(SearchedText, CurrentModule.Id, false, 0, 12);
        }

        private async void StartOrContinueButtonClicked(Content content)
        {
            // An expired product stops here, before the device check or any attempt fetch.
            if (CurrentProduct.IsExpired)
            {
                await CoreMethods.DisplayAlert(MagicStrings.ActiveProductInActiveTitle, MagicStrings.ActiveProductInActiveMessage, MagicStrings.OkText);
                return;
            }

            // The product may only be used on the device it was activated on.
            if (SerialKeyReader.Get(CurrentProduct) != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert(MagicStrings.ProductCompleteTitle, MagicStrings.ProductFullyCompletedMessage, MagicStrings.OkText);
                return;
            }

            // If MCQ Exam, fetch the exam attempts for the given content, then open the report.
            if (content.ExamEExamType == 1)
            {
                // Only ActivationId and ContentId carry real values; every other field is zero,
                // false or null.
                GotoexamRequest request = new GotoexamRequest()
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
                    MarksObtained = 0.0f,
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
                var examAttemptList = await FetchExamAttemptsAsync(request, string.Empty, true);

                // The content is flagged completed when any attempt has EStatus 8. The flag is
                // only set to true here, so a flag already set on the content stays set.
                foreach (var exam in examAttemptList.ExamAttempts)
                {
                    if (exam.EStatus == 8)
                    {
                        content.IsExamCompleted = true;
                    }
                }

                ActiveExamDetails details = new ActiveExamDetails()
                {
                    examAttemptList = examAttemptList,
                    ActiveProduct = CurrentProduct,
                    ActiveContent = content,
                };
                // On platforms other than iOS the report opens through the platform IWebService;
                // on iOS it opens by pushing McqWebPageModel with the details.
                if (content.IsExamCompleted)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.iOS)
                    {
                        DependencyService.Get<IWebService>().OpenMCQReport(examAttemptList, content, CurrentProduct, settingsService);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<McqWebPageModel>(details,false,true);
                    }
                }
                else
                {
                    // An unfinished MCQ exam only shows an information alert.
                    await CoreMethods.DisplayAlert(MagicStrings.InformationText, MagicStrings.PortalContentMessage, MagicStrings.OkText);
                    return;
                }
            }

            // If Theory, navigate to Theory Report Page.
            if (content.ExamEExamType == 2)
            {
                ActiveProductAndContent details = new ActiveProductAndContent()
                {
                    ActiveProduct = CurrentProduct,
                    ActiveContent = content,
                };

                // Type 2 content needs no attempt fetch and goes straight to the theory report.
                await CoreMethods.PushPageModel<ShowTheoryExamReportPageModel>(details, true, true);
            }
        }

        /// <summary>
        /// The breadcrumb: picking a module of the trail goes back to it.
        /// </summary>
        public Command NavigateToModuleCommand => new Command<Module>(NavigateToModule);

        /// <summary>
        /// Trims ModuleStack so the picked module becomes the last entry. For example, with stack
        /// [A,B,C,D] and B picked, IndexOf gives 1 and currentIndex is 2, so D and then C are
        /// removed, leaving [A,B]. A module not in the stack gives currentIndex 0, which empties
        /// the stack.
        /// </summary>
        private async void NavigateToModule(Module module)
        {
            // Picking the module already shown does nothing, which avoids a reload.
            if (CurrentModule == module)
            {
                return;
            }

            int currentIndex = ModuleStack.IndexOf(module) + 1;
            int lastIndex = ModuleStack.Count - 1;
            while (ModuleStack.Count > currentIndex)
            {
                ModuleStack.RemoveAt(lastIndex);
                lastIndex--;
            }
            CurrentModule = module;
            // A new collection is assigned here, where search clears the existing one. The paging
            // counters are reset so that loading restarts from page 0.
            ModulesAndContents = new ObservableCollection<IViewMapper>();
            PageSize = 0;
            CurrentPage = 0;
            TotalPages = 0;
            await LoadModules(SearchedText, CurrentModule.Id, false, 0, 12);
        }
    }
}
