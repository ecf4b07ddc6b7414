using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PhotoLib
{
    public static class DrawImageHelper
    {
        /// <summary>
        /// Top drawn over bottom, both at bottom's pixel size.
        /// </summary>
        public static BitmapSource BlendBitmaps(BitmapSource bottom, BitmapSource top)
        {
            var rect = new Rect(0, 0, bottom.PixelWidth, bottom.PixelHeight);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawImage(bottom, rect);
                context.DrawImage(top, rect);
            }
            return new RenderTargetBitmap(bottom.PixelWidth, bottom.PixelHeight, 96, 96, PixelFormats.Pbgra32).Draw(visual);
        }

        /// <summary>
        /// The overlay's size scaled by one factor to fit inside width by height.
        /// </summary>
        public static void CalcOverlayScaleRatio(int width, int height, int overlayWidth, int overlayHeight, out double effWidth, out double effHeight)
        {
            double ratio = Math.Min((double)width / overlayWidth, (double)height / overlayHeight);
            effWidth = overlayWidth * ratio;
            effHeight = overlayHeight * ratio;
        }
    }
}
