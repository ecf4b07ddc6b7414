using System;
using System.IO;
using System.Linq;
using PhotoLib;
using Xunit;

public class ClassIOTests
{
    public class Settings
    {
        public string Name;
        public int Size;
    }

    [Fact]
    public void ClassFileIsWrittenReadBackAndCloned()
    {
        // GetTempFileName creates the file empty, so all the writes below go into one file that
        // already exists.
        string path = Path.GetTempFileName();
        ClassIO.WriteClassFile(path, new Settings { Name = "photos", Size = 3 }, typeof(Settings));
        var read = (Settings)ClassIO.ReadClassFile(path, typeof(Settings));
        Assert.Equal("photos", read.Name);
        Assert.Equal(3, read.Size);

        var clone = (Settings)ClassIO.CloneObject(read);
        Assert.NotSame(read, clone);
        Assert.Equal("photos", clone.Name);
        Assert.Equal(3, clone.Size);
    }

    [Fact]
    public void LogWriteAndWriteLineAppend()
    {
        string path = Path.GetTempFileName();
        ClassIO.Write(path, "a");
        ClassIO.WriteLine(path, "b");
        // Write adds no line break, so "a" and "b" share a line. true prefixes a timestamp and a
        // space.
        ClassIO.WriteLine(path, "c", true);
        string[] lines = File.ReadAllLines(path);
        Assert.Equal(2, lines.Length);
        Assert.Equal("ab", lines[0]);
        Assert.EndsWith(" c", lines[1]);
        // The timestamp is the line without its last two characters, " c".
        Assert.True(DateTime.TryParse(lines[1].Substring(0, lines[1].Length - 2), out _));

        // Log writes into the program's data folder, and does not make it.
        Directory.CreateDirectory(ClassIO.AppDataFolder);
        string message = "logged " + Guid.NewGuid();
        ClassIO.Log(message);
        // Log also prefixes a timestamp and a space.
        Assert.EndsWith(" " + message, File.ReadAllLines(ClassIO.AppDataFolder + @"\ErrorLog.log").Last());
    }
}
