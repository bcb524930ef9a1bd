/*
 * On iOS, UWP and WPF, Init starts an embedded EmbedIO web server in the background that routes
 * requests under a root path to PlayController. When the view appears, SourceUrl is set to a fixed
 * resource path, and its setter raises PropertyChanged so bindings update. On Android no server
 * starts and the assignment waits one second first.
 */
using System;
using EmbedIO;
using EmbedIO.WebApi;
using FreshMvvm;
using ObroZa.Controllers;
using ObroZa.Resources;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlayHlsPageModel : FreshBasePageModel
    {
        private string _sourceUrl;

        public string SourceUrl
        {
            get => _sourceUrl;

            set
            {
                // The ordinal comparison makes assigning the same string again raise no
                // notification.
                if (string.Equals(_sourceUrl, value, StringComparison.Ordinal)) return;
                _sourceUrl = value;
                RaisePropertyChanged();
            }
        }

        public PlayHlsPageModel()
        {
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            var platform = Device.RuntimePlatform;
            if (platform == Device.iOS
                || platform == Device.UWP
                || platform == Device.WPF)
            {
                // The server runs on a separate task and the returned task is discarded, so Init
                // returns without waiting for it.
                _ = System.Threading.Tasks.Task.Factory.StartNew(async () =>
                {
                    // The using declaration disposes the server once RunAsync completes.
                    using var server = new WebServer(HttpListenerMode.EmbedIO, AppResources.HLSHTTPPath);


                    server.WithWebApi(AppResources.ROOTPath,
                        module => module.WithController(() => new PlayController()));

                    await server.RunAsync();
                });
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            var platform = Device.RuntimePlatform;
            if (platform == Device.iOS
                || platform == Device.UWP
                || platform == Device.WPF)
            {
                SourceUrl = AppResources.M3uLockPath;
            }
            else if (platform == Device.Android)
            {
                // Only Android waits one second before SourceUrl is set.
                await System.Threading.Tasks.Task.Delay(1000);
                SourceUrl = AppResources.M3uLockPath;
            }
        }
    }
}
