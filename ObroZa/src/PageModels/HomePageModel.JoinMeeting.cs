/*
 * Part of the home page model that opens a content item for playback, joins a product's meeting,
 * and builds a signed access token. Streamed content marked by "m3u8" in its URL goes to a VLC
 * player page using a file path under the device download folder; other content goes to a standard
 * video page. Joining logs a user event before opening the meeting link.
 */
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;
using ObroZa.Models;
using Newtonsoft.Json;
using System.Linq;
using Xamarin.Essentials;
using ObroZa.Services;
using ObroZa.Pages;

using JWT;
using JWT.Algorithms;
using JWT.Builder;
using JWT.Serializers;
using JWT.Exceptions;
using Microsoft.AppCenter.Analytics;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Returns the same fixed string on every call.
        /// </summary>
        public static String Confkey()
        {
            return "rWmVdG7gFx39EjFoqPS6ru7";
        }


        /// <summary>
        /// Stores the frame in the layout field; a later call replaces it.
        /// </summary>
        public void SetLabel(Frame layout)
        {
            this.layout = layout;
        }



        async void LoadContentAsync(Content content, Product product)
        {

            // This is a case-sensitive substring test anywhere in the URL, not just the extension.
            if (content.ContentUrl.Contains("m3u8"))
            {
                // This overwrites the FullName property with its sanitized form, so later uses see
                // the changed value.
                FullName = SharedFunctionalities.ValidName(FullName);
                string FSFormatFolder = SharedFunctionalities.ValidName(Path.GetFileNameWithoutExtension(product.ProductS3FilePath));
                // For example, a ProductS3FilePath of "x/course.zip" gives the folder "course",
                // then the module id and content id follow. Id must have a value here.
                var mypath = $"{SharedFunctionalities.GetDeviceDownloadPath()}/{FullName}/{FSFormatFolder}/{content.ModuleId}/{content.Id.Value}.m3u8";

                await CoreMethods.PushPageModel<PlatformRenvaNexsVideoByVlcPlayerPageModel>((content, product, mypath), false);

            }
            else
            {
                var url = content.ContentUrl;
                // A content without a URL means nothing is pushed and the user stays on
                // this page.
                if (url != null)
                    await CoreMethods.PushPageModel<PlayVideoPageModel>((content, product, url), false);

            }

        }



        /// <summary>
        /// Builds an HS256-signed JWT using Data as the key, and records the expiry in
        /// InitialData.ExpiryDate.
        /// </summary>
        private string CreateAccessToken(string Data)
        {
            DateTime DtNow = DateTime.Now.AddHours(24);
            // The local offset keeps ToUnixTimeSeconds at the true instant 24 hours ahead.
            DateTimeOffset expireDate = new DateTimeOffset(DtNow);
            Int64 expiryDate = expireDate.ToUnixTimeSeconds();
            InitialData.ExpiryDate = expiryDate;

            var payload = new Dictionary<string, object>
            {
                {"APP_ID", "eExibkjeoa38GaSdEepeiFAkSJiskipaDdolieknWelsaTroRiokxiK" },
                {"expiryDate",expiryDate},
                {"X-AccessToken",expiryDate}
            };



            string key = Data;
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);

            var token = encoder.Encode(payload, key);
            return token;
        }



        void ResetShow()
        {
            Show = false;
        }



        async void JoinMeeting(Product product)
        {
            if (product.JoinUrl != null)
            {
                // The log call is awaited first, so the meeting opens only after the log call
                // finishes.
                await Log.recordUser(new UserEventLog
                {
                    ContentType = "Product",
                    ContentId = product.ProductId,
                    ContentName = product.Name,
                    Event = Log.JOIN_MEETING
                });

                await SharedFunctionalities.JoinMeeting(product.JoinUrl);
              
            }

        }



    }
}
