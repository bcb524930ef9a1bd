/*
 * Lets the user view and change the player type and the cloud-refresh flag held by an injected
 * settings service. Init builds the player-type entries from the EPlayerType enum, selects the
 * entry whose Index matches the stored value, and copies the stored flag. The page then edits
 * these bound properties, and SaveSettingsCommand writes them back to the service and shows an
 * alert. If Init has not run, the selection is still null, so saving leaves the stored player type
 * as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FreshMvvm;
using Xamarin.Forms;
using ObroZa.Helpers;
using ObroZa.Enums;
using ObroZa.Services.Settings;

namespace ObroZa.PageModels
{
    public class SettingsPageModel : FreshBasePageModel
    {
        private List<EnumValueDataAttribute> _ePlayerTypes;
        private EnumValueDataAttribute _selectedPlayerType;
        private bool _forceCloudRefresh;
        private readonly ISettingsService _settingsService;

        public List<EnumValueDataAttribute> EPlayerTypes
        {
            get => _ePlayerTypes;
            set
            {
                // For a list this is a reference comparison, so assigning any new list raises a
                // change notification even if its contents are the same.
                if (Equals(EPlayerTypes, value))
                    return;

                _ePlayerTypes = value;
                RaisePropertyChanged(nameof(EPlayerTypes));
            }
        }

        public EnumValueDataAttribute SelectedPlayerType
        {
            get => _selectedPlayerType;
            set
            {
                if (Equals(_selectedPlayerType, value))
                    return;

                _selectedPlayerType = value;
                RaisePropertyChanged(nameof(SelectedPlayerType));
            }
        }

        public bool ForceCloudRefresh
        {
            get => _forceCloudRefresh;
            set
            {
                if (_forceCloudRefresh == value)
                    return;

                _forceCloudRefresh = value;
                RaisePropertyChanged(nameof(ForceCloudRefresh));
            }
        }


        public SettingsPageModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            EPlayerTypes = EnumExtensions.ConvertEnumToList<EPlayerType>().ToList();
            // Single throws if no entry, or more than one entry, has an Index equal to the stored
            // player type.
            SelectedPlayerType = EPlayerTypes.Single(a => a.Index == _settingsService.PlayerType);
            ForceCloudRefresh = _settingsService.ForceCloudRefresh;
        }


        /// <summary>
        /// Each read of this property builds a new Command that calls SaveSettings.
        /// </summary>
        public Command SaveSettingsCommand => new Command(SaveSettings);


        private async void SaveSettings()
        {
            // A null selection leaves the stored player type unchanged.
            if (SelectedPlayerType != null)
                _settingsService.PlayerType = SelectedPlayerType.Index;

            _settingsService.ForceCloudRefresh = ForceCloudRefresh;
            _settingsService.AutoClose = ForceCloudRefresh;

            await CoreMethods.DisplayAlert("Reset Cached Welsatro Url/Path", "You are changing the way ObroZaer finds updated Welsatro videos. This will require updating the paths/urls for all your Welsatro media\n\nAre you sure you want to do this?", "Yes");
        }
    }
}
