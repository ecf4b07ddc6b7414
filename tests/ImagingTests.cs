using System;
using System.Drawing;
using System.IO;
using System.Text;
using PhotoLib;
using Xunit;

public class ImagingTests
{
    [Theory]
    [InlineData(5, 3, 1)]     // a 1-bit image still gets codes of 2 bits and more
    [InlineData(120, 100, 8)] // enough pixels to use up the 4096 codes, so the table is cleared
    public void EncodeLZWDataDecodesBackToThePixels(int width, int height, int depth)
    {
        var random = new Random(7);
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = (byte)random.Next(1 << depth);

        // A minimal GIF around the data: a global table of distinct reds, one image, the trailer.
        var gif = new MemoryStream();
        var writer = new BinaryWriter(gif);
        writer.Write(Encoding.ASCII.GetBytes("GIF89a"));
        writer.Write((short)width);
        writer.Write((short)height);
        writer.Write(new byte[] { (byte)(0x80 | (depth - 1)), 0, 0 });
        for (int i = 0; i < 1 << depth; i++)
            writer.Write(new byte[] { (byte)i, 0, 0 });
        writer.Write((byte)0x2C);
        writer.Write(0);
        writer.Write((short)width);
        writer.Write((short)height);
        writer.Write((byte)0);
        writer.Flush();
        new EncodeLZW(width, height, pixels, depth).Encode(gif);
        gif.WriteByte(0x3B);
        gif.Position = 0;

        using (var bitmap = new Bitmap(gif))
        {
            for (int i = 0; i < pixels.Length; i++)
                Assert.Equal(pixels[i], bitmap.GetPixel(i % width, i / width).R);
        }
    }

    [Theory]
    [InlineData(1000, 3000, 200, 600)] // the width limit, then the height limit on the reduced height
    [InlineData(500, 1000, 300, 600)]  // the height limit alone
    [InlineData(300, 200, 300, 200)]   // within both limits: unchanged
    public void AspectResizeFitsWithin800By600(int width, int height, int expectedWidth, int expectedHeight)
    {
        ImageHelper.AspectResize(ref width, ref height, 800, 600);
        Assert.Equal(expectedWidth, width);
        Assert.Equal(expectedHeight, height);
    }
}
