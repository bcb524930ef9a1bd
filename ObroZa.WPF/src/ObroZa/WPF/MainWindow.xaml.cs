using System;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using ObroZa;
using ObroZa.Contracts;
using ObroZa.WPF.Services;
using Syncfusion.ListView.XForms.WPF;
using Xamarin.Forms.Platform.WPF;

namespace ObroZa.WPF
{
   /// <summary>
   /// Interaction logic for MainWindow.xaml
   /// </summary>
   public class MainWindow : FormsApplicationPage, IComponentConnector
   {
      bool contentLoaded=false;
      public enum DisplayAffinity: uint
      {
         None=0,
         Monitor=1
      }

      [DllImport("user32.dll", EntryPoint = "SetWindowDisplayAffinity")]
      private static extern bool SetWindowDisplayAffinity(IntPtr windowHandle, DisplayAffinity affinity);
      [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
      private static extern bool SetProcessDPIAware();
      public void SetDisplayAffinity(DisplayAffinity displayAffinity)
      {
         CallDispatcher.Invoke(1215599, null, this, new object[] { displayAffinity });
      }
      private void Window_SourceInitialized(object sender, EventArgs e)
      {
         CallDispatcher.Invoke(1213355, null, this, new object[] { sender, e });
      }
      private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
      {
         CallDispatcher.Invoke(1213423, null, this, new object[] { sender, e });
      }
      public MainWindow()
      {
         InitializeComponent();
         if (App.SplashScreen == null)
         {
            App.SplashScreen = new SplashScreen();
            App.SplashScreen.Show();
         }
         AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
         if (System.Convert.ToInt32(ConfigurationManager.AppSettings[StringResolver.ads(29359)]) == 2017)
         {
            Xamarin.Forms.DependencyService.Register<IContainerService, Container2017Service>();
            FreshMvvm.FreshIOC.Container.Register<IContainerService, Container2017Service>();
         } else
         {
            Xamarin.Forms.DependencyService.Register<IContainerService, Container2022Service>(); FreshMvvm.FreshIOC.Container.Register<IContainerService, Container2022Service>();
         }
         Xamarin.Forms.DependencyService.Register<IPdfService, PdfService>();
         Xamarin.Forms.DependencyService.Register<IWebService, WebService>();
         Xamarin.Forms.DependencyService.Register<IDeviceService, DeviceService>();
         Xamarin.Forms.DependencyService.Register<IFilePickerService, FilePickerService>();
         Xamarin.Forms.DependencyService.Register<ObroZa.Interfaces.IDownloader, Downloader_WPF>();
         BringToForeground();
         string version;
         try
         {
            version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Title = string.Format(StringResolver.ads(29426), AppSettings.AppName, version);

         } catch
         {

         }
         Xamarin.Forms.Forms.Init();
         SfListViewRenderer.Init();
         LoadApplication(new ObroZa.App());
      }
      public void BringToForeground()
      {
         CallDispatcher.Invoke(1213234, null, this, null);
      }
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
      public void InitializeComponent()
      {
         CallDispatcher.Invoke(1212843, null, this, null);
      }
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
      [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
      void IComponentConnector.Connect(int connectionId, object target)
      {
         CallDispatcher.Invoke(1212444, null, this, new object[] { connectionId, target });
      }
   }
}
