/*
 * Backs an about screen that shows the app version and opens tapped links. Init asks the
 * platform's IDeviceService for the version and stores it in ApplicationVersion. That setter
 * raises a change notice only when the text differs. Both tap commands pass their string parameter
 * to OpenBrowserAsync, which picks how to open it by runtime platform.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using FreshMvvm;

using ObroZa.Contracts;
using ObroZa.Services.Settings;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class AboutPageModel : FreshBasePageModel
    {
        private bool isRunning;
        private string applicationVersion;
        private readonly ISettingsService settingsService;
        /// <summary>
        /// Each read of this property builds a new Command, and the bound string goes to
        /// OpenBrowserAsync as the address.
        /// </summary>
        public Command TapCommand => new Command<string>(async (url) => await OpenBrowserAsync(url));
        public Command LinkTapCommand => new Command<string>(async (url) => await OpenBrowserAsync(url));

        public bool IsRunning
        {
            get => this.isRunning;
            set
            {
                if (this.isRunning == value)
                {
                    return;
                }

                this.isRunning = value;
                this.RaisePropertyChanged();
            }
        }

        public string ApplicationVersion
        {
            get => this.applicationVersion;
            set
            {
                // The comparison is ordinal, so only exact text changes raise PropertyChanged, and
                // null replacing null counts as equal.
                if (string.Equals(this.applicationVersion, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.applicationVersion = value;
                RaisePropertyChanged();
            }
        }

        public AboutPageModel(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            IDeviceService deviceService = DependencyService.Get<IDeviceService>();
            this.ApplicationVersion = deviceService.AppVer();
        }

        private static async Task OpenBrowserAsync(string uPath)
        {
            // On WPF the address goes to Process.Start instead of the Essentials Browser API.
            if (Device.RuntimePlatform == Device.WPF)
            {
                Process.Start(uPath);
                return;
            }

            await Browser.OpenAsync(uPath);
        }
    }
}
