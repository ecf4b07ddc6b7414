/*
 * Turns image files into resized, rotated and overlaid JPEG, PNG, GIF or BMP output by drawing
 * everything into DrawingVisuals and rendering them onto 96-DPI RenderTargetBitmaps. The
 * ProcessImage overloads decode a photo with ReadBitmapFrame, build a bottom layer from the photo
 * and a top layer from a watermark image and optional text, and merge the two. They then pass the
 * result through AspectResize, a TransformedBitmap rotation and a final stretch into the bounded
 * size, and hand it to SaveBitmapFrame. GetThumbnail and GetThumbnailClone follow the same
 * fit-and-rotate path for thumbnails. Pipelines end with the Clear extension so that the decoded
 * frames they no longer reference are collected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using PhotoLib;
using ShaderEffectLibrary;
using System.Runtime.CompilerServices;



namespace PhotoLib
{
    /// <summary>
    /// Static helpers that load, compose, resize, rotate and re-encode images with WPF imaging,
    /// plus the extension methods on BitmapFrame, RenderTargetBitmap and DrawingVisual that the
    /// pipelines below use.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Renders an element that is already laid out to an image file. The encoder follows the
        /// path's extension, matched case-insensitively, and an unknown or missing extension gives
        /// PNG. Quality only reaches the JPEG encoder, which takes values from 1 to 100. The
        /// picture is drawn through a VisualBrush that fills a rectangle of the element's
        /// ActualWidth by ActualHeight at 96 DPI.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveVisual(string path, FrameworkElement img, int quality)
        {
            BitmapEncoder encoder;
            string extension = System.IO.Path.GetExtension(path).ToLower();

            switch (extension)
            {
                case ".png": encoder = new PngBitmapEncoder(); break;
                case ".jpg": encoder = new JpegBitmapEncoder(); ((JpegBitmapEncoder)encoder).QualityLevel = quality; break;
                case ".jpeg": encoder = new JpegBitmapEncoder(); ((JpegBitmapEncoder)encoder).QualityLevel = quality; break;

                case ".gif": encoder = new GifBitmapEncoder(); break;
                case ".bmp": encoder = new BmpBitmapEncoder(); break;

                default: encoder = new PngBitmapEncoder(); break;


            }

            // These sizes are read before the layout transform is replaced, so the bitmap and the
            // brush rectangle use the element's unscaled size.
            double width = img.ActualWidth; double height = img.ActualHeight;

            // Scales the element so its layout becomes 300 by 300 while it is rendered; its own
            // layout transform is put back afterwards, also when a zero ActualWidth or ActualHeight
            // gives an infinite scale factor and the save fails.
            Transform layoutTransform = img.LayoutTransform;
            try
            {
                img.LayoutTransform = new ScaleTransform((300f / width),
                        (300f / height));
                img.UpdateLayout();

                // Casting truncates fractional sizes, so an ActualWidth of 250.7 gives a bitmap
                // 250 pixels wide. Pbgra32 keeps transparent areas of the element transparent.
                RenderTargetBitmap renderbitmap = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Pbgra32);
                DrawingVisual drawingvisual = new DrawingVisual();
                using (DrawingContext context = drawingvisual.RenderOpen())
                {
                    context.DrawRectangle(new VisualBrush(img), null, new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Point(width, height)));
                    context.Close();
                }

                renderbitmap.Render(drawingvisual);
                encoder.Frames.Add(BitmapFrame.Create(renderbitmap));
                using (Stream stream = File.Create(path))
                {
                    encoder.Save(stream);

                }
                // This is RenderTargetBitmap's own Clear. It empties the bitmap after the file has
                // been written.
                renderbitmap.Clear();
            }
            finally
            {
                img.LayoutTransform = layoutTransform;
            }
        }

        /// <summary>
        /// Uses the same extension-to-encoder choice as SaveVisual and writes the frame to a new
        /// file, or overwrites an existing one. File.Create runs before the frame is added, so a
        /// path that can't be created fails before any encoding work is done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveBitmapFrame(string path, BitmapFrame img, int quality)
        {
            BitmapEncoder encoder;
            string extension = System.IO.Path.GetExtension(path).ToLower();

            switch (extension)
            {
                case ".png": encoder = new PngBitmapEncoder(); break;
                case ".jpg": encoder = new JpegBitmapEncoder(); ((JpegBitmapEncoder)encoder).QualityLevel = quality; break;
                case ".jpeg": encoder = new JpegBitmapEncoder(); ((JpegBitmapEncoder)encoder).QualityLevel = quality; break;

                case ".gif": encoder = new GifBitmapEncoder(); break;
                case ".bmp": encoder = new BmpBitmapEncoder(); break;

                default: encoder = new PngBitmapEncoder(); break;


            }

            using (Stream stream = File.Create(path))
            {
                encoder.Frames.Add(img);
                encoder.Save(stream);

            }

        }

        /// <summary>
        /// Stretches an optional watermark image over the whole photo on a separate layer and
        /// merges the two layers with DrawImageHelper.BlendBitmaps. The merged image is then
        /// rotated and fitted inside maxX by maxY before it is saved. Without a watermark the photo
        /// is only rotated and fitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ProcessImage(string inPath, string outPath,
        int maxX, int maxY, int rotation, int quality, Effect effect, string watermarkPath)
        {
            // Reading all bytes first means the input file is closed again before decoding starts.
            // ReadBitmapFrame disposes this memory stream.
            using (MemoryStream photoStream = new MemoryStream(System.IO.File.ReadAllBytes(inPath)))
            {

                // ReadBitmapFrame returns null after showing a message when decoding fails, and
                // nothing is written then.
                BitmapFrame photo = ReadBitmapFrame(photoStream);
                if (photo == null) return;

                DrawingVisual bottomVisual = new DrawingVisual();
                DrawingVisual topVisual = new DrawingVisual();

                DrawingContext bottomDC = bottomVisual.RenderOpen();
                DrawingContext topDC = topVisual.RenderOpen();
                // The photo is drawn at its pixel size in device-independent units. On the 96-DPI
                // bitmap below, one unit is one pixel, whatever DPI the photo itself declares.
                bottomDC.DrawImage(photo, new System.Windows.Rect(0, 0, photo.PixelWidth, photo.PixelHeight));

                bottomDC.Close();
                // The bottom layer is complete once it is closed, so it is rendered to pixels
                // here, before the watermark layer is built.
                RenderTargetBitmap bottomBitmap = new RenderTargetBitmap(photo.PixelWidth, photo.PixelHeight, 96, 96, PixelFormats.Default);
                bottomBitmap.Render(bottomVisual);

                //////Water
                if (watermarkPath != null)
                {
                    // The watermark is stretched to the photo's full pixel size and its own aspect
                    // ratio is not kept. CacheOption.OnLoad decodes it inside EndInit, so the
                    // stream can close at the end of this using block.
                    using (Stream waterStream = System.IO.File.OpenRead(watermarkPath))
                    {
                        BitmapImage waterBitmap = new BitmapImage();
                        waterBitmap.BeginInit();
                        waterBitmap.StreamSource = waterStream;
                        waterBitmap.CacheOption = BitmapCacheOption.OnLoad;
                        waterBitmap.EndInit();

                        topDC.DrawImage(waterBitmap, new Rect(0, 0, photo.PixelWidth, photo.PixelHeight));

                    }
                }



                topDC.Close();
                // The top layer is rendered even when it has no content, but it is only used when
                // a watermark path was given.
                RenderTargetBitmap topBitmap = new RenderTargetBitmap(photo.PixelWidth, photo.PixelHeight, 96, 96, PixelFormats.Default);
                topBitmap.Render(topVisual);

                BitmapFrame outFrame;

                if (watermarkPath != null)
                {
                    outFrame = BitmapFrame.Create(DrawImageHelper.BlendBitmaps(bottomBitmap, topBitmap));


                }
                else
                {
                    outFrame = BitmapFrame.Create(bottomBitmap);

                }

                int outWidth = photo.PixelWidth;
                int outHeight = photo.PixelHeight;

                // A quarter turn swaps the sides, so the bounds apply to the rotated image. With
                // maxX 800 and maxY 600 on a 4000x3000 photo, the output is 450x600.
                if (rotation == 90 || rotation == 270)
                {
                    int side = outWidth; outWidth = outHeight; outHeight = side;
                    AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                }
                else
                {
                    AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                }

                // The rotated bitmap is next stretched into outWidth by outHeight, which
                // AspectResize worked out from the rotated proportions. The aspect ratio is
                // therefore kept apart from rounding.
                TransformedBitmap btf = new TransformedBitmap(outFrame, new RotateTransform(rotation));
                SaveBitmapFrame(outPath, BitmapFrame.Create(
                    new RenderTargetBitmap(outWidth, outHeight, 96, 96, PixelFormats.Default).Draw(btf)
                    ), quality);
                // Forces a garbage collection through the Clear extension, which releases the
                // decoded photo and the intermediate bitmaps once they are unreferenced.
                photo.Clear();



            }

        }

        /// <summary>
        /// Builds one overlay layer from a centred and fitted watermark image and optional tilted
        /// text. The layer is rendered through the named effect at 20% opacity onto the photo, and
        /// the result is rotated, fitted inside maxX by maxY and saved. Only "Invert" selects an
        /// effect; any other name, null included, leaves the overlay unchanged. The overlay
        /// control, when given, only supplies the text's font.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ProcessImage(string inPath, string outPath, string watermarkText,
       int maxX, int maxY, int rotation, int quality, string effect, Control overlay = null, string watermarkPath = null)
        {
            using (MemoryStream photoStream = new MemoryStream(System.IO.File.ReadAllBytes(inPath)))
            {

                BitmapFrame photo = ReadBitmapFrame(photoStream);
                if (photo == null) return;

                Effect effObj = null;
                switch (effect)
                {
                    case "Invert": effObj = new InvertEffect(); break;
                }
                DrawingVisual bottomVisual = new DrawingVisual();
                DrawingVisual topVisual = new DrawingVisual();

                DrawingContext bottomDC = bottomVisual.RenderOpen();
                DrawingContext topDC = topVisual.RenderOpen();
                bottomDC.DrawImage(photo, new System.Windows.Rect(0, 0, photo.PixelWidth, photo.PixelHeight));

                if (watermarkPath != null)
                {
                    using (Stream waterStream = System.IO.File.OpenRead(watermarkPath))
                    {
                        BitmapImage waterBitmap = new BitmapImage();
                        waterBitmap.BeginInit();
                        waterBitmap.StreamSource = waterStream;
                        waterBitmap.CacheOption = BitmapCacheOption.OnLoad;
                        waterBitmap.EndInit();
                        double effWidth, effHeight;
                        //fit to minimum dimention
                        DrawImageHelper.CalcOverlayScaleRatio(photo.PixelWidth, photo.PixelHeight, waterBitmap.PixelWidth, waterBitmap.PixelHeight, out effWidth, out effHeight);
                        // This centres the fitted watermark. On a 1000x800 photo with an effective
                        // size of 500x400, it is drawn at (250, 200).
                        double leftX = (photo.PixelWidth - effWidth) / 2;
                        double topY = (photo.PixelHeight - effHeight) / 2;
                        topDC.DrawImage(waterBitmap, new Rect(leftX, topY, effWidth, effHeight));
                    }
                }



                if (!string.IsNullOrEmpty(watermarkText))
                {
                    // The text is tilted by 10 degrees. It is drawn twice, first in black and then
                    // in white, offset by weight/100 pixels (4 for a weight of 400), which gives a
                    // shadow. Without an overlay it takes the system's message font, as a new
                    // control does.
                    Typeface typeface = overlay == null ? new Typeface(SystemFonts.MessageFontFamily, SystemFonts.MessageFontStyle, SystemFonts.MessageFontWeight, FontStretches.Normal)
                        : new Typeface(overlay.FontFamily, overlay.FontStyle, overlay.FontWeight, overlay.FontStretch);
                    double fontSize = overlay == null ? SystemFonts.MessageFontSize : overlay.FontSize;
                    topDC.PushTransform(new RotateTransform(10));
                    // Culture 1033 (en-US) fixes the text's shaping and number rules, whatever the
                    // machine's culture is.
                    topDC.DrawText(new FormattedText(watermarkText,
                        System.Globalization.CultureInfo.GetCultureInfo(1033), FlowDirection.LeftToRight,
                        typeface, fontSize, Brushes.Black), new Point(0, 0));
                    topDC.DrawText(new FormattedText(watermarkText,
                    System.Globalization.CultureInfo.GetCultureInfo(1033), FlowDirection.LeftToRight,
                    typeface, fontSize, Brushes.White), new Point(typeface.Weight.ToOpenTypeWeight() / 100, typeface.Weight.ToOpenTypeWeight() / 100));
                    topDC.Pop();
                }

                topDC.Close();
                // DrawEffect renders the top layer's drawing to its own bitmap, which spans from
                // the origin to the drawing's far corner. That bitmap is then stretched over the
                // whole photo. An overlay whose extent differs from the photo's size is therefore
                // scaled to it, and its drawn positions move with that scale.
                bottomDC.DrawImage((new DrawingVisual() { Opacity = .2f }).DrawEffect(topVisual, effObj),
                    new Rect(0, 0, photo.PixelWidth, photo.PixelHeight)
                    );
                // Closing must come after the overlay is drawn, because a closed DrawingContext
                // accepts no more drawing.
                bottomDC.Close();

                RenderTargetBitmap bottomBitmap = new RenderTargetBitmap(photo.PixelWidth, photo.PixelHeight, 96, 96, PixelFormats.Default);
                bottomBitmap.Render(bottomVisual);



                int outWidth = photo.PixelWidth;
                int outHeight = photo.PixelHeight;

                if (rotation == 90 || rotation == 270)
                {
                    int side = outWidth; outWidth = outHeight; outHeight = side;
                    AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                }
                else
                {
                    AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                }

                // Rotation and fitting work as in the other overload, but here they act on the
                // single composited bitmap.
                TransformedBitmap btf = new TransformedBitmap(BitmapFrame.Create(bottomBitmap), new RotateTransform(rotation));
                SaveBitmapFrame(outPath, BitmapFrame.Create(
                    new RenderTargetBitmap(outWidth, outHeight, 96, 96, PixelFormats.Default).Draw(btf)
                    ), quality);



            }

        }



        /// <summary>
        /// Makes a thumbnail bounded by maxX and maxY and rotated by the given angle. It starts
        /// from the file's embedded thumbnail when there is one, otherwise from the full image.
        /// With createThumbs it saves a JPEG at quality 100 under destFolder and returns that path;
        /// otherwise it returns the JPEG bytes as Base64 text. thumbNamePrefix is put in front of
        /// the generated file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
         public static string GetThumbnail(string fileName, int maxX, int maxY, 
             int rotation, bool createThumbs, string destFolder, bool ignoreRotation, string thumbNamePrefix="")
         {
             string thumbFilePath;
             using (Stream photoStream = System.IO.File.OpenRead(fileName))
             {

                 // With BitmapCacheOption.None the pixels are decoded from the open stream only
                 // when they are needed. For that reason all rendering and encoding stays inside
                 // this using block.
                 BitmapFrame photo = BitmapFrame.Create(photoStream,
                             BitmapCreateOptions.None, BitmapCacheOption.None);

                 BitmapSource thumbnail = photo.Thumbnail;
                 int outWidth;
                    int outHeight;
                 TransformedBitmap transformedBitmap;

                 if (thumbnail == null)
                 {
                     outWidth = photo.PixelWidth;
                         outHeight = photo.PixelHeight;
                         
                         if (ignoreRotation == false)
                         {
                             outWidth = photo.PixelWidth;
                             outHeight = photo.PixelHeight;
                         }
                         // This branch starts from the full image's size whatever ignoreRotation
                         // is. A quarter turn swaps the sides before fitting, as in ProcessImage.
                         if (rotation == 90 || rotation == 270)
                         {
                             int side = outWidth; outWidth = outHeight; outHeight = side;
                             AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                         }
                         else
                         {
                             AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                         }
                      
                         transformedBitmap = new TransformedBitmap(photo, new RotateTransform(rotation));

                         thumbnail = new RenderTargetBitmap(outWidth, outHeight, 96, 96, PixelFormats.Default).Draw(transformedBitmap);

                 }
                 else
                 {
                         // With ignoreRotation true, the embedded thumbnail's own size is the
                         // starting size. With false, the full image's size is used and the small
                         // thumbnail is stretched up to it. For a 160x120 thumbnail of a 4000x3000
                         // photo with 800x600 bounds, true gives 160x120 and false gives 800x600.
                         outWidth = thumbnail.PixelWidth;
                         outHeight = thumbnail.PixelHeight;

                         if (ignoreRotation == false)
                         {
                             outWidth = photo.PixelWidth;
                             outHeight = photo.PixelHeight;

                         }

                       

                         if (rotation == 90 || rotation == 270)
                         {
                             int side = outWidth; outWidth = outHeight; outHeight = side;
                             AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                         }
                         else
                         {
                             AspectResize(ref outWidth, ref outHeight, maxX, maxY);
                         }

                         transformedBitmap = new TransformedBitmap(BitmapFrame.Create(thumbnail), new RotateTransform(rotation));
                         thumbnail = new RenderTargetBitmap(outWidth, outHeight, 96, 96, PixelFormats.Default).Draw(transformedBitmap);
                     
                 }
                                 
                 // The name comes from the frame object's GetHashCode, not from the file name. The
                 // folder and the name are joined with a backslash.
                 thumbFilePath = destFolder + @"\"+thumbNamePrefix + photo.GetHashCode() + ".jpg";      
                 
               
                 photo.Clear();

                 if (createThumbs)
                 {
                     SaveBitmapFrame(thumbFilePath, BitmapFrame.Create(thumbnail), 100);
                     return thumbFilePath;
                 }
                 else
                 {
                     // ToByteArray encodes the thumbnail as a JPEG at quality 100, and serialize
                     // turns the bytes into Base64 text.
                     return BitmapFrame.Create(thumbnail).ToByteArray().serialize<string>();
                 }

             }



         }

         /// <summary>
         /// Decodes with BitmapCacheOption.OnLoad, so the returned image stays usable after the
         /// stream closes. When the file carries an embedded thumbnail, that thumbnail is returned
         /// at its own size. Otherwise the full image is fitted inside maxX by maxY without
         /// rotation.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         public static ImageSource GetThumbnailClone(string fileName, int maxX, int maxY)
         {

             using (Stream photoStream = System.IO.File.OpenRead(fileName))
             {

                 BitmapFrame photo = BitmapFrame.Create(photoStream,
                             BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                 BitmapSource thumbnail = photo.Thumbnail;

                 if (thumbnail == null)
                 {

                     int outWidth = photo.PixelWidth;
                     int outHeight = photo.PixelHeight;


                     AspectResize(ref outWidth, ref outHeight, maxX, maxY);

                     TransformedBitmap transformedBitmap = new TransformedBitmap(photo, new RotateTransform(0));
                     
                     // Clone returns a copy of the rendered bitmap, and that copy is what the
                     // caller gets back.
                     thumbnail=new RenderTargetBitmap(outWidth, outHeight, 96, 96, PixelFormats.Default)
                                 .Draw(transformedBitmap).Clone();

                    
                 }

                 photo.Clear();

                 return thumbnail;

             }



         }


        /// <summary>
        /// Shrinks a size to fit inside maxX by maxY while keeping its proportions, and never
        /// enlarges it. The width is limited first, then the height, so for 3000x4000 in 800x600
        /// the steps are 800x1067 and then 450x600. Convert.ToInt32 rounds to the nearest whole
        /// number, with halves going to the even one. A size that already fits comes back
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AspectResize(ref int sizeX, ref int sizeY, int maxX, int maxY)
        {

            if (sizeX > maxX)
            {
                sizeY = Convert.ToInt32((maxX / (double)sizeX) * sizeY);
                sizeX = maxX;
            }

            if (sizeY > maxY)
            {
                sizeX = Convert.ToInt32((maxY / (double)sizeY) * sizeX);
                sizeY = maxY;

            }
        }


        /// <summary>
        /// Returns a new frame at the photo's pixel size with the photo drawn first and each
        /// drawing on top of it, in array order. Because the bitmap is 96 DPI, the drawings'
        /// coordinates are pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapFrame Draw(this BitmapFrame photo, params Drawing[] drawings)
         {
             DrawingVisual bottomVisual = new DrawingVisual();

             DrawingContext bottomDC = bottomVisual.RenderOpen();
             bottomDC.DrawImage(photo, new System.Windows.Rect(0, 0, photo.PixelWidth, photo.PixelHeight));

             for (int i = 0; i < drawings.Length; i++)
             {
                 bottomDC.DrawDrawing(drawings[i]);
             }
             bottomDC.Close();

             RenderTargetBitmap bottomBitmap = new RenderTargetBitmap(photo.PixelWidth, photo.PixelHeight, 96, 96, PixelFormats.Default);
             bottomBitmap.Render(bottomVisual);

             return BitmapFrame.Create(bottomBitmap);
         }

       /// <summary>
       /// Like the overload above, except that the photo is stretched to width by height and the
       /// bitmap has that size. The drawings are laid on top without scaling.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapFrame Draw(this BitmapFrame photo,int width, int height,params Drawing[] drawings)
         {
             
             DrawingVisual bottomVisual = new DrawingVisual();

             DrawingContext bottomDC = bottomVisual.RenderOpen();
             bottomDC.DrawImage(photo, new System.Windows.Rect(0, 0, width, height));

             for (int i = 0; i < drawings.Length; i++)
             {
                 bottomDC.DrawDrawing(drawings[i]);
             }
             bottomDC.Close();
             RenderTargetBitmap bottomBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
             bottomBitmap.Render(bottomVisual);

             return BitmapFrame.Create(bottomBitmap);
         }


        



        /// <summary>
        /// Decodes with OnLoad and IgnoreImageCache, so the pixels are read at once and never taken
        /// from WPF's image cache. The using disposes the caller's stream whether decoding succeeds
        /// or not. Any failure shows the exception's message in a message box and returns null;
        /// both catch blocks do the same thing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapFrame ReadBitmapFrame(MemoryStream photoStream)
        {

            try
            {
                using (photoStream)
                {           
                    return BitmapFrame.Create(photoStream,
                               BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
                }

            }
            catch (NotSupportedException e)
            {
                MessageBox.Show(e.Message, "ImageReadError", MessageBoxButton.OK, MessageBoxImage.Stop); 
                return null;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ImageReadError", MessageBoxButton.OK, MessageBoxImage.Stop); 
                return null;
            }

        }

        /// <summary>
        /// Draws the photo at width by height, moved by the offsets, onto a bitmap of that same
        /// size. Parts moved past the edges are cut off, and the band the move uncovers stays
        /// empty. An offset of (10, 0) empties the left 10 columns and drops the photo's right 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapFrame Resize(this BitmapFrame photo, int width, int height, double offsetX, double offsetY)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            drawingContext.DrawImage(photo, new System.Windows.Rect(offsetX, offsetY,
                                    width, height));

            drawingContext.Close();

            return BitmapFrame.Create((new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default)).Draw(drawingVisual));
        }

        /// <summary>
        /// Stretches the photo to exactly width by height; its aspect ratio is not kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapFrame Resize(this BitmapFrame photo, int width, int height)
        {
            return BitmapFrame.Create(
                 (new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default)).Draw(photo)
                 );
        }

        /// <summary>
        /// Always encodes a JPEG at quality 100. ToArray copies the bytes out of the stream before
        /// it closes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToByteArray(this BitmapFrame targetFrame)
        {
            using (var memStream = new MemoryStream())
            {
                JpegBitmapEncoder photoEncoder = new JpegBitmapEncoder(); 
                        photoEncoder.QualityLevel = 100;
                photoEncoder.Frames.Add(targetFrame);
     
                photoEncoder.Save(memStream);

                try
                {
                    return memStream.ToArray();
                }
                finally
                {
                    memStream.Close();

                }
            }
        }

        /// <summary>
        /// Draws the source stretched to the target's pixel size, and returns the target.
        /// </summary>
        public static RenderTargetBitmap Draw(this RenderTargetBitmap target, BitmapSource source)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                // The rectangle is in 96-DPI units, so it matches the target's pixel size only
                // when the target is 96 DPI, as every target in this class is.
                context.DrawImage(source, new Rect(0, 0, target.PixelWidth, target.PixelHeight));
            }
            return target.Draw(visual);
        }

        public static RenderTargetBitmap Draw(this RenderTargetBitmap target, Visual visual)
        {
            target.Render(visual);
            return target;
        }

        /// <summary>
        /// The source's drawing rendered with the effect (none when null) and this visual's
        /// opacity, from the origin to the drawing's far corner. An empty source gives one clear
        /// pixel.
        /// </summary>
        public static ImageSource DrawEffect(this DrawingVisual visual, Visual source, Effect effect)
        {
            // Uniting with the origin makes the bitmap start at (0,0). Content from (10,20) to
            // (50.5,70) gives bounds from (0,0) to (50.5,70) and a 51x70 bitmap.
            Rect bounds = VisualTreeHelper.GetContentBounds(source);
            bounds.Union(new Point(0, 0));
            // The effect is set on the visual before it is rendered, so it acts on the whole
            // rendered drawing, together with the visual's opacity.
            visual.Effect = effect;
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawDrawing(VisualTreeHelper.GetDrawing(source));
            }
            return new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(bounds.Right)), Math.Max(1, (int)Math.Ceiling(bounds.Bottom)),
                96, 96, PixelFormats.Pbgra32).Draw(visual);
        }

        /// <summary>
        /// WPF has no call that frees a decoded frame: its pixels go with the last reference to
        /// it. Called when a pipeline is done with a photo, this collects the frames and bitmaps
        /// that are no longer referenced, so that their memory is released at once.
        /// </summary>
        public static void Clear(this BitmapFrame photo)
        {
            // The second collection reclaims objects that were kept alive only until their
            // finalizers ran, during the wait.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// The bytes as Base64 text, typed as T (string).
        /// </summary>
        public static T serialize<T>(this byte[] bytes)
        {
            // Going through object lets a string be returned as T. Any T other than string or
            // object throws an InvalidCastException here.
            return (T)(object)Convert.ToBase64String(bytes);
        }
    }
}
