using System.Windows.Media.Imaging;

namespace PhotoLib
{
    /// <summary>
    /// A photo file. The images stay null until ExtensionMethods loads them.
    /// </summary>
    public class Photo
    {
        string fileName;
        BitmapImage thumbNail;
        BitmapImage performanceDetailImage;
        BitmapImage detailImage;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public BitmapImage ThumbNail
        {
            get { return thumbNail; }
            set { thumbNail = value; }
        }

        public BitmapImage PerformanceDetailImage
        {
            get { return performanceDetailImage; }
            set { performanceDetailImage = value; }
        }

        public BitmapImage DetailImage
        {
            get { return detailImage; }
            set { detailImage = value; }
        }

        /// <summary>
        /// The user's "DirectoryIndex" of this photo; 0 when the settings do not hold it.
        /// </summary>
        public int GetDirectoryIndex(IExtensionSettings settings)
        {
            return Extensions.Try(() => settings.GetUserValue<int>(this, "DirectoryIndex"));
        }
    }
}
