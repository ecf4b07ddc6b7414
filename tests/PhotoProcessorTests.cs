using System;
using PhotoLib;
using Xunit;

// The registry is static, so its tests stay in this one class, which runs them one at a time.
public class PhotoProcessorTests
{
    [Fact]
    public void AddInsAreFoundByNameByTypeAndInOrder()
    {
        PhotoProcessor.ClearExtensions();
        var folder = new FolderExtension();
        var rotation = new Rotation();
        var second = new Rotation();

        Assert.Same(rotation, PhotoProcessor.FindByName("Rotation"));
        Assert.Same(folder, PhotoProcessor.FindByName("FolderExtension"));
        Assert.Same(folder, PhotoProcessor.FindByName("Unknown")); // falls back to the first
        Assert.Same(rotation, PhotoProcessor.Default<Rotation>());
        // By Order, ties in the order they were registered in.
        Assert.Equal(new PhotoProcessor[] { rotation, second, folder }, PhotoProcessor.AllProcessors);
    }

    [Fact]
    public void AnEmptyRegistryFindsNothing()
    {
        new Rotation();
        PhotoProcessor.ClearExtensions();
        Assert.Null(PhotoProcessor.Default<Rotation>());
        Assert.Throws<InvalidOperationException>(() => PhotoProcessor.FindByName("Rotation"));
    }
}
