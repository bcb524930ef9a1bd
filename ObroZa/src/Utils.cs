/*
 * Produces captcha-style images. GetRandomText makes a short code, and the drawing methods render
 * text into a bitmap, lay green noise lines over it and save it to a file whose path they return.
 * The two System.Drawing methods save under the app directory that the IDeviceService from
 * Xamarin.Forms DependencyService reports, and they name the file after the text, so the same text
 * targets the same file again. The SkiaSharp method instead writes a PNG to the path its caller
 * passes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using SkiaSharp;

namespace ObroZa
{
    public class Utils
    {

        public string GetRandomText()
        {
            // The loop runs for i = 0 to 5, so the code has six characters, each picked from these
            // 36.
            var input = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var builder = new StringBuilder();
            Random random = new Random();
            for (var i = 0; i <= 5; ++i)
            {
                 builder.Append(input[random.Next(input.Length)]);
            }
            return builder.ToString();
        }

        private Point[] Draw_Random_Dot_Lines_Points()
        {
            Random r = new Random();
            // Random.Next excludes its upper bound, so the first point lies in 10 to 149 on each
            // axis and the second in 10 to 99; the two points form one segment.
            Point[] PointList = {
            new Point(r.Next(10,150), r.Next(10, 150)),
            new Point(r.Next(10, 100), r.Next(10, 100))};
            return PointList;
        }

        private void Draw_Random_Dot_Lines(Graphics g)
        {
            // Draws five 2-pixel green segments, each from a new pair of points, on top of
            // whatever the Graphics already holds, so callers draw the text first.
            for (int i = 0; i < 5; i++)
            {
                SolidBrush brush1 = new SolidBrush(Color.Green);
                Pen myPen = new Pen(brush1, 2);
                Point[] PointList = Draw_Random_Dot_Lines_Points();
                g.DrawLines(myPen, PointList);
            }
        }


        public string Convert_Text_to_Image(string txt, string fontname, int fontsize)
        {
            //create a image object containing the text
            Bitmap bmp = new Bitmap(1, 1);
            // The 1×1 bitmap only supplies a Graphics for measuring the text in the chosen font
            // before the real size is known.
            Graphics graphics = Graphics.FromImage(bmp);
            Font font = new Font(fontname, fontsize);
            SizeF textSize = graphics.MeasureString(txt, font);

            // Rebuilds the bitmap at the measured size, truncated to whole pixels, and takes a new
            // Graphics for it.
            bmp = new Bitmap(bmp, (int)textSize.Width, (int)textSize.Height);
            graphics = Graphics.FromImage(bmp);

            graphics.DrawString(txt, font, Brushes.Red, 0, 0);

            Draw_Random_Dot_Lines(graphics);

            var device = Xamarin.Forms.DependencyService.Get<Contracts.IDeviceService>();

            string scorePath = device.AppDir() + "/Files/Captchaimages/" + txt + ".jpeg";

            bmp.Save(scorePath);

            graphics.Flush();
            font.Dispose();
            graphics.Dispose();
            bmp.Dispose();

            return scorePath;
        }



        public string Convert_Text_to_Image_Skia(string txt, string fontname, int fontsize, string filepath)
        {
            SKBitmap image = null;

            var paint = new SKPaint
            {
                TextSize = fontsize
            };

            try
            {
                var bounds = new SKRect();
                // The bounds are relative to a baseline at the origin, so Top is negative for
                // glyphs that rise above it, and the width runs from 0 to Right.
                paint.MeasureText(txt, ref bounds);

                image = new SKBitmap((int)bounds.Right, (int)bounds.Height);

                using (var canvas = new SKCanvas(image))
                {
                    canvas.Clear();
                    // Drawing at y = -bounds.Top moves the baseline down so that the tallest glyph
                    // touches row 0, on a canvas that Clear has left transparent.
                    canvas.DrawText(txt, 0, -bounds.Top, paint);
                }

                using (var stream = File.OpenWrite(filepath))
                {
                    var data = SKImage.FromBitmap(image).Encode(SKEncodedImageFormat.Png, 100);
                    data.SaveTo(stream);
                }
            }
            finally
            {
                paint?.Dispose();
            }

            return filepath;
        }




        public string CreateImage(string text)
        {
            try
            {
                //create a image object containing the text
                Bitmap bmp = new Bitmap(200, 50);
                using (Graphics graphics = Graphics.FromImage(bmp))
                {
                    Pen pen1 = new Pen(Color.Yellow);
                    Rectangle ImageSize = new Rectangle(0, 0, 200, 50);
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    SolidBrush brush = new SolidBrush(Color.Gray);
                    graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    graphics.PageUnit = GraphicsUnit.Pixel;
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                    graphics.DrawRectangle(pen1, ImageSize);
                    // The gray fill covers the whole 200×50 area on which the characters and noise
                    // lines are then drawn.
                    graphics.FillRectangle(brush, ImageSize);

                    brush = new SolidBrush(Color.White);

                    int X_position = 0;
                    for (int k = 0; k < text.Length; k++)
                    {
                        Random r = new Random();
                        FontFamily fontfamily = new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
                        Font font = new Font(fontfamily, r.Next(24, 28));
                        // Each character is drawn on its own at y = 10 and x = 10 + 20k, in a size
                        // from 24 to 27. For a six-character code from GetRandomText, the last
                        // character starts at x = 110.
                        graphics.DrawString(text[k].ToString(), font, brush, new PointF(10 + X_position, 10));
                        X_position = X_position + 20;
                    }
                    Draw_Random_Dot_Lines(graphics);

                    var device = Xamarin.Forms.DependencyService.Get<Contracts.IDeviceService>();

                    string scorePath = device.AppDir() + "/Files/Captchaimages/" + text + ".jpeg";
                    bmp.Save(scorePath);
                    graphics.Flush();
                    graphics.Dispose();
                    bmp.Dispose();

                    return scorePath;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
