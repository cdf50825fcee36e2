namespace ZenveFen.Revit.FramingExtensions4D.Properties
{
    /// <summary>
    /// The user settings of the add-in, kept by the .NET settings store.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
