using System;
using System.Drawing;
using SmartPaletteQuantizer.Helpers;
using SmartPaletteQuantizer.PathProviders;
using Xunit;

public class QuantizerTests
{
    [Fact]
    public void PathProvidersVisitEveryPointInTheirOrder()
    {
        // Reversed: from the bottom right point back to the top left, row by row.
        Assert.Equal(new[] { new Point(2, 1), new Point(1, 1), new Point(0, 1), new Point(2, 0), new Point(1, 0), new Point(0, 0) },
            new ReversedPathProvider().GetPointPath(3, 2));
        // Serpentine: the bottom row right to left, then the row above left to right.
        Assert.Equal(new[] { new Point(2, 1), new Point(1, 1), new Point(0, 1), new Point(0, 0), new Point(1, 0), new Point(2, 0) },
            new SerpentinePathProvider().GetPointPath(3, 2));
    }

    [Fact]
    public void FastRandomRepeatsForOneSeed()
    {
        var first = new FastRandom(42);
        var again = new FastRandom(42);
        int[] numbers = { first.Next(10), first.Next(10), first.Next(3) };
        Assert.Equal(numbers, new[] { again.Next(10), again.Next(10), again.Next(3) });
        // Shown only for these two seeds; other seeds may share a first value.
        Assert.NotEqual(numbers[0], new FastRandom(43).Next(10));
    }

    [Fact]
    public void GuardThrowsOnNullOnly()
    {
        Guard.CheckNull(new object(), "argument");
        Assert.Equal("argument", Assert.Throws<ArgumentNullException>(() => Guard.CheckNull(null, "argument")).ParamName);
        // A blank name gives a null ParamName.
        Assert.Null(Assert.Throws<ArgumentNullException>(() => Guard.CheckNull(null, " ")).ParamName);
    }
}
