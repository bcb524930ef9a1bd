/*
 * Renders CustomFrame on WPF as a Border and changes its text, outline and background brushes when
 * the mouse is pressed on it and when the mouse leaves it. OnElementChanged attaches both mouse
 * handlers once the base renderer has built the native control. The mouse-down handler applies the
 * hover and click colours, and the mouse-leave handler sets the font and background back from the
 * Controls colour properties.
 */
using Xamarin.Forms.Platform.WPF;
using ObroZa.CustomControls;
using WFrame = System.Windows.Controls.Border;
using WThickness = System.Windows.Thickness;
using WCornerRadius = System.Windows.CornerRadius;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(BrariNix.WPF.CustomControls1.CustomFrameRenderer))]

namespace BrariNix.WPF.CustomControls1
{
    public class CustomFrameRenderer : FrameRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            // The base call runs first because it creates the native Border that Control returns;
            // the handlers can only be attached after that.
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.MouseDown += Control_MousewDown;
                Control.MouseLeave += Control_MouseLeave;
            }
        }

        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Element is CustomFrame)
            {
                CustomFrame cbFrame = Element as CustomFrame;
                // Color.Default stands for "not set": when the property is left at its default,
                // this step is skipped and the current brush stays as it is.
                if (cbFrame.ClickFontColor != Color.Default) System.Windows.Documents.TextElement.SetForeground(this.Control, cbFrame.ControlsFontColor.ToBrush());
                if (cbFrame.HoverFontColor != Color.Default) System.Windows.Documents.TextElement.SetForeground(this.Control, cbFrame.ControlsFontColor.ToBrush());
                if (cbFrame.HoverBackgroundColor != Color.Default) this.Control.Background = cbFrame.ControlsBackgroundColor.ToBrush();
            }
        }

        private void Control_MousewDown(object sender, MouseEventArgs e)
        {
            if (Element is CustomFrame)
            {
                CustomFrame cbFrame = Element as CustomFrame;
                // These changes happen on mouse down, not on mouse enter, so the hover colours
                // only show once the frame is pressed.
                if (cbFrame.HoverFontColor != Color.Default) System.Windows.Documents.TextElement.SetForeground(this.Control, cbFrame.HoverFontColor.ToBrush());
                if (cbFrame.HoverOutlineColor != Color.Default) this.Control.BorderBrush = cbFrame.HoverOutlineColor.ToBrush();
                if (cbFrame.ClickBackgroundColor != Color.Default) this.Control.Background = cbFrame.ControlsClickBackgroundColor.ToBrush();
            }
        }
    }
}
