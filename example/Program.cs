using System;
using System.IO;
using System.Text;
using PhotoLib;

/// <summary>
/// A caller's use of EncodeLZW: writes a small GIF picture, a pattern of squares in four colours.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: mono Example.exe OUTPUT.gif");
            return 1;
        }

        const int width = 64, height = 64, depth = 2;
        byte[] colourTable = { 0x20, 0x40, 0x80, 0xF0, 0xC0, 0x30, 0x30, 0xA0, 0x50, 0xFF, 0xFF, 0xFF };
        var pixels = new byte[width * height];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                pixels[y * width + x] = (byte)((x / 8 + y / 8) % 4); // diagonal bands of 8 by 8 squares

        using (var file = File.Create(args[0]))
        {
            var gif = new BinaryWriter(file);
            gif.Write(Encoding.ASCII.GetBytes("GIF89a"));
            // Logical screen: its size, a global colour table of 2^depth entries, background 0.
            gif.Write((ushort)width);
            gif.Write((ushort)height);
            gif.Write(new byte[] { (byte)(0x80 | (depth - 1) << 4 | (depth - 1)), 0, 0 });
            gif.Write(colourTable);
            // Image descriptor: the whole screen, no local table, not interlaced.
            gif.Write((byte)0x2C);
            gif.Write(0); // left and top
            gif.Write((ushort)width);
            gif.Write((ushort)height);
            gif.Write((byte)0);
            gif.Flush();
            new EncodeLZW(width, height, pixels, depth).Encode(file);
            file.WriteByte(0x3B); // trailer
            Console.WriteLine("wrote {0}: {1} by {2} pixels in {3} colours, {4} bytes",
                args[0], width, height, colourTable.Length / 3, file.Length);
        }
        return 0;
    }
}
