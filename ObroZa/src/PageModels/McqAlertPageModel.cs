/*
 * Backs a notice page shown for one content item. Init stores the item passed at navigation and
 * turns its duration in seconds into one bindable text with a unit label after each number.
 * CancelCommand pops the page off the navigation stack.
 */
using System;
using FreshMvvm;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class McqAlertPageModel : FreshBasePageModel
    {
        Content _currentcontent;
        string _totalDurationinHHMMSS;
        public Content Currentcontent

        {
            set
            {
                // A repeated assignment of the same item raises no change notification.
                if (object.Equals(_currentcontent, value)) return;
                _currentcontent = value;
                RaisePropertyChanged(PropertyNames.hgd(8908));

            }
            get
            {
                return this._currentcontent;
            }
        }
        public string TotalDurationinHHMMSS
        {
            set
            {
                if (string.Equals(_totalDurationinHHMMSS, value, StringComparison.Ordinal)) return;
                _totalDurationinHHMMSS = value;
                RaisePropertyChanged(PropertyNames.hgd(8882));
            }
            get
            {
                return _totalDurationinHHMMSS;
            }
        }

        public McqAlertPageModel()
        {
            
        }
        public override void Init(object initData)
        {
            string hours = default(string), minutes = default(string),

                   seconds = default(string);
            TimeSpan timeSpan = default(System.TimeSpan);
            base.Init(initData);
            // With null initData nothing is set, and TotalDurationinHHMMSS stays null.
            if (initData != null)
            {
                Currentcontent = (Content)initData;
                // For example, 3725 seconds gives Hours 1, Minutes 2 and Seconds 5. Hours is the
                // TimeSpan hours component (0 to 23), so whole days are not part of the text.
                timeSpan = TimeSpan.FromSeconds(Currentcontent.DurationInSeconds);
                hours = StringResources.hlm(9537);
                minutes = StringResources.hlm(9439);
                seconds = StringResources.hlm(9499);
                // The arguments alternate between a number and its label: hours, minutes, then
                // seconds.
                TotalDurationinHHMMSS = string.Format(StringResources.hlm(9435), timeSpan.Hours, hours, timeSpan.Minutes, minutes, timeSpan.Seconds, seconds);
            }
        }

        public Command CancelCommand
        {
            get
            {
                // A new Command is created on each read of the property; its lambda awaits the pop
                // before it completes.
                return new Command(async () =>
                {
                    await CoreMethods.PopPageModel(false, true);

                });
            }
        }
    }
}
