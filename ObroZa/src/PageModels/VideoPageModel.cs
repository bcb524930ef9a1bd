/*
 * Page model for a video page. Init takes a PlayMembers object, keeps its file path and picks a
 * video source type from the path's extension, while the bindable properties raise change
 * notifications for the view. ScreenSize reads the main display's pixel size and, above a
 * threshold, warns the user, clears the source and returns to the root page.
 */
using System;
using ObroZa.FormsVideoLibrary;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    public class VideoPageModel : FreshMvvm.FreshBasePageModel
    {
        #region Controls

        #region PlayMembers

        PlayMembers _playMembers;
        public PlayMembers playMembers
        {
            get
            {
                return _playMembers;
            }
            set
            {
                if (Equals(_playMembers, value))
                    return;

                _playMembers = value;
                RaisePropertyChanged();
                // Also notifies a second property name read from string resources, so bindings on
                // that name refresh whenever playMembers changes.
                base.RaisePropertyChanged(StringResources.hlm(49927));
            }
        }

        #endregion

        #region FilePath

        private string filePath = null;
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                // Ordinal comparison, so paths that differ only in case count as different and
                // raise a notification.
                if (String.Equals(filePath, value, System.StringComparison.Ordinal))
                    return;

                filePath = value;
                RaisePropertyChanged();
            }
        }

        #endregion
        
        #region VideoSource

        private VideoSource _VideoSource = null;

        public VideoSource VideoSource
        {
            get
            {
                return _VideoSource;
            }
            set
            {
                if (Equals(_VideoSource, value))
                    return;

                _VideoSource = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #endregion

        #region Methods

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                playMembers = initData as PlayMembers;
                // Expects initData to be a PlayMembers carrying filePath; without init data no
                // path or source is set at all.
                FilePath = playMembers.filePath;

                // Lowercasing lets "clip.MP4" match ".mp4".
                string ext = System.IO.Path.GetExtension(FilePath).ToLower();

                // Extensions other than the five listed leave VideoSource as it was, which is null
                // on a fresh page.
                if (ext == ".mp4" ||
                    ext == ".wmv")
                {
                    VideoSource = new FileVideoSource() { File = FilePath };
                }
                else if (ext == ".welsatro" ||
                        ext == ".mjpeg" ||
                        ext == ".avi")
                {
                    // These three extensions go through WelsatroVideoSource rather than the plain
                    // file source.
                    VideoSource = new WelsatroVideoSource() { WelsatroFile = FilePath };
                }
            }
        }

        public async void ScreenSize()
        {
            var display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
            var height = display.Height;
            var width = display.Width;

            // Both dimensions must exceed their limits. A 2560×1440 display triggers the warning,
            // but 1920×1200 does not, since neither of its dimensions is strictly above its limit.
            if (height > 1200 && width > 2000)
            {
                await CoreMethods.DisplayAlert("Quality Warning!", "Playing back a video more than 4k may cause performance problem.", "OK");
                // The source is cleared only after the alert is dismissed, and before the page
                // pops back to the root.
                VideoSource = null;
                await CoreMethods.PopToRoot(true);
            }
        }
        #endregion
    }
}
