using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Settings by name that a framing segment carries along with its own fields; a beam placed
    /// for the segment gets them as parameter values.
    /// </summary>
    public class AdditionalSettingsBase : IAdditionalSettings
    {
        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Stores the value under the key, in place of one stored before.
        /// </summary>
        public void SetSetting(string key, object value)
        {
            if (AdditionalSettings == null)
            {
                AdditionalSettings = new Dictionary<string, object>();
            }

            AdditionalSettings[key] = value;
        }

        /// <summary>
        /// The value stored under the key, or null.
        /// </summary>
        public object GetSetting(string key)
        {
            return AdditionalSettings != null && AdditionalSettings.TryGetValue(key, out object value) ? value : null;
        }

        /// <summary>
        /// Whether a value of type T is stored under the key; value is it, or the default of T.
        /// </summary>
        public bool GetSetting<T>(string key, out T value)
        {
            if (GetSetting(key) is T stored)
            {
                value = stored;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
