/*
 * Lists every pixel once. It starts at the right end of the bottom row and turns around at the end
 * of each row on the way up, so consecutive points are neighbours. For 3 by 2 it gives (2,1),
 * (1,1), (0,1), (0,0), (1,0), (2,0).
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace SmartPaletteQuantizer.PathProviders
{
    /// <summary>
    /// Path provider that returns a classic serpentine path.
    /// </summary>
    public class SerpentinePathProvider : IPathProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Point> GetPointPath(int width, int height)
        {
            var points = new List<Point>();

            var yLast = height - 1;

            for (int i = 0; i < height; i++)
            {
                // Rows at even counts from the bottom run right to left, and rows at odd counts
                // run left to right.
                if (i % 2 == 0)
                {
                    for (int j = width - 1; j >= 0; j--)
                    {
                        points.Add(new Point(j, yLast - i));
                    }
                    continue;
                }

                for (int j = 0; j < width; j++)
                {
                    points.Add(new Point(j, yLast - i));
                }
            }

            return points;
        }
    }
}
