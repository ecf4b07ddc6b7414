using System.Collections.Generic;
using System.Drawing;

namespace SmartPaletteQuantizer.PathProviders
{
    /// <summary>
    /// Gives the order in which the points of a width by height image are visited.
    /// </summary>
    public interface IPathProvider
    {
        IList<Point> GetPointPath(int width, int height);
    }
}
