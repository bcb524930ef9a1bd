/*
 * Backs the shop registration page: it holds the registration request, the country picker state
 * and a generated captcha, and exposes commands for navigation, legal pages and submission.
 * Picking a country looks its name up in countries and writes the number into both CountryCode and
 * the request's phone confirmation data. Init and RefreshCaptchaCommand make new captcha text and
 * render it to an image whose result lands in BitmapFilePath; the rendering call depends on the
 * runtime platform. RegisterCommand sends Register through the auth service and moves on to the
 * code-check page, or shows an alert on an HTTP failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.NopModels.Register;
using ObroZa.NopServices;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    /// <summary>
    /// FreshMvvm resolves this page model, injects the constructor services and calls Init when the
    /// page is pushed, so the captcha exists only after Init has run.
    /// </summary>
    public class ShopRegisterPageModel:FreshBasePageModel
    {
        /// <summary>
        /// Used only by RegisterCommand to submit the registration.
        /// </summary>
        private readonly INopAuthService _authService;
        private readonly ISettingsService _settingsService;
        private readonly BCCrypt _crypt = new BCCrypt();   

        /// <summary>
        /// Register must be created here because the SelectedCountry setter writes into
        /// Register.PhoneNumberConfirmation, and a country pick before a Register exists would
        /// fail.
        /// </summary>
        public ShopRegisterPageModel(INopAuthService nopAuthService, ISettingsService settingsService)
        {

            _authService = nopAuthService;
            Register = new NopApi_RegisterRequest();
            _settingsService = settingsService;
            // Countries is a snapshot of the dictionary keys taken once, so entries added to
            // countries later do not reach the picker.
            Countries = countries.Keys.ToList();
            
        }
        
        
        /// <summary>
        /// Holds whatever the captcha rendering call returned; the property name BitmapFilePath is
        /// what the view binds to.
        /// </summary>
        private string _CaptchaString;

        public string BitmapFilePath
        {
            get => _CaptchaString;
            set
            {
                // String equality skips the change notification when the same value is assigned
                // again, so a binding reload does not loop.
                if (string.Equals(_CaptchaString, value))
                    return;
                _CaptchaString = value;
                RaisePropertyChanged(nameof(BitmapFilePath));
            }
        }

        /// <summary>
        /// Mirrors IsCheckedBox; it has no setter logic of its own beyond notification.
        /// </summary>
        private bool _isCheckBoxChecked = false;
        public bool IsCheckBoxChecked
        {
            get => _isCheckBoxChecked;
            set
            {

                if (_isCheckBoxChecked == value)
                
                return;
                _isCheckBoxChecked = value;

                RaisePropertyChanged(nameof(IsCheckBoxChecked));
            }
        }
         
        private bool _isConditionsChecked;
        /// <summary>
        /// Setting this also pushes the same value into IsCheckBoxChecked, so a binding to either
        /// property sees the change.
        /// </summary>
        public bool IsCheckedBox
        {
            get => _isConditionsChecked;
            set
            {
                if (_isConditionsChecked == value)
                {
                    return;
                }
                _isConditionsChecked= value;
                RaisePropertyChanged(nameof(IsCheckedBox));
                // Assigning through the property, not the field, makes IsCheckBoxChecked raise its
                // own notification as well.
                IsCheckBoxChecked = _isConditionsChecked ? true : false;
                RaisePropertyChanged(nameof(IsCheckedBox));

            }
        }
        /// <summary>
        /// Set from SelectedCountry as the number found in countries, turned into text; for example
        /// "India" gives "91".
        /// </summary>
        private string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set
            {
                if (string.Equals(_countryCode, value))
                {
                    return;
                }
                _countryCode = value;
                RaisePropertyChanged(nameof(CountryCode));
            }
        }
        /// <summary>
        /// The captcha text that was rendered into the image; each refresh replaces it with new
        /// random text from Utils.
        /// </summary>
        private string _captchaCode;
        public string CaptchaCode
        {
            get => _captchaCode;
            set
            {
                if (string.Equals(_captchaCode,value))
                {
                    return;
                }
                _captchaCode= value;
                RaisePropertyChanged(nameof(CaptchaCode));
                RaisePropertyChanged(nameof(CaptchaCode));
            }
        }
        
        /// <summary>
        /// The request object the form fields bind into; RegisterCommand sends this same instance,
        /// not a copy it builds itself.
        /// </summary>
        private NopApi_RegisterRequest _register;
        public NopApi_RegisterRequest Register
        {
            get => _register;
            set
            {
                if (Equals(_register, value))
                {
                    return;
                }
                _register = value;
                RaisePropertyChanged(nameof(Register));
            }
        }
        
        /// <summary>
        /// Maps a display name to an integer used as the country code; names must be unique because
        /// a collection initializer calls Add, which throws on a repeated key when the instance is
        /// built, while numbers may repeat, as "Canada" and "United States" both map to 1.
        /// </summary>
        public Dictionary<string, int> countries { get; } = new Dictionary<string, int>
        {
            {"India",91},
            {"Afghanistan",93},
            {"Albania",355},
            {"Algeria",213 },
            {"American Samoa",1684},
            {"Andorra",376},
            {"Angola",244},
            {"Anguilla",1264},
            {"Antarctica",672},
            {"Antigua and Barbuda",1268},
            {"Argentina",54},
            {"Armenia",374},
            {"Aruba",297},
            {"Australia",61},
            { "Austria",43},
            {"Azerbaijan",994 },
            {"Bahamas",1242},
            {"Bahrain",973 },
            {"Bangladesh",880 },
            {"Barbados",1246},
            {"Belarus",375},
            {"Belgium",32},
            {"Belize",501},
            {"Benin",229 },
            {"Bermuda",1441},
            {"Bhutan",975 },
            {"Bolivia",591 },
            {"Bosnia And Herzegovina",387},
            {"Botswana",267 },
            {"Brazil",55},
            {"British Indian Ocean Territory",246},
            {"British Virgin Islands",1284 },
            {"Brunei Darussalam",673 },
            {"Bulgaria",359},
            {"Burkina Faso",226 },
            {"Burundi",257},
            {"Cambodia",855 },
            {"Cameroon",237},
            {"Canada",1},
            {"Cape Verde",238},
            {"Cayman Islands",1345},
            {"Central African Republic",236},
            {"Chad",235 },
            {"Chile",56},
            {"China",86},
            {"Christmas Island",61},
            {"Cocos (Keeling) Islands",61},
            {"Colombia",57},
            {"Comoros",269 },
            {"Cook Islands",682 },
            {"Costa Rica",506 },
            {"Croatia",385},
            {"Cuba",53},
            {"Curacao",599 },
            {"Cyprus",357},
            {"Czech Republic",420 },
            {"Democratic Republic of the Congo",243},
            { "Denmark",45},
            {"Djibouti",253},
            {"Dominica",1767},
            {"Dominican Republic",1809 },
            {"Dominican Republic (1829)",1829 },
            {"Dominican Republic (1849)",1849 },
            {"East Timor",670},
            {"Ecuador",593 },
            {"Egypt",20},
            {"El Salvador",503 },
            {"Equatorial Guinea",240 },
            {"Eritrea",291},
            {"Estonia",372},
            {"Ethiopia",251},
            {"Falkland Islands (Malvinas)",500 },
            {"Faroe Islands",298},
            {"Fiji",679},
            {"Finland",358},
            {"France",33},
            {"French Guiana",689 },
            {"Gabon",241},
            {"Gambia",220},
            {"Georgia",995},
            {"Germany",49},
            {"Ghana",233 },
            {"Gibraltar",350},
            {"Greece",30},
            {"Greenland",299},
            {"Grenada",1473},
            {"Guam",1671},
            {"Guatemala",502 },
            {"Guernsey",441481},
            {"Guinea",224},
            {"Guinea-Bissau",245},
            {"Guyana",592 },
            {"Haiti",509},
            {"Honduras",504},
            {"Hong Kong",852},
            {"Hungary",36},
            {"Iceland",354},
            {"Indonesia",62},
            {"Iran",98},
            {"Iraq",964},
            {"Ireland",353},
            {"Isle Of Man",441624 },
            {"Israel",972},
            {"Italy",39},
            {"Cote D\'ivoire",225},
            {"Jamaica",1876},
            {"Japan",81},
            {"Jersey",441534 },
            { "Jordan", 962 },
            { "Kazakhstan", 7 },
            { "Kenya", 254 },
            { "Kiribati", 686 },
            { "Kosovo", 383 },
            { "Kuwait", 965 },
            { "Kyrgyz Republic", 996 },
            { "Lao People's Democratic Republic", 856 },
            { "Latvia", 371 },
            { "Lebanon", 961 },
            { "Lesotho", 266 },
            { "Liberia", 231 },
            { "Libyan Arab Jamahiriya", 218 },
            { "Liechtenstein", 423 },
            { "Lithuania", 370 },
            { "Luxembourg", 352 },
            { "Macao", 853 },
            { "Macedonia", 389 },
            { "Madagascar", 261 },
            { "Malawi", 265 },
            { "Malaysia", 60 },
            { "Maldives", 960 },
            { "Mali", 223 },
            { "Malta", 356 },
            { "Marshall Islands", 692 },
            {"Mauritania",222},
            {"Mauritius",230},
            {"Mayotte",262},
            { "Mexico", 52 },
            { "Micronesia", 691 },
            {"Moldova",373 },
            {"Monaco",377 },
            {"Mongolia",976 },
            {"Montenegro",382 },
            {"Montserrat",1664 },
            {"Morocco",212},
            {"Mozambique",258},
            {"Myanmar",95},
            {"Namibia",264 },
            {"Nauru",674 },
            {"Nepal",977},
            {"Netherlands",31},
            {"Netherlands Antilles",599},
            {"New Caledonia",687},
            {"New Zealand",64 },
            {"Nicaragua",505 },
            {"Niger",227},
            {"Nigeria",234},
            {"Niue",683},
            {"North Korea",850},
            {"Northern Mariana Islands",1670},
            {"Norway",47},
            {"Oman",968 },
            {"Pakistan",92 },
            {"Palau",680 },
            {"Palestinian Territories",970 },
            {"Panama",507 },
            {"Papua New Guinea",675},
            {"Paraguay",595 },
            {"Peru",51},
            {"Philippines",63 },
            {"Pitcairn Island",64 },
            {"Poland",48},
            {"Portugal",351 },
            {"Puerto Rico",1787 },
            {"Puerto Rico (1939)",1939 },
            {"Qatar",974 },
            {"Republic of the Congo",242 },
            {"Reunion",262 },
            {"Romania",40},
            {"Russia",7},
            {"Rwanda",250 },
            {"Saint Barthelemy",590 },
            {"Saint Helena",290 },
            {"Saint Kitts and Nevis",1869 },
            {"Saint Lucia",1758 },
            {"Saint Martin",590 },
            {"Saint Pierre and Miquelon",508 },
            {"Saint Vincent and the Grenadines",1784 },
            {"Samoa",685},
            {"San Marino",378 },
            {"Sao Tome and Principe",239 },
            {"Saudi Arabia",966 },
            {"Senegal",221},
            {"Serbia",381 },
            {"Seychelles",248 },
            {"Sierra Leone",232 },
            {"Singapore",65 },
            {"Sint Maarten",1721 },
            {"Slovakia",421 },
            {"Slovenia",386 },
            {"Solomon Islands",677 },
            {"Somalia",252 },
            {"South Africa",27},
            {"South Korea",82 },
            {"South Sudan",211 },
            {"Spain",34},
            {"Sri Lanka",94 },
            {"Sudan",249 },
            {"Suriname",597 },
            {"Spitsbergen",47 },
            {"Swaziland",268 },
            {"Sweden",46},
            {"Switzerland",41},
            {"Syria",963 },
            {"Taiwan",886 },
            {"Tajikistan",992 },
            {"Tanzania",255 },
            {"Thailand",66 },
            {"Togo",228},
            {"Tokelau",690},
            {"Tonga",676},
            {"Trinidad and Tobago",1868 },
            {"Tunisia",216},
            {"Turkey",90},
            {"Turkmenistan",993 },
            {"Turks and Caicos Islands",1649},
            {"Tuvalu",688 },
            {"US Virgin Islands",1340 },
            {"Uganda",256 },
            {"Ukraine",380 },
            {"United Arab Emirates",971 },
            {"United Kingdom",44},
            {"United States",1 },
            {"Uruguay",598 },
            {"Uzbekistan",998 },
            {"Vanuatu",678 },
            {"Vatican",379},
            {"Venezuela",58},
            {"Vietnam",84},
            {"Wallis And Futuna Islands",681},
            {"Western Sahara",212},
            {"Yemen",967 },
            {"Zambia",260 },
            {"Zimbabwe",263 },

        };

        /// <summary>
        /// Read-only list of the dictionary's names that the country picker binds to.
        /// </summary>
        public List<string> Countries { get; }

        string _selectedCountry;
        /// <summary>
        /// Private backing property so that one assignment raises notifications for both this name
        /// and SelectedCountry.
        /// </summary>
        private string SelectedCountryName
        {
            get => _selectedCountry;
            set
            {
                if (string.Equals(_selectedCountry, value))
                {
                    return;
                }
                _selectedCountry = value;
                RaisePropertyChanged(nameof(SelectedCountryName));
                RaisePropertyChanged(nameof(SelectedCountry));
            }
        }

        /// <summary>
        /// Public face of the country picker; the getter returns the private name, and the setter
        /// also derives the code from it.
        /// </summary>
        public string SelectedCountry
        {
            get => SelectedCountryName;
            set
            {
                // Comparing with the current value avoids a repeat lookup and repeat notifications
                // when the picker reports the same selection.
                if (string.Equals(SelectedCountry, value))
                {
                    return;
                }
                SelectedCountryName = value;
                // A null selection clears the name but leaves CountryCode and the request field at
                // their previous values.
                if (SelectedCountryName != null)
                {
                    // When the name is missing from countries, TryGetValue leaves index at 0, so
                    // CountryCode becomes "0" rather than an error.
                    countries.TryGetValue(SelectedCountry, out var index);
                    
                    CountryCode = $"{index}";
                    // The request receives the same numeric text as CountryCode, for example "44"
                    // for "United Kingdom".
                    Register.PhoneNumberConfirmation.SelectedCountryTwoLetterIsoCode = $"{index}";
                }

                RaisePropertyChanged(nameof(SelectedCountry));
            }
        }

        int _myVar;
        /// <summary>
        /// Init resets the field directly to 0, which bypasses this setter and so raises no change
        /// notification.
        /// </summary>
        public int Index
        {
            get => _myVar;
            set
            {
                if(_myVar != value)
                {
                    _myVar = value;
                    RaisePropertyChanged(nameof(Index));
                }
                
            }
        }
        /// <summary>
        /// Back
        /// </summary>
        public Xamarin.Forms.Command BackCommand => new Xamarin.Forms.Command(async () =>
        {
            // Removes this page model from the navigation stack and returns to the previous page.
            await CoreMethods.PopPageModel();
        });
        /// <summary>
        /// Return Static
        /// </summary>
        /// <returns></returns>
        public static string Captchakey()
        {
            // Always returns the same fixed key text; it does not depend on any captcha state.
            return "captchaKey";
        }
        
        /// <summary>
        /// Pushes a login page model onto the stack instead of popping back, so the registration
        /// page stays beneath it.
        /// </summary>
        public Xamarin.Forms.Command BackToLogin => new Xamarin.Forms.Command(async () =>
        {
            await CoreMethods.PushPageModel<ShopLoginPageModel>(true);
        });
       
        /// <summary>
        /// Each read of this property builds a new Command; the body repeats the captcha steps of
        /// Init.
        /// </summary>
        public Xamarin.Forms.Command RefreshCaptchaCommand => new Xamarin.Forms.Command(() =>
        {
           Utils convert = new Utils();

            // The new text is stored before rendering so the image file name and the image content
            // use the same value.
            CaptchaCode=  convert.GetRandomText();
            // On iOS the text is rendered without a target path; the folder path computed here is
            // not passed on.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var folderPath = DependencyService.Get<IDeviceService>().AppDir();
                var basepath = Path.Combine(folderPath, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image(CaptchaCode, "withoutEmoji", 24);
                return;

            }
            // On Android the image is drawn with the Skia-based call into the device app folder,
            // named after the captcha text, for example "AB12.png".
            if (Device.RuntimePlatform == Device.Android)
            {
                var folderPath = DependencyService.Get<IDeviceService>().AppDir();
                var basepath = Path.Combine(folderPath, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image_Skia(CaptchaCode, "withoutEmoji", 24,basepath);
                return;
            }
            else
            {
                // Any other platform writes into the Xamarin.Essentials app data folder and uses a
                // larger size of 45 instead of 24.
                var path = Path.Combine(FileSystem.AppDataDirectory, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image_Skia(CaptchaCode, "withoutEmoji", 45,path);
            }
            
        });

        /// <summary>
        /// 1.Assign our Path as the image source. 
        /// </summary>
        /// <param name="initData"></param>
        public override void Init(object initData)
        {
            // Called by FreshMvvm after construction with the data given to the push; it makes the
            // first captcha so the page shows an image at once.
            base.Init(initData);
            var convert = new Utils();
            CaptchaCode = convert.GetRandomText();
            // Sets the backing field of Index directly, with no notification.
            _myVar = 0;
            // Same platform split as RefreshCaptchaCommand: iOS uses the plain text-to-image call,
            // Android the Skia call with a path in the device app folder, and the rest the app
            // data folder at size 45.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                var folderPath = DependencyService.Get<IDeviceService>().AppDir();
                var basepath = Path.Combine(folderPath, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image(CaptchaCode, "withoutEmoji", 24);
                return;
            }

            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                var folderPath = DependencyService.Get<IDeviceService>().AppDir();
                var basepath = Path.Combine(folderPath, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image_Skia(CaptchaCode, "withoutEmoji", 24,
                    basepath);
            }

            else
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, $"{CaptchaCode}.png");
                BitmapFilePath = convert.Convert_Text_to_Image_Skia(CaptchaCode, "withoutEmoji", 45, path);

            }
            
        }

        public Xamarin.Forms.Command TapCommand => new Xamarin.Forms.Command(async () =>
        {
            // The privacy address comes from AppConstants, so changing the link needs no change
            // here.
            var openUrl = AppConstants.OpenLorviza_Privacy;
            // Every platform opens the page through Xamarin.Essentials Browser.
            await Xamarin.Essentials.Browser.OpenAsync(openUrl);
        });
        public Xamarin.Forms.Command TapTermsConditions => new Xamarin.Forms.Command(async () =>
        {
            // The terms address is a format string from AppConstants filled with a second
            // constant, for example a {0} slot replaced by the index value.
            var openUrl = string.Format(AppConstants.OpenLorviza_Terms, AppConstants.OpenLorviza_Terms_Index);
            await Xamarin.Essentials.Browser.OpenAsync(openUrl);
        });

        /// <summary>
        /// Submits the bound request; whatever the service returns is handed to the next page model
        /// as its init data.
        /// </summary>
        public Xamarin.Forms.Command RegisterCommand => new Xamarin.Forms.Command(async () =>
        {
            HttpRequestExceptionEx _httpRequestExceptionEx = new HttpRequestExceptionEx();
            // A reference to the live Register instance, so edits made in the form before the tap
            // are what get sent.
            NopApi_RegisterRequest request = Register;
            try
            {
                // The new customer goes on to the code check of its phone number.
                var response = await _authService.NopApi_Register(request);
                // Runs only after the service call returns without throwing, so a failed call
                // never opens the code-check page.
                await CoreMethods.PushPageModel<ShopOTPAfterRegistrationPageModel>(response);

            }
            catch (HttpRequestExceptionEx httpRequestExceptionEx)
            {
                // Only HttpRequestExceptionEx is caught here; other exception types from the
                // service or navigation are not handled in this command.
                _httpRequestExceptionEx = httpRequestExceptionEx;
                // On an HTTP failure the error message is shown and the user stays on this page.
                await CoreMethods.DisplayAlert("Error", httpRequestExceptionEx.Message, "OK");
            }
        });
        
    }
    
}
