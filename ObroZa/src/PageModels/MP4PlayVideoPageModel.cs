/*
 * Plays a selected media item by serving its file from a local EmbedIO web server and pointing the
 * page's SourceUrl at that server. Init takes the PlayMembers item, starts the server on a
 * background task and ties its lifetime to a shared cancellation token. ViewIsAppearing then
 * publishes the localhost address through a change-notifying property.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using FreshMvvm;
using ObroZa.Providers;
using ObroZa.Models;
using EmbedIO;
using ObroZa.Pages;
using Serenity.Data;

namespace ObroZa.PageModels
{ 
  public class MP4PlayVideoPageModel : FreshBasePageModel
    {
        private string sourceUrl;
        public string SourceUrl
        {
            get => sourceUrl;
            set
            {
              // Unchanged values return early, so bindings are not notified needlessly.
              if (Equals(sourceUrl, value))
                    return;

                sourceUrl = value;
                RaisePropertyChanged(nameof(SourceUrl));
            }
        }

        /// <summary>
        /// Shared by the pop handler and the server loop; cancelling it ends RunAsync.
        /// </summary>
        private readonly CancellationTokenSource serverCts = new CancellationTokenSource();

        private PlayMembers playMember;
        public PlayMembers PlayMember
        {
            get => playMember;
            set
            {
                if (Equals(playMember, value))
                    return;

                playMember = value;
                RaisePropertyChanged(nameof(PlayMember));
            }
        }
        public override void Init(object initData)
        {
            base .Init(initData);

            // With null data no server starts, yet SourceUrl is still set on appearing.
            if (initData == null)
                return;

            // A direct cast, so any other type throws InvalidCastException here.
            PlayMember = (PlayMembers) initData;

            var url = PlayMember.filePath;

           // The server runs in the background and is stopped when this page is popped, which
           // frees the port for the next listener.
           PageWasPopped += (sender, e) => serverCts.Cancel();
           // The returned task is discarded, so Init returns without awaiting the server.
           _ = Task.Factory.StartNew(async () =>
             {
                 // Port 9951 here must match the port in SourceUrl; the listener binds localhost
                 // only, and the server is disposed only when RunAsync returns.
                 using var server = new WebServer(HttpListenerMode.EmbedIO, "http://localhost:9951/");

                 server.WithModule(new WelsatroIndexMp4Module("/", url));

                 await server.RunAsync(serverCts.Token);

             });


        }



        public Command BackCommand => new Command(async () =>
        {
            await CoreMethods.PopPageModel(true);
        });


        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);


            // Later appearances assign the same string, which the setter ignores.
            SourceUrl = "http://localhost:9951/";
            



        }

    }
}
