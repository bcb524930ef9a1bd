/*
 * Plain data classes for the app's API payloads: per-platform app versions, a stream status
 * request and reply, a login form that raises change events, the signed-URL details for M3U8
 * playback, and a multiple-choice exam with its questions and options. They hold no shared state
 * and need no call order. Only GetAppVersion and Login contain logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObroZa.Models
{
    /// <summary>
    /// CurrentVersion reads Xamarin.Forms Device.RuntimePlatform on every access and returns the
    /// matching field. Any platform other than Android, iOS or macOS gets WindowsAppVersion.
    /// Newtonsoft's JsonIgnore keeps this derived value out of serialized JSON.
    /// </summary>
    public class GetAppVersion
    {
        public int Id { get; set; }
        public string WindowsAppVersion { get; set; }
        public string AndroidAppVersion { get; set; }
        public string IosAppVersion { get; set; }
        public string MacAppVersion { get; set; }
        public int TenantId { get; set; }
        public bool MandatoryUpdate { get; set; }

        /// <summary>
        /// The version published for the platform the app runs on.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string CurrentVersion => Xamarin.Forms.Device.RuntimePlatform switch
        {
            Xamarin.Forms.Device.Android => AndroidAppVersion,
            Xamarin.Forms.Device.iOS => IosAppVersion,
            Xamarin.Forms.Device.macOS => MacAppVersion,
            _ => WindowsAppVersion
        };
    }

    public class StreamStatusRequest
    {
        public string StreamId { get; set; }
    }

    public class StreamStatusResponse
    {
        public string StreamStatus { get; set; }
        /// <summary>
        /// Nullable, so a reply that leaves this out can be told apart from an explicit false.
        /// </summary>
        public bool? IsHostJoined { get; set; }
        public string status { get; set; }
        public string StatusAllowed { get; set; }
        public string ResultMessage { get; set; }
    }

    /// <summary>
    /// Both setters return early when the new string equals the old one under ordinal comparison,
    /// so reassigning the same value, including null over null, raises no PropertyChanged. A
    /// case-only change such as "bob" to "Bob" does raise it.
    /// </summary>
    public class Login: INotifyPropertyChanged
    {
        private string userName;
        private string password;

        public string UserName
        {
            get { return userName; }
            set
            {
                if (string.Equals(userName, value, StringComparison.Ordinal))
                    return;
                userName = value;
                // The event args instance comes from PropertyChangeArgs rather than being built on
                // each set.
                OnPropertyChanged(PropertyChangeArgs.UserName);
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                    return;
                password = value;
                OnPropertyChanged(PropertyChangeArgs.Password);
            }
        }

        /// <summary>
        /// The field target puts NonSerialized on the compiler-generated delegate field behind the
        /// event, so serializing a Login leaves its subscribers out.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }

    /// <summary>
    /// Pairs the product and content being played with two signed URLs, one for the playlist and
    /// one for the key file. Each has its own port and client id and secret, and the IV sits
    /// alongside them.
    /// </summary>
    public class M3U8PlayDetails
    {
        public Product activeProduct { get; set; }
        public Content activeContent { get; set; }
        public ProductRetrive productRetrive { get; set; }

        public string signedM3U8Url { get; set; }
        public string signedFileKeyUrl { get; set; }
        public string IV { get; set; }
        public int M3U8Port { get; set; }
        public int KeyPort { get; set; }

        public string M3U8File { get; set; }
        public string M3U8ClientId { get; set; }
        public string M3U8ClientSecret { get; set; }
        public string KeyFile { get; set; }
        public string KeyClientId { get; set; }
        public string KeyClientSecret { get; set; }

    }

    /// <summary>
    /// An exam carries three flat lists rather than a nested tree. Questions and options are linked
    /// through their QuestionId values.
    /// </summary>
    public class MCQExam
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ExamName { get; set; }
        public int EExamType { get; set; }
        public string Instruction { get; set; }
        public float NegativeMarks { get; set; }
        public float MaxMarks { get; set; }
        public int ResultType { get; set; }
        public int DurationInSeconds { get; set; }
        public bool DisableEdit { get; set; }
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public List<ExamQuestions> ExamQuestions { get; set; }
        public List<Questions> Questions { get; set; }
        public List<QuestionOptions> QuestionOptions { get; set; }
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }
    }

    /// <summary>
    /// Joins one exam to one question via ExamId and QuestionId, with per-exam marks and a float
    /// SortOrder.
    /// </summary>
    public class ExamQuestions
    {
        public int Id { get; set; }
        public int ExamId { get; set; }
        public int QuestionId { get; set; }
        public float SortOrder { get; set; }
        public float Marks { get; set; }
        public int CourseId { get; set; }
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public bool IsNegativeMarkingApplicable { get; set; }
        public string Question { get; set; }
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }
    }

    public class Questions
    {
        public int Id { get; set; }
        public int QuestionId { get; set; }
        public float SortOrder { get; set; }
        public float Marks { get; set; }
        public int CourseId { get; set; }
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public string Question { get; set; }
        public int InsertUserId { get; set; }
    }

    /// <summary>
    /// Belongs to a question through QuestionId. Nothing here limits how many options for one
    /// question have IsCorrect set.
    /// </summary>
    public class QuestionOptions
    {
        public int Id { get; set; }
        public int QuestionId { get; set; }
        public string QuestionOption { get; set; }
        public bool IsCorrect { get; set; }
    }

}
