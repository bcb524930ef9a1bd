/*
 * Measures an item view by giving it a WPF renderer, marking it platform-enabled through
 * reflection and copying the list view's Platform onto it. It then asks Xamarin.Forms for the
 * requested size, including margins.
 */
using System;
using System.Reflection;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.WPF;
using Size = Xamarin.Forms.Size;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.WPF;

[assembly: Dependency(typeof(Syncfusion.ListView.XForms.WPF.MeasureSize))]

namespace Syncfusion.ListView.XForms.WPF
{
    internal class MeasureSize : IMeasureSize
    {
        /// <summary>
        /// This method returns the size of the view.
        /// </summary>
        public Size CalculateSize(SfListView listView, View content, Size viewSize, bool isMeasureInvalidated = false)
        {
            View clonedContent = null;

            // The passed view itself is changed and measured; no copy is made.
            clonedContent = content;
            Convert(clonedContent, listView);

            var size = clonedContent.Measure(viewSize.Width, viewSize.Height, MeasureFlags.IncludeMargins);

            clonedContent = null;


            return new Size(size.Request.Width, size.Request.Height);
        }

        private void Convert(View view, Element valid)
        {
            Xamarin.Forms.Platform.WPF.Platform.GetOrCreateRenderer(view);
            // The property is found by name among runtime properties and set to true, so Measure
            // treats the view as attached to a platform.
            foreach (var item in typeof(VisualElement).GetRuntimeProperties())
            {
                if (item.Name == "IsPlatformEnabled")
                    item.SetValue(view, true);
            }

            // The Platform value is read from the list view and assigned to the view being
            // measured.
            foreach (var item in typeof(Element).GetRuntimeProperties())
            {
                if (item.Name == "Platform")
                {
                    var pro = item.GetValue(valid);
                    item.SetValue(view, pro);
                }
            }
        }
    }
}
