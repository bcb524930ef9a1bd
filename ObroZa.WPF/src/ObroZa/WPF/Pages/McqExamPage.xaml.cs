/*
 * Hosts an MCQ exam in a WebView2 control, loading either the exam page or its result page from
 * remote storage. The constructor stores the attempt list, content, product and settings, stops
 * with a message when the product is expired, and otherwise calls ShowInformationalPage or
 * ShowReportPage according to ForReport. The exam page receives its identifiers as an
 * AES-encrypted JSON payload in the URL fragment, while the report page receives them as plain
 * dash-joined text. SetDisplayAffinity lets callers apply a Win32 display affinity to this window.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using FreshMvvm;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for McqExamPage.xaml
    /// </summary>
    public partial class McqExamPage : Window
    {
        public Models.Product currentProduct { get; set; }
        public Models.Content currentContent { get; set; }
        public Models.ExamAttemptList currentExamAttempList { get; set; }
        public ISettingsService _settingService { get; set; }
        /// <summary>
        /// Sent as eaid by ShowInformationalPage; the constructor itself does not assign it.
        /// </summary>
        public int examattemptId { get; set; }
        [DllImport("user32.dll")]
        static extern bool SetWindowDisplayAffinity(IntPtr hWnd, MainWindow.DisplayAffinity dwAffinity);
        public void SetDisplayAffinity(MainWindow.DisplayAffinity displayAffinity)
        {
            // WindowInteropHelper.Handle is IntPtr.Zero until the window's native handle exists,
            // so this takes effect only once the window has been shown or its source initialized;
            // the Win32 return value is discarded.
            SetWindowDisplayAffinity(new System.Windows.Interop.WindowInteropHelper(this).Handle, displayAffinity);

        }
        private void SetThemeText()
        {

        }

        readonly BCCrypt bCCrypt = new();
        public McqExamPage(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService, bool ForReport = false)
        {
            InitializeComponent();
            currentExamAttempList = examAttemptList;
            currentProduct = product;
            _settingService = settingsService;
            currentContent = content;
            // The fields are already assigned at this point, but an expired product returns before
            // any Source is set, so no page is loaded into the WebView2.
            if (currentProduct.IsExpired == true)
            {
                MessageBox.Show("This Course has been expired.", "ObroZa");
                return;
            }
            try
            {
                SetThemeText();
                // ForReport defaults to false, so callers that omit it get the exam page rather
                // than the result page.
                if (ForReport == false)
                {
                    ShowInformationalPage();
                }
                else
                {
                    ShowReportPage();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void ShowReportPage()
        {
            var productId = currentProduct.Id;
            var contentId = currentContent.Id;
            var examId = currentContent.ExamId;
            // Prefers the first attempt with EStatus 2, then the first with EStatus 0;
            // FirstOrDefault on the int projection yields 0 when none match, so the query then
            // ends in -0.
            int examAttempId = (from ea in currentExamAttempList.ExamAttempts.Where(t => t.EStatus == 2) select ea.Id).FirstOrDefault();
            if (examAttempId == 0)
                examAttempId = (from ea in currentExamAttempList.ExamAttempts.Where(t => t.EStatus == 0) select ea.Id).FirstOrDefault();
            // For product 5, exam 12, content 40 and attempt 7 this gives 5-12-40-7, placed after
            // the # so it stays in the fragment and is not sent in the HTTP request for Test.html.
            var queryValue = productId + "-" + examId + "-" + contentId + "-" + examAttempId;
            try
            {
                webView2.Source = new Uri("https://storage.example/examstorage/MCQExam/Test.html#?data=" + queryValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Some error On Exam Result Preparation", "Error");
            }
        }
        private void ShowInformationalPage()
        {
            var productId = currentProduct.Id;
            var contentId = currentContent.Id;
            var examId = currentContent.ExamId;
            int examAttempId = examattemptId;
            // Product names are compared case-insensitively through ToLower and the first matching
            // AppMachineCode is taken; with no match, mcode is null.
            var appMachineCode = (from ap in _settingService.AllAppMachinesCourses where ap.ProductName.ToLower().Equals(currentProduct.Name.ToLower()) select ap.AppMachineCode).FirstOrDefault();
            var QsUrl = new JObject();
            QsUrl.Add("pcode", productId);
            QsUrl.Add("ceid", contentId);
            QsUrl.Add("examid", examId);
            QsUrl.Add("eaid", examAttempId);
            QsUrl.Add("mcode", appMachineCode);
            var serializedUrl = JsonConvert.SerializeObject(QsUrl);
            try
            {
                // The JSON, such as {"pcode":5,"ceid":40,...}, is encrypted with the Confkey key
                // and appended unchanged to the fragment; an exception from encryption or Uri
                // parsing shows a generic message and no page is loaded.
                var data = bCCrypt.AESEncryption(serializedUrl, Confkey(), false);
                webView2.Source = new Uri("https://storage.example/examstorage/MCQExam/Exam.html#?data=" + data);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Something Wrong", "Error");
            }

        }
        public static string Confkey()
        {
            return "YOUR-16-CHAR-KEY";
        }
        /// <summary>
        /// XORs the first eight UTF-8 bytes of the salt with the first eight UTF-8 bytes of rand
        /// and Base64-encodes the eight results, giving 12 characters ending in one '='; for
        /// example bytes 0x41 and 0x30 combine to 0x71. rand must encode to at least eight bytes or
        /// the loop throws IndexOutOfRangeException.
        /// </summary>
        private string DesKey(string rand)
        {

            var hashkeyAsbyteArray = Encoding.UTF8.GetBytes("YOUR-DES-SALT");
            var passphrase = hashkeyAsbyteArray.Take(8).ToArray();
            var xorbyte = Encoding.UTF8.GetBytes(rand);
            for (int i = 0; i < 8; i++)
            {
                passphrase[i] = (byte)(xorbyte[i] ^ passphrase[i]);
            }
            return Convert.ToBase64String(passphrase);
        }
        private void ExamWebView_WebMessageReceived(object sender, EventArgs e)
        {

        }
    }
}
