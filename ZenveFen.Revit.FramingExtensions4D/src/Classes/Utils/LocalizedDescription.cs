namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// A description looked up at read time by its localization key; with no localized string the
    /// description is empty and the value shows by its name.
    /// </summary>
    public class LocalizedDescriptionAttribute : LocalizedAttribute
    {
        public LocalizedDescriptionAttribute(string displayNameKey)
            : base(displayNameKey, null)
        {
        }
    }
}
