namespace PhotoLib
{
    /// <summary>
    /// The add-in whose settings hold each photo's folder index.
    /// </summary>
    public class FolderExtension : PhotoProcessor
    {
        public FolderExtension() : base(2) { }

        public override string DisplayName { get { return "Folder"; } }

        public override IExtensionSettings CreateNewSettings() { return new ExtensionSettings(); }

        // Nothing to prepare or release with the photo list.
        public override void OnPhotoListLoaded() { }

        public override void OnPhotoListUnloaded() { }
    }
}
