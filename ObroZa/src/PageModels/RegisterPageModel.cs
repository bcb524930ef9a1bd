/*
 * Backs a registration screen: it shows a captcha image, keeps the form fields in a Register model
 * and turns a chosen country name into a dialing code. Init first draws a captcha through
 * RefreshCaptchaCommand, so a code exists before the user types. RegisterCommand checks the typed
 * text against that code, sends the form to the identity service, and either returns to login or
 * shows one validation message from the server's model state. The message is translated through
 * the locale from the settings service. Other commands open the login page or the terms and
 * privacy pages in a browser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Acr.UserDialogs;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Services.Identity;
using Serenity.Services;
using ObroZa.Services.Settings;
using ObroZa.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObroZa.Utilities;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Page model resolved by FreshMvvm, which passes the identity and settings services into the
    /// constructor and calls Init when the page is shown.
    /// </summary>
    public class RegisterPageModel : FreshBasePageModel
    {
        #region Properties

        string bitmapFilePath;
        /// <summary>
        /// Path of the drawn captcha image, set by RefreshCaptchaCommand to whatever the drawing
        /// helper returns. The ordinal check skips the change notice when the same path is set
        /// again.
        /// </summary>
        public string BitmapFilePath
        {
            get => bitmapFilePath;
            set
            {
                if (string.Equals(bitmapFilePath, value, StringComparison.Ordinal))
                    return;
                bitmapFilePath = value;
                RaisePropertyChanged(nameof(BitmapFilePath));
            }
        }

        bool isCheckBoxChecked;
        public bool IsCheckBoxChecked
        {
            get { return isCheckBoxChecked; }
            set
            {
                if (isCheckBoxChecked == value)
                    return;

                isCheckBoxChecked = value;
                RaisePropertyChanged(nameof(IsCheckBoxChecked));
            }
        }

        /// <summary>
        /// Setting this copies the value into IsCheckBoxChecked, so both properties always agree
        /// after a set here. It also raises a change notice for PrivacyPolicyVisibleIconValue, so
        /// bindings to that name re-read it.
        /// </summary>
        bool isCheckedBox;
        public bool IsCheckedBox
        {
            get => isCheckedBox;
            set
            {
                if (isCheckedBox == value)
                    return;
                isCheckedBox = value;
                RaisePropertyChanged(nameof(IsCheckedBox));

                // Only the two values true and false can arrive here, so this is a plain copy:
                // true sets IsCheckBoxChecked to true, false sets it to false.
                if (isCheckedBox == true)
                    IsCheckBoxChecked = true;
                else
                    IsCheckBoxChecked = false;
                RaisePropertyChanged("PrivacyPolicyVisibleIconValue");
            }
        }

        string captchaCode;
        /// <summary>
        /// The code the user must retype. Each change also raises CaptchaVisibleIconValue, so
        /// bindings on that name update with the new code.
        /// </summary>
        public string CaptchaCode
        {
            get => captchaCode;
            set
            {
                if (string.Equals(captchaCode, value, StringComparison.Ordinal))
                    return;
                captchaCode = value;
                RaisePropertyChanged(nameof(CaptchaCode));
                RaisePropertyChanged("CaptchaVisibleIconValue");
            }
        }

        /// <summary>
        /// The backing field of IsRegister starts as true, so IsRegister reads true until something
        /// sets it.
        /// </summary>
        bool isLogin = true;
        public bool IsRegister
        {
            get => isLogin;
            set
            {
                if (isLogin == value)
                    return;
                isLogin = value;
                RaisePropertyChanged(nameof(IsRegister));
            }
        }

        Register register;
        public Register Register
        {
            get => register;
            set
            {
                if (Equals(register, value))
                    return;
                register = value;
                RaisePropertyChanged(nameof(Register));
            }
        }

        /// <summary>
        /// Maps a country display name to its dialing code, stored as an int. Several names share a
        /// code (Canada and United States are both 1, Russia and Kazakhstan both 7), so the map
        /// only works from name to code. The same keys fill the Countries list.
        /// </summary>
        readonly Dictionary<string, int> countryCodes = new Dictionary<string, int>
        {
            {"India", 91},
            {"Afghanistan", 93},
            {"Albania", 355},
            {"Algeria", 213},
            {"American Samoa", 1684},
            {"Andorra", 376},
            {"Angola", 244},
            {"Anguilla", 1264},
            {"Antarctica", 672},
            {"Antiqua and Barbuda", 1268},
            {"Argentina", 54},
            {"Armenia", 374},
            {"Aruba", 297},
            {"Australia", 61},
            {"Austria", 43},
            {"Azerbaijan", 994},
            {"Bahamas", 1242},
            {"Bahrain", 973},
            {"Bangladesh", 880},
            {"Barbados", 1246},
            {"Belarus", 375},
            {"Belgium", 32},
            {"Belize", 501},
            {"Benin", 229},
            {"Bermuda", 1441},
            {"Bhutan", 975},
            {"Bolivia", 591},
            {"Bosnia and Herzegovina", 387},
            {"Botswana", 267},
            {"Brazil", 55},
            {"British Indian Ocean Territory", 246},
            {"British Virgin Islands", 1284},
            {"Brunei", 673},
            {"Bulgaria", 359},
            {"Burkina Faso", 226},
            {"Burundi", 257},
            {"Cambodia", 855},
            {"Cameroon", 237},
            {"Canada", 1},
            {"Cape Verde", 238},
            {"Cayman Islands", 1345},
            {"Central African Republic", 236},
            {"Chad", 235},
            {"Chile", 56},
            {"China", 86},
            {"Christmas Island", 61},
            {"Cocos Islands", 61},
            {"Colombia", 57},
            {"Comoros", 269},
            {"Cook Islands", 682},
            {"Costa Rica", 506},
            {"Croatia", 385},
            {"Cuba", 53},
            {"Curacao", 599},
            {"Cyprus", 357},
            {"Czech Republic", 420},
            {"Congo, Dem. Rep.", 243},
            {"Denmark", 45},
            {"Djibouti", 253},
            {"Dominica", 1767},
            {"Dominican Republic", 1809},
            {"Dominican Republic (1829)", 1829},
            {"Dominican Republic (1849)", 1849},
            {"East Timor", 670},
            {"Ecuador", 593},
            {"Egypt", 20},
            {"El Salvador", 503},
            {"Equatorial Guinea", 240},
            {"Eritrea", 291},
            {"Estonia", 372},
            {"Ethiopia", 251},
            {"Falkland Islands", 500},
            {"Faroe Islands", 298},
            {"Fiji", 679},
            {"Finland", 358},
            {"France", 33},
            {"French Polynesia", 689},
            {"Gabon", 241},
            {"Gambia", 220},
            {"Georgia", 995},
            {"Germany", 49},
            {"Ghana", 233},
            {"Gibraltar", 350},
            {"Greece", 30},
            {"Greenland", 299},
            {"Grenada", 1473},
            {"Guam", 1671},
            {"Guatemala", 502},
            {"Guernsey", 441481},
            {"Guinea", 224},
            {"Guinea-Bissau", 245},
            {"Guyana", 592},
            {"Haiti", 509},
            {"Honduras", 504},
            {"Hong Kong", 852},
            {"Hungary", 36},
            {"Iceland", 354},
            {"Indonesia", 62},
            {"Iran", 98},
            {"Iraq", 964},
            {"Ireland", 353},
            {"Isle of Man", 441624},
            {"Israel", 972},
            {"Italy", 39},
            {"Ivory Coast", 225},
            {"Jamaica", 1876},
            {"Japan", 81},
            {"Jersey", 441534},
            {"Jordan", 962},
            {"Kazakhstan", 7},
            {"Kenya", 254},
            {"Kiribati", 686},
            {"Kosovo", 383},
            {"Kuwait", 965},
            {"Kyrgyzstan", 996},
            {"Laos", 856},
            {"Latvia", 371},
            {"Lebanon", 961},
            {"Lesotho", 266},
            {"Liberia", 231},
            {"Libya", 218},
            {"Liechtenstein", 423},
            {"Lithuania", 370},
            {"Luxembourg", 352},
            {"Macau", 853},
            {"Macedonia", 389},
            {"Madagascar", 261},
            {"Malawi", 265},
            {"Malaysia", 60},
            {"Maldives", 960},
            {"Mali", 223},
            {"Malta", 356},
            {"Marshall Islands", 692},
            {"Mauritania", 222},
            {"Mauritius", 230},
            {"Mayotte", 262},
            {"Mexico", 52},
            {"Micronesia", 691},
            {"Moldova", 373},
            {"Monaco", 377},
            {"Mongolia", 976},
            {"Montenegro", 382},
            {"Montserrat", 1664},
            {"Morocco", 212},
            {"Mozambique", 258},
            {"Myanmar", 95},
            {"Namibia", 264},
            {"Nauru", 674},
            {"Nepal", 977},
            {"Netherlands", 31},
            {"Netherlands Antilles", 599},
            {"New Caledonia", 687},
            {"New Zealand", 64},
            {"Nicaragua", 505},
            {"Niger", 227},
            {"Nigeria", 234},
            {"Niue", 683},
            {"North Korea", 850},
            {"Northern Mariana Islands", 1670},
            {"Norway", 47},
            {"Oman", 968},
            {"Pakistan", 92},
            {"Palau", 680},
            {"Palestine", 970},
            {"Panama", 507},
            {"Papua New Guinea", 675},
            {"Paraguay", 595},
            {"Peru", 51},
            {"Philippines", 63},
            {"Pitcairn", 64},
            {"Poland", 48},
            {"Portugal", 351},
            {"Puerto Rico", 1787},
            {"Puerto Rico (1939)", 1939},
            {"Qatar", 974},
            {"Congo", 242},
            {"Reunion", 262},
            {"Romania", 40},
            {"Russia", 7},
            {"Rwanda", 250},
            {"Saint Barthelemy", 590},
            {"Saint Helena", 290},
            {"Saint Kitts and Nevis", 1869},
            {"Saint Lucia", 1758},
            {"Saint Martin", 590},
            {"Saint Pierre and Miquelon", 508},
            {"Saint Vincent and the Grenadines", 1784},
            {"Samoa", 685},
            {"San Marino", 378},
            {"Sao Tome and Principe", 239},
            {"Saudi Arabia", 966},
            {"Senegal", 221},
            {"Serbia", 381},
            {"Seychelles", 248},
            {"Sierra Leone", 232},
            {"Singapore", 65},
            {"Sint Maarten", 1721},
            {"Slovakia", 421},
            {"Slovenia", 386},
            {"Solomon Islands", 677},
            {"Somalia", 252},
            {"South Africa", 27},
            {"South Korea", 82},
            {"South Sudan", 211},
            {"Spain", 34},
            {"Sri Lanka", 94},
            {"Sudan", 249},
            {"Suriname", 597},
            {"Svalbard and Jan Mayen", 47},
            {"Swaziland", 268},
            {"Sweden", 46},
            {"Switzerland", 41},
            {"Syria", 963},
            {"Taiwan", 886},
            {"Tajikistan", 992},
            {"Tanzania", 255},
            {"Thailand", 66},
            {"Togo", 228},
            {"Tokelau", 690},
            {"Tonga", 676},
            {"Trinidad and Tobago", 1868},
            {"Tunisia", 216},
            {"Turkey", 90},
            {"Turkmenistan", 993},
            {"Turks and Caicos Islands", 1649},
            {"Tuvalu", 688},
            {"U.S. Virgin Islands", 1340},
            {"Uganda", 256},
            {"Ukraine", 380},
            {"United Arab Emirates", 971},
            {"United Kingdom", 44},
            {"United States", 1},
            {"Uruguay", 598},
            {"Uzbekistan", 998},
            {"Vanuatu", 678},
            {"Vatican", 379},
            {"Venezuela", 58},
            {"Vietnam", 84},
            {"Wallis and Futuna", 681},
            {"Western Sahara", 212},
            {"Yemen", 967},
            {"Zambia", 260},
            {"Zimbabwe", 263}
        };


        #endregion

        IIdentityService authService;
        ISettingsService _settingsService;
        private readonly BCCrypt _devcrypt = new BCCrypt();

        readonly List<string> countryNames;
        string selectedCountry;
        int index;

       

        #region Constructors

        /// <summary>
        /// Builds the country list once from the dictionary keys. The shown code never changes the
        /// dictionary, so the list stays in step with it. A fresh Register model is made here so
        /// SelectedCountry and RegisterCommand never meet a null model.
        /// </summary>
        public RegisterPageModel(IIdentityService identityService, ISettingsService settingsService)
        {
            authService = identityService;
            countryNames = countries.Keys.ToList();
            _settingsService = settingsService;
            Register = new Register();
        }

        #endregion

        #region Properties

        public Dictionary<string, int> countries { get => countryCodes; }

        public List<string> Countries{ get => countryNames; }

        /// <summary>
        /// A private layer under SelectedCountry. A change here notifies both names, so a binding
        /// to either one updates.
        /// </summary>
        string CountryName
        {
            get => selectedCountry;
            set
            {
                if (string.Equals(selectedCountry, value, StringComparison.Ordinal))
                    return;
                selectedCountry = value;
                RaisePropertyChanged(nameof(CountryName));
                RaisePropertyChanged(nameof(SelectedCountry));
            }
        }

        /// <summary>
        /// Choosing a country also writes its code into Register.CountryCode. For example, "Canada"
        /// gives 1. A name missing from the dictionary leaves TryGetValue at 0, so CountryCode
        /// becomes 0. Setting null clears the name but keeps the last code.
        /// </summary>
        public string SelectedCountry
        {
            get => CountryName;
            set
            {
                if (string.Equals(SelectedCountry, value, StringComparison.Ordinal))
                    return;
                CountryName = value;
                // This guard is needed because TryGetValue throws on a null key.
                if (CountryName != null)
                {
                    int selectedCountryCode;
                    countries.TryGetValue(SelectedCountry, out selectedCountryCode);
                    Register.CountryCode = selectedCountryCode;
                }

                RaisePropertyChanged(nameof(SelectedCountry));
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command that opens the login page model, passing
        /// true.
        /// </summary>
        public Command BackToLogin => new Command(BackToLogin_Clicked);

        async void BackToLogin_Clicked()
        {
            await CoreMethods.PushPageModel<LoginPageModel>(true);
        }
        /// <summary>
        /// Notifies only on a real change. Init writes the field directly, so resetting it there to
        /// 0 raises no notice.
        /// </summary>
        public int Index
        {
            get => index;
            set
            {
                if (index != value)
                {
                    index = value;
                    RaisePropertyChanged(nameof(Index));
                }
            }
        }

        /// <summary>
        /// Returns the same fixed key string on every call. It needs no instance, so callers can
        /// reach it through the type.
        /// </summary>
        public static string Captchakey()
        {
            string localeKey = "CaptchaCodeKey";
            return localeKey;           
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new Command. When run, it makes a new random code and stores it in
        /// CaptchaCode, then draws the code as an image and stores the path the helper returns.
        /// Only one platform branch runs, because the first two end with return.
        /// </summary>
        public Command RefreshCaptchaCommand =>
            new Command(() =>
            {
                var utility = new Utils();
                CaptchaCode = utility.GetRandomText();
                // On Android the image comes from Convert_Text_to_Image at size 24, and its
                // returned path is used as it stands.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var tempFilePath = Path.Combine(DependencyService.Get<IDeviceService>().CreateDirectoryForCaptcha(), CaptchaCode + ".png");
                    BitmapFilePath = utility.Convert_Text_to_Image(CaptchaCode, "DejaVu Serif", 24);
                    return;
                }
                if (Device.RuntimePlatform == Device.UWP)
                {
                    // Create temp file path in app cache that will be used by
                    // the native methods to draw upon
                    var tempFilePath = Path.Combine(DependencyService.Get<IDeviceService>().CreateDirectoryForCaptcha(), CaptchaCode + ".png");
                    // Here the Skia helper is given a file in the captcha directory from the
                    // platform device service, named after the code plus ".png". For example, code
                    // "AB12" gives the file name AB12.png.
                    BitmapFilePath = utility.Convert_Text_to_Image_Skia(CaptchaCode, "DejaVu Serif", 24, tempFilePath);
                    return;
                }
                // Any other platform draws at size 45 into the app data directory of
                // Xamarin.Essentials, again with the file named after the code.
                var appDataFilePath = Path.Combine(FileSystem.AppDataDirectory, CaptchaCode + ".png");
                BitmapFilePath = utility.Convert_Text_to_Image_Skia(CaptchaCode, "DejaVu Serif", 45, appDataFilePath);
            });



      
        /// <summary>
        /// Runs when FreshMvvm shows the page. Calling the base Init first keeps FreshMvvm's own
        /// setup ahead of the resets here. The captcha is then drawn at once, so CaptchaCode is
        /// never empty when the user first submits.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            index = 0;
            RefreshCaptchaCommand.Execute(null);
        }


        /// <summary>
        /// The command awaits the whole flow, so alerts and navigation happen in order inside a
        /// single run.
        /// </summary>
        public Command RegisterCommand => new Command(async () => await RegisterCommandExecution());
        async Task RegisterCommandExecution()
        {
            // The typed code must match the captcha shown before anything is sent.
            if (!string.Equals(Register.CaptchaText, CaptchaCode, StringComparison.Ordinal))
            {
                await UserDialogs.Instance.AlertAsync("The captcha code does not match.", "Authentication", "OK");
                return;
            }
            // The form is copied field by field into a SignUp request, and the typed captcha text
            // goes in as Recaptcha. ConfirmPassword is not part of the request.
            ServiceResponse Signup = await authService.Register(new SignUp { DisplayName = Register.DisplayName, Email = Register.Email, Password = Register.Password, CountryCode = Register.CountryCode, MobileNumber = Register.MobileNumber, Recaptcha = Register.CaptchaText });

            // On success the register page is popped first, then the login page model is pushed
            // with true.
            if (Signup.Succeeded)
            {
                await CoreMethods.PopPageModel();
                await CoreMethods.PushPageModel<LoginPageModel>(true);
               

                return;
            }
            else if (Signup.ModelState != null)
            {


                // ModelState is read as a map from field name to a list of messages. Each field
                // present becomes one string joined with spaces: for example, two Email messages
                // "A" and "B" become "A B". A field with no entry stays null. Email messages go
                // into familyName and DisplayName messages into givenName.
                string familyName = Signup.ModelState.ContainsKey(nameof(Register.Email)) ? string.Join(" ", Signup.ModelState[nameof(Register.Email)]) : null;
                string givenName = Signup.ModelState.ContainsKey(nameof(Register.DisplayName)) ? string.Join(" ", Signup.ModelState[nameof(Register.DisplayName)]) : null;
                string countryName = Signup.ModelState.ContainsKey(nameof(Register.CountryCode)) ? string.Join(" ", Signup.ModelState[nameof(Register.CountryCode)]) : null;
                string phone = Signup.ModelState.ContainsKey(nameof(Register.MobileNumber)) ? string.Join(" ", Signup.ModelState[nameof(Register.MobileNumber)]) : null;
                string password = Signup.ModelState.ContainsKey(nameof(Register.Password)) ? string.Join(" ", Signup.ModelState[nameof(Register.Password)]) : null;
                string verifyPassword = Signup.ModelState.ContainsKey(nameof(Register.ConfirmPassword)) ? string.Join(" ", Signup.ModelState[nameof(Register.ConfirmPassword)]) : null;

                // The locale is read from settings before any message is shown. Each message
                // string is then used as the lookup key in the resource container.
                var resources = new ResourceContainer();
                var LocaleId = await _settingsService.GetValueOrDefaultLocale();
                // Only the first field with a message is shown, in this order: DisplayName, Email,
                // MobileNumber, CountryCode, Password, ConfirmPassword. Each branch returns after
                // its alert, so later fields are never reported in the same attempt. A leading
                // space is added to the alert text.
                if (givenName != null)
                {
                    givenName = resources.GetString(givenName,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + givenName, "Authentication", "OK");
                    return;
                }

                if (familyName != null)
                {
                    familyName = resources.GetString(familyName,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + familyName, "Authentication", "OK");
                    return;
                }

                if (phone != null)
                {
                    phone = resources.GetString(phone,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + phone, "Authentication", "OK");
                    return;
                }
                if (countryName != null)
                {
                    countryName = resources.GetString(countryName,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + countryName, "Authentication", "OK");
                    return;
                }
                if (password != null)
                {
                    password = resources.GetString(password,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + password, "Authentication", "OK");
                    return;
                }

                if (verifyPassword != null)
                {
                    verifyPassword = resources.GetString(verifyPassword,LocaleId);
                    await UserDialogs.Instance.AlertAsync(" " + verifyPassword, "Authentication", "OK");
                    return;
                }

                // When ModelState exists but holds none of these six keys, the method ends without
                // any alert.
                return;
            }
            else
            {
                // Used when the call did not succeed and gave no model state. This alert is the
                // synchronous form and is not awaited, so the method returns right after it opens.
                UserDialogs.Instance.Alert("Unknown Error, Try After Some Time !!.", "Authentication", "OK");
                return;
            }
        }


        /// <summary>
        /// Each read builds a new Command that opens the terms page.
        /// </summary>
        public Command TapTermsConditions => new Command(TermsConditionsButton_Clicked_Method);
        async void TermsConditionsButton_Clicked_Method()
        {
            // Every platform except WPF uses the Xamarin.Essentials browser in system-preferred
            // mode. On WPF the link is passed to Process.Start.
            if (Device.RuntimePlatform != Device.WPF)
            {
                await Browser.OpenAsync("https://www.app.example/terms", BrowserLaunchMode.SystemPreferred);
            }
            else
            {
                System.Diagnostics.Process.Start("https://www.app.example/terms");
            }
        }

        /// <summary>
        /// Each read builds a new Command that opens the privacy policy page. It picks the platform
        /// path the same way the terms command does.
        /// </summary>
        public Command TapCommand => new Command(PrivacyPolicyButton_Clicked_Method);
        async void PrivacyPolicyButton_Clicked_Method()
        {
            if (Device.RuntimePlatform != Device.WPF)
            {
                await Browser.OpenAsync("https://www.company.example/privacy-policy/", BrowserLaunchMode.SystemPreferred);
            }
            else
            {
                System.Diagnostics.Process.Start("https://www.company.example/privacy-policy/");
            }
        }
        #endregion
    }
}
