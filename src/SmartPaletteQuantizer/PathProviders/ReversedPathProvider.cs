/*
 * Lists every pixel of a width by height grid exactly once, with rows from the bottom up and each
 * row from right to left. For 2 by 2 that gives (1,1), (0,1), (1,0), (0,0). A width or height of
 * zero gives an empty list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace SmartPaletteQuantizer.PathProviders
{
    /// <summary>
    /// Path provider that returns a reversed frame by frame path.
    /// </summary>
    public class ReversedPathProvider : IPathProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Point> GetPointPath(int width, int height)
        {
            var points = new List<Point>();

            var lastHeight = height - 1;

            for (int i = 0; i < height; i++)
            {
                for (int j = width - 1; j >= 0; j--)
                {
                    points.Add(new Point(j, lastHeight - i));
                }
            }

            return points;
        }
    }
}
