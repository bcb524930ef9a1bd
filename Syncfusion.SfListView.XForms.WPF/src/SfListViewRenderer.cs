namespace Syncfusion.ListView.XForms.WPF
{
  using Xamarin.Forms.Platform.WPF;
  /// <summary>
  /// The SfListViewRenderer bridges the communication between the shared SfListView class
  /// and the platform specific SfListViewControl.
  /// </summary>
  public static class SfListViewRenderer
  {
    /// <summary>
    /// Init method will be called to register the renderer
    /// </summary>
    public static void Init()
    {
      // Creating an instance makes the platform assembly load, so the renderer registration in it
      // can run.
      ListViewItemRenderer rendererItem = new ListViewItemRenderer();
    }
  }

}
