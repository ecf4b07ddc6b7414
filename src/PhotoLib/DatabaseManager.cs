namespace PhotoLib
{
    public class DatabaseManager
    {
        static readonly DatabaseManager im = new DatabaseManager();

        DatabaseManager() { }

        public static DatabaseManager Im { get { return im; } }

        /// <summary>
        /// The photo's reduced copy that performance mode shows.
        /// </summary>
        public string GetImageForPerformanceMode(string fileName)
        {
            return FileAccess.GetResizedPath(fileName, "performance");
        }
    }
}
