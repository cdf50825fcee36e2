using System;

namespace ZenveFen.Revit.WPFStyles.Attributes
{
    /// <summary>
    /// Names the localization key of an enum member, with the text shown when the key has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultValue, string description = "")
        {
            Key = key;
            DefaultValue = defaultValue;
            Description = description;
        }

        public string Key { get; }
        public string DefaultValue { get; }
        public string Description { get; }
    }
}
