using System.Windows.Media.Effects;

namespace PhotoLib
{
    /// <summary>
    /// A named WPF effect, as EffectBase.CreateFromType and CreateFromName return it.
    /// </summary>
    public interface IEffect
    {
        string Name { get; }
        Effect Effect { get; }
    }

    /// <summary>
    /// What the registry of photo add-ins reads of each one.
    /// </summary>
    public interface IPhotoProcessor
    {
        string InternalName { get; }
        int Order { get; }
    }

    /// <summary>
    /// An add-in's settings: the values the user has set for an item.
    /// </summary>
    public interface IExtensionSettings
    {
        T GetUserValue<T>(object item, string propertyName);
    }

    // The library's caller hands these in through PhotoProcessor.SetPhotoDatabase and
    // SetUserInterface.
    public interface IPhotoDatabase
    {
        IAppConfig Config { get; }
    }

    public interface IAppConfig
    {
        IExtensionSettings GetSettingsOfExtension(string extensionName);
    }

    public interface IUserInterface
    {
    }
}
