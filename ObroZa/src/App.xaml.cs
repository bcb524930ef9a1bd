/*
 * Bootstraps the app: it sets the theme, forces TLS 1.2, registers the Syncfusion license and the
 * services in the FreshIOC container, and on Android starts a local HTTP API in the background.
 * Startup then picks a root page from the stored settings: a UserId of 0 opens the shop stack, any
 * other value opens the tabbed main container. The settings service resolved in the constructor is
 * shared with GoToMain, which uses the user id and access token to choose tabs, and with OnSleep,
 * which clears two session flags. GoToShop, GoToLogin and GoToMain each replace MainPage with a
 * new navigation container.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using EmbedIO;
using EmbedIO.WebApi;
using FreshMvvm;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ObroZa.Contracts;
using ObroZa.Controllers;
using ObroZa.Database;
using ObroZa.Enums;
using ObroZa.NopServices;
using ObroZa.PageModels;
using ObroZa.Services;
using ObroZa.Services.Control;
using ObroZa.Services.Exam;
using ObroZa.Services.Identity;
using ObroZa.Services.LocalSync;
using ObroZa.Services.Navigation;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.Services.Sync;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Preferences = Xamarin.Essentials.Preferences;

namespace ObroZa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // Sets UserAppTheme before any page is built further down the constructor.
            LoadTheme();

            // Register Include specific Setting for Zoom SDK
            ServicePointManager.Expect100Continue = true;
            // Applies process-wide to ServicePointManager connections, so HttpWebRequest-based
            // calls made afterwards negotiate TLS 1.2 only.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Registered before the navigation at the end of the constructor creates the first
            // pages.
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("<syncfusion-license-key>");

            //Registracion de Servicios en FreshMVVM.
            FreshIOC.Container.Register<IRequestProvider, RequestProvider>();
            FreshIOC.Container.Register<IIdentityService, IdentityService>();
            FreshIOC.Container.Register<ISettingsService, SettingsService>();
            FreshIOC.Container.Register<IProductService, ProductService>();
            FreshIOC.Container.Register<ILocalProductService, LocalProductService>();
            FreshIOC.Container.Register<IProductActivationService, ProductActivationService>();
            FreshIOC.Container.Register<ITheoryExamService, TheoryExamService>();
            FreshIOC.Container.Register<ISyncService, SyncService>();
            FreshIOC.Container.Register<ILocalDataService, SqLiteDataService>();
            FreshIOC.Container.Register<IUploadService, UploadService>();
            // Registers an already-built instance, so every resolve of INavigationService returns
            // this same object.
            FreshIOC.Container.Register<INavigationService>(new NavigationService());
            FreshIOC.Container.Register<IControlService, ControlService>();
            FreshIOC.Container.Register<ILocalSyncService, LocalSyncService>();
            FreshIOC.Container.Register<INopAuthService, NopAuthService>();

            // Resolved after the registrations and kept in a field because GoToMain and OnSleep
            // read it after the constructor has finished.
            _settingsService = FreshIOC.Container.Resolve<ISettingsService>();

            Xamarin.Forms.DependencyService.Get<IContainerService>().Init("ObroZa"); // Inicializacion de Contenedor de Servicios [FreshIOC]

            //Daemon Js Web Api
            if (Device.RuntimePlatform == Device.Android)
            {
               // The task is started and not awaited, so the constructor goes on to navigation
               // while the server keeps listening on localhost port 5476 for as long as RunAsync
               // runs.
               Task.Factory.StartNew(async () =>
                {
                    // The using block disposes the server, and with it the listener, when RunAsync
                    // ends.
                    using (WebServer webServer = new WebServer(HttpListenerMode.EmbedIO, "http://localhost:5476"))
                    {
                        // Requests under /api are routed to PlayController, which the factory
                        // lambda creates for each request.
                        webServer.WithWebApi("/api", module => module.WithController(() => new PlayController()));
                        await webServer.RunAsync();
                    }
                });
            }
            

            //Navegacion Condicional
            if (_settingsService.UserId == 0)
                GoToShop();
            else
                GoToMain();

        }
        ISettingsService _settingsService = null;

        //Navegacion en Shop
        public void GoToShop()
        {

            FreshNavigationContainer navigationContainer;

            var shopPage = FreshPageModelResolver.ResolvePageModel<PlatformShopPageModel>();

            // The stack is named with the Shop enum text so FreshMvvm can find it by name;
            // assigning MainPage discards whatever stack was shown before.
            navigationContainer = new FreshNavigationContainer(shopPage, ENavigationStacks.Shop.ToString());
           
            MainPage = navigationContainer;
        }

             //Navegacion en Login
        public void GoToLogin()
        {

            FreshNavigationContainer navigationContainer;

            var loginPage = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();

            // Same pattern as GoToShop, with the stack named after the Login enum value.
            navigationContainer = new FreshNavigationContainer(loginPage, ENavigationStacks.Login.ToString());
           
            MainPage = navigationContainer;
        }

        //Navegacion en Tab Principal
        public void GoToMain()
        {
            FreshTabbedNavigationContainer navigationContainer;
            var current = ENavigationStacks.Main;

            navigationContainer = new FreshTabbedNavigationContainer(current.ToString()); // example of using FreshMvvm
            navigationContainer.BarBackgroundColor = Color.FromHex("#363636");

            //Configuracion de Colores e Iconos en Barra de Navegacion Principal
            navigationContainer.BarTextColor = Color.FromHex("#84a73c");

            // Tabs depend on stored state: with a token and a non-zero UserId the order is Curso,
            // Adquirir, Activar, Offline, Perfil, Acerca de; with an empty token and UserId 5 only
            // Adquirir and Activar remain.
            if (!string.IsNullOrEmpty(_settingsService.AuthAccessToken))
            {
                navigationContainer.AddTab<HomePageModel>("Curso", "style.png", null);
            }
            
            navigationContainer.AddTab<PlatformShopPageModel>("Adquirir", "style.png", null);
            
            // When GoToMain is reached from the constructor, UserId is already non-zero, so
            // Activar is always shown there.
            if(_settingsService.UserId != 0)
                navigationContainer.AddTab<NewActivationPageModel>("Activar", "style.png", null);

            if (!string.IsNullOrEmpty(_settingsService.AuthAccessToken))
            {
                navigationContainer.AddTab<LocalPageModel>("Offline", "style.png", null);
                navigationContainer.AddTab<ProfilePageModel>("Perfil", "user.png", null);
                navigationContainer.AddTab<AboutPageModel>("Acerca de", "about.png", null);
            }

            //Registro de Tabs de toda la Navegacion
            MainPage = navigationContainer;

        }

        /// <summary>
        /// Starts App Center analytics and crash reporting when the app starts, with one entry per
        /// platform in a single string.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start("android=<android-app-secret>;" +
                  "ios=<ios-app-secret>;",
                  typeof(Analytics), typeof(Crashes));

        }

        protected override void OnSleep()
        {
            // Re-resolved if the field is null, so OnSleep does not depend on the constructor
            // having set it.
            if (_settingsService == null)
                 _settingsService = FreshIOC.Container.Resolve<ISettingsService>();

           // Both flags are cleared each time the app goes to the background.
           _settingsService.ForceCloudRefresh = false;
            _settingsService.AutoClose = false;
            
        }
        protected override void OnResume()
        {
        }

        
        private void LoadTheme()
        {
            string selectedTheme = string.Empty;

            // On Android the preference is never read, so the theme there is always Light.
            if (Device.RuntimePlatform != Xamarin.Forms.Device.Android)
                selectedTheme = Preferences.Get(nameof(Preferences), "");

            // Any non-empty stored value other than "cambio" selects Dark; "cambio" or an empty
            // value selects Light.
            if (!string.IsNullOrEmpty(selectedTheme) && selectedTheme != "cambio")
            {
                Application.Current.UserAppTheme = OSAppTheme.Dark;
            }
            else
            {
                Application.Current.UserAppTheme = OSAppTheme.Light;
            }

        }

    }
}
