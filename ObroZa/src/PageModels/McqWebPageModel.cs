/*
 * Builds the start address for a web-based multiple-choice exam page and exposes it to the view
 * through SourceFile. When the page opens, Init receives the exam details and calls startExam.
 * startExam picks an exam attempt, encrypts the tenant id with BCCrypt and the key from Confkey,
 * and formats a query string into url. Init then copies url into SourceFile. Every bindable
 * property raises a change notification only when its value really changes.
 */
using System;
using System.Linq;
using FreshMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class McqWebPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Single encryptor instance, used only by getencodedvalue.
        /// </summary>
        private readonly BCCrypt _bCCrypt = new BCCrypt();
        private readonly ISettingsService _settingsService;
        private string _sourceFile;
        private ActiveExamDetails _activeExamDetails;
        private int _examattemptId;
        private string _url;

        public string SourceFile
        {
            get =>  _sourceFile;
            set
            {
                // Ordinal comparison, so values differing only in case still count as a change.
                if (string.Equals(_sourceFile, value, StringComparison.Ordinal))
                    return;

                _sourceFile = value;
                RaisePropertyChanged(nameof(SourceFile));
            }
        }

        public ActiveExamDetails activeExamDetails
        {
            get => _activeExamDetails;
            set
            {
                // object.Equals, so two nulls count as equal and raise no notification.
                if (Equals(_activeExamDetails, value))
                    return;

                _activeExamDetails = value;
                RaisePropertyChanged(nameof(activeExamDetails));
            }
        }

        public int examattemptId
        {
            get => _examattemptId;
            set
            {
                if (_examattemptId == value)
                    return;

                _examattemptId = value;
                RaisePropertyChanged(nameof(examattemptId));
            }
        }

        public string url
        {
            get => _url;
            set
            {
                if (string.Equals(_url, value, StringComparison.Ordinal))
                    return;

                _url = value;
                RaisePropertyChanged(nameof(url));
            }
        }
        public McqWebPageModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }
        /// <summary>
        /// initData must be an ActiveExamDetails, or the cast throws InvalidCastException; with
        /// null nothing is set and SourceFile keeps its value.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                this.activeExamDetails = (ActiveExamDetails)initData;
                // startExam has no await before it assigns url, so it runs to completion
                // synchronously and url is ready when the next line copies it.
                this.startExam();
                SourceFile = url;
            }
        }
        private async void startExam()
        {
            try
            {
                bool found = false;
                // The loop never breaks, so when several attempts have EStatus other than 7 and 8,
                // the last one in list order supplies examattemptId.
                foreach (ExamAttempts attempt in _activeExamDetails.examAttemptList.ExamAttempts.ToList())
                {
                    if ((attempt.EStatus != 8) && (attempt.EStatus != 7))
                    {
                        found = true;
                        examattemptId = attempt.Id;
                    }
                }

                // When no attempt qualifies, url is not assigned and SourceFile receives whatever
                // url already held, initially null.
                if (found)
                {
                    string token = ActivationKeys.GetActivationKey(_settingsService);
                    string mCenterCode = getencodedvalue(_settingsService.TenantId.ToString());
                    int exam = _activeExamDetails.ActiveContent.ExamId;
                    // A NoOfQues that cannot be converted throws, which lands in the catch below.
                    int questionCount = Convert.ToInt32(_activeExamDetails.NoOfQues);

                    // For exam 12, 20 questions and attempt 5, the tail reads
                    // "&exam=12&questionCount=20&examattemptId=5"; mCenterCode and mData are
                    // inserted as produced, without URL-escaping.
                    url = string.Format("{0}?mCenterCode={1}&mData={2}&exam={3}&questionCount={4}&examattemptId={5}", new object[]{ 
                                                                                                                      Constants.MCQWEB_LOCAL_HOST, 
                                                                                                                      mCenterCode,
                                                                                                                      token, 
                                                                                                                      exam, 
                                                                                                                      questionCount,
                                                                                                                      examattemptId });
                }
            }
            catch (Exception)
            {
                // Any failure above ends here, leaving url unchanged.
                await CoreMethods.DisplayAlert("Error", "The exam could not be started.", "OK");
            }
        }
        /// <summary>
        /// Supplies the key that getencodedvalue passes to AESEncryption.
        /// </summary>
        public static string Confkey()
        {
            return "<CONF_KEY>";
        }

        private string getencodedvalue(string p_)
        {
            // Encrypts the given text with the Confkey key; the third argument is passed as false.
            string mdata = _bCCrypt.AESEncryption(p_, Confkey(), false);
            return mdata;
        }
    }
}
