/*
 * Hosts a PDF viewer and hands the edited document to its page model when a button is clicked. The
 * constructor hides the navigation bar and turns off text selection and the search toolbar item.
 */
using System;
using System.IO;

using ObroZa.PageModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewPdfPage : ContentPage
    {
        public ViewPdfPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.sfPdfViewer.IsTextSelectionEnabled = false;
            this.sfPdfViewer.Toolbar.SetToolbarItemVisibility("Text Search", false);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }

            ViewPdfPageModel viewModel = (ViewPdfPageModel)BindingContext;

            // Saving happens only when the viewer has a document loaded; otherwise the click does
            // nothing.
            if (this.sfPdfViewer.InputFileStream != null)
            {
                viewModel.DocumentStream.Close();
                Stream stream = this.sfPdfViewer.SaveDocument();
                viewModel.SaveCommand.Execute(stream);
            }
        }
    }
}
