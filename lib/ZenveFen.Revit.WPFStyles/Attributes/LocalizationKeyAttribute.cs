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

        /// <summary>
        /// The member's text, as the given lookup (key, default text) finds it.
        /// </summary>
        public string GetLocalizedString(Func<string, string, string> lookup)
        {
            return lookup(Key, DefaultValue);
        }
    }
}
