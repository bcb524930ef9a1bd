// Stand-in for Syncfusion.SfPdfViewer.XForms (not served here): the PDF viewer as a plain Xamarin.Forms view. It keeps
// its own copy of the document it is given and shows its size; it draws no page and takes no annotation.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream),
            typeof(SfPdfViewer), null, propertyChanged: (viewer, _, stream) => ((SfPdfViewer)viewer).Load((Stream)stream));

        byte[] _document;

        public SfPdfViewer()
        {
            Content = new Label();
        }

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public bool IsTextSelectionEnabled { get; set; } = true;

        public Toolbar Toolbar { get; } = new Toolbar();

        void Load(Stream stream)
        {
            _document = null;
            if (stream != null)
            {
                var copy = new MemoryStream();
                stream.Position = 0;
                stream.CopyTo(copy);
                _document = copy.ToArray();
            }
            ((Label)Content).Text = _document == null ? "" : $"pdf: {_document.Length} bytes";
        }

        /// <summary>The viewer's document as it now stands.</summary>
        public Stream SaveDocument() => new MemoryStream(_document ?? new byte[0]);
    }

    public class Toolbar
    {
        public void SetToolbarItemVisibility(string item, bool visible) { }
    }
}
