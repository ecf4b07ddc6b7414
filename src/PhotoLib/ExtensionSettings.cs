using System.Windows.Data;

namespace PhotoLib
{
    /// <summary>
    /// The settings that add-ins create. The bindings of the settings controls join this group,
    /// and the user's values are read back from them.
    /// </summary>
    public class ExtensionSettings : BindingGroup, IExtensionSettings
    {
        public T GetUserValue<T>(object item, string propertyName)
        {
            return ExtensionMethods.GetUserValue<T>(this, item, propertyName);
        }
    }
}
