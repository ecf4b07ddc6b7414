namespace PhotoLib
{
    /// <summary>
    /// The add-in whose settings hold each photo's rotation.
    /// </summary>
    public class Rotation : PhotoProcessor
    {
        public Rotation() : base(1) { }

        public override string DisplayName { get { return "Rotation"; } }

        public override IExtensionSettings CreateNewSettings() { return new ExtensionSettings(); }

        // Nothing to prepare or release with the photo list.
        public override void OnPhotoListLoaded() { }

        public override void OnPhotoListUnloaded() { }
    }
}
