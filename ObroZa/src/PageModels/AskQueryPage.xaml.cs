/*
 * A FreshMvvm page model that takes a PlayMembers object as navigation data, builds the page title
 * from it and exposes the query text, a busy flag and commands for binding. Init casts the
 * navigation data and sets the title. Cancel and Back both pop to the root page with animation,
 * and Submit runs the Submit method.
 */
using System;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using SkiaSharp;
using Xamarin.Forms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using FreshMvvm;
using System.Net.Http.Headers;
using ObroZa.Services.RequestProvider;
using System.Net.Http;
using ObroZa.Models;
using Microsoft.AppCenter;

namespace ObroZa.PageModels
{
    public partial class AskQueryPageModel : FreshBasePageModel
    {
        readonly ISettingsService _settingsService;
        readonly IProductService _productService;

        bool _isRunning;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                // Returning on an unchanged value keeps bindings from getting redundant change
                // notifications.
                if (_isRunning == value)
                    return;

                _isRunning = value;
                RaisePropertyChanged();
            }
        }
        string _query;
        public string Query
        {
            get => _query;
            set
            {
                // Ordinal comparison means only an exact text change notifies; null compared with
                // null counts as unchanged.
                if (string.Equals(_query, value, StringComparison.Ordinal))
                    return;

                _query = value;
                RaisePropertyChanged();
            }
        }

        string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                RaisePropertyChanged();
            }
        }

        PlayMembers _playMembers;
        public PlayMembers playMembers
        {
            get => _playMembers;
            set
            {
                if (object.Equals(_playMembers, value))
                    return;

                _playMembers = value;
                RaisePropertyChanged();
                // A second notification goes out for the property named by the resource string, so
                // bindings that depend on the members also refresh.
                base.RaisePropertyChanged(StringResources.hlm(32636));
            }
        }

        public AskQueryPageModel(ISettingsService settingsService, IProductService productService)
        {
            _settingsService = settingsService;
            _productService = productService;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // A direct cast, so any other type throws InvalidCastException, while null passes
            // through as null.
            playMembers = (PlayMembers)initData;
            Title = ProductNameReader.hqq(ProductMapper.hqc(playMembers));

            // IsRunning ends up true after Init either way.
            if (IsRunning != true)
            {
                IsRunning = true;
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public Xamarin.Forms.Command SubmitCommand => new Xamarin.Forms.Command(Submit);

        public Xamarin.Forms.Command CancelCommand => new Xamarin.Forms.Command(async () =>
        {
            await CoreMethods.PopToRoot(true);
        });

        /// <summary>
        /// Same action as CancelCommand.
        /// </summary>
        public Xamarin.Forms.Command BackCommand => new Xamarin.Forms.Command(async () =>
        {
            await CoreMethods.PopToRoot(true);
        });

    }

}
