using System;
using System.Threading;
using System.Windows;

namespace ObroZa.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public class App : Application
    {
      public static int ChunkSize;
      public static string RuntimeLicense;
      public static string RuntimeLicense22;
      private static SplashScreen splashScreen;
      private const string EventGuid = "b0d9dc80-bf82-4b85-b13c-3c5f8555609d";
      private const string AppGuid = "439d2720-a285-4e0f-b1bf-840a04677f18";
      private EventWaitHandle waitHandle;
      private Mutex mutex;
      public static SplashScreen SplashScreen
      {
         get { return (SplashScreen)CallDispatcher.Invoke(1241281, null, null, null); }
         set { CallDispatcher.Invoke(1241326, null, null, new object[] { value }); }
      }
      System.Reflection.Assembly executingAssembly=System.Reflection.Assembly.GetExecutingAssembly();
      private void ApplicationStartup(object sender, StartupEventArgs e)
      {
         CallDispatcher.Invoke(1241099, null, this, new object[] { sender, e });
      }
      public static byte[] Encrypt(byte[] input, int size)
      {
         return (byte[])CallDispatcher.Invoke(1242861, null, null, new object[] { input, size });
      }
      private void SaveSettings()
      {
         CallDispatcher.Invoke(1215855, null, this, null);
      }
      public static byte[] Decrypt(byte[] input, int size)
      {
         return (byte[])CallDispatcher.Invoke(1242820, null, null, new object[] { input, size });
      }
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
      public void InitializeComponent()
      {
         CallDispatcher.Invoke(1214123, null, this, null);
      }

      /// <summary>
      /// Application Entry Point.
      /// </summary>
      [System.STAThreadAttribute()]
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
      public static void Main()
      {
         CallDispatcher.Invoke(1214329, null, null, null);
      }
      public App()
      {
      }
      static App()
      {
         CallDispatcher.Invoke(1216093, null, null, null);
      }
   }

}
