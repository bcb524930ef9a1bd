/*
 * Builds the web address that an exam screen loads, from the exam details passed in at navigation.
 * Init stores the details, then runs startExam. startExam picks the attempt id and formats url
 * from the exam id, the attempt count, an encrypted copy of the stored auth token and the
 * activation key. Init then copies url into SourceUrl. Any exception while building the address is
 * caught and shown as an alert, which leaves url and SourceUrl unchanged.
 */
using System;
using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using ContentPage = Xamarin.Forms.ContentPage;
using ObroZa.Utilities;

namespace ObroZa.PageModels
{
    public class MCQExamPageModel : FreshBasePageModel
    {
        readonly ISettingsService _settingsService;
        /// <summary>
        /// The settings service is kept for startExam, which reads the activation key and the auth
        /// token from it.
        /// </summary>
        public MCQExamPageModel(ISettingsService settingsService)


        {
            _settingsService = settingsService;
        }
        ActiveExamDetails _activeExamDetails;
        int _examattemptId;
        string _sourceUrl;
        string _url;
        /// <summary>
        /// One BCCrypt instance is reused for every token this page model encrypts.
        /// </summary>
        readonly BCCrypt _crypt = new BCCrypt();
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                activeExamDetails = (ActiveExamDetails)initData;
                // startExam is async void and is not awaited, but its only await is inside the
                // catch block. So url is already set when the next line reads it, and on failure
                // SourceUrl receives the unchanged url.
                startExam();
                SourceUrl = url;
            }

        }

        public ActiveExamDetails activeExamDetails
        {
            set
            {
                // Skipping equal values means a repeated assignment raises no change notification.
                if (object.Equals(_activeExamDetails, value))
                {
                    return;
                }
                _activeExamDetails = value;
                RaisePropertyChanged(PropertyNames.hgd(8572));
            }
            get
            {
                return _activeExamDetails;
            }
        }
        public int examattemptId
        {
            get
            {
                return _examattemptId;
            }
            set
            {
                if (_examattemptId == value) return;
                _examattemptId = value;
                RaisePropertyChanged(PropertyNames.hgd(8495));
            }
        }
        public string SourceUrl
        {
            set
            {
                if (string.Equals(_sourceUrl, value, StringComparison.Ordinal)) return;
                _sourceUrl = value;
                RaisePropertyChanged(PropertyNames.hgd(8685));
            }
            get
            {
                return _sourceUrl;
            }
        }
        public string url
        {
            get
            {
                return _url;
            }
            set
            {
                if (string.Equals(_url, value, StringComparison.Ordinal)) return;
                _url = value;
                RaisePropertyChanged(PropertyNames.hgd(8701));
            }
        }
        async void startExam()
        {
            int attempts = default(int);
            int exam_id = default(int);
            string encAccessKey = default(string);
            string baseUrl = default(string);
            int? examPrimaryKey = default(int?);
            try
            {
                // A Started attempt wins and stops the scan; otherwise the last Initial attempt in
                // list order is kept. For example, [Initial 4, Initial 7] gives 7 and [Initial 4,
                // Started 9, Initial 11] gives 9. If neither status appears, examattemptId keeps
                // its previous value, which is 0 on a new model.
                foreach (ExamAttempts examAttempt in activeExamDetails.examAttemptList.ExamAttempts)
                {
                    if ((ExamAttemptStatusEnum)examAttempt.EStatus == ExamAttemptStatusEnum.Started)
                    {
                        examattemptId = examAttempt.Id;
                        break;

                    }
                    else if ((ExamAttemptStatusEnum)examAttempt.EStatus == ExamAttemptStatusEnum.Initial)

                    {
                        examattemptId = examAttempt.Id;

                    }
                }
                String accessKey = ActivationKeys.GetActivationKey(_settingsService);
                examPrimaryKey = activeExamDetails.ActiveContent.Id;
                encAccessKey = EncryptAccessToken(_settingsService.AuthAccessToken);
                baseUrl = StringResources.hlm(10466);
                // Value throws if the content Id is null, which sends control to the catch and
                // skips setting url.
                exam_id = examPrimaryKey.Value;
                // The attempt count comes from the active product; any exception thrown here also
                // ends in the alert.
                attempts = ActivationIdResolver.hoi(activeExamDetails.ActiveProduct);



                // The format arguments are, in order: base address, encrypted token, activation
                // key, exam id, attempt count and attempt id.
                url = string.Format(StringResources.hlm(10355), baseUrl, encAccessKey, accessKey, exam_id, attempts, examattemptId);
            }
            catch (Exception e)
            {

                await CoreMethods.DisplayAlert(StringResources.hlm(12192), StringResources.hlm(12228), StringResources.hlm(12066));
            }
        }
        /// <summary>
        /// This is static, so every instance gets the same resource string; EncryptAccessToken
        /// passes it to AESEncryption as the second argument.
        /// </summary>
        public static string Confkey()
        {
           return StringResources.hlm(9411);
        }
        private string EncryptAccessToken(string plainText)
        {
            string cipherText=_crypt.AESEncryption(plainText, Confkey(), false);
            return cipherText;
        }
    }
}
