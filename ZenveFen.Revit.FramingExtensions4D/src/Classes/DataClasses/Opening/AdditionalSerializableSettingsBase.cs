using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Named settings kept with a frame item. Serialized settings are stored as XML text and go
    /// with the item into the frame data; plain settings hold any object for the current run only.
    /// </summary>
    public class AdditionalSerializableSettingsBase : IAdditionalSettings
    {
        public SerializableDictionary<string, object> Settings { get; set; } = new SerializableDictionary<string, object>();

        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; } = new Dictionary<string, object>();

        /// <summary>Stores the value as XML text; read it back with GetSerializedSetting of the same type.</summary>
        public void SetSerializedSetting(string key, object value)
        {
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
            }
            if (value == null)
            {
                Settings.Remove(key);
                return;
            }
            Settings[key] = Serializer.SerializeXml(value);
        }

        /// <summary>As the untyped overload, for a value of the type T.</summary>
        public void SetSerializedSetting<T>(string key, T value)
        {
            SetSerializedSetting(key, (object)value);
        }

        /// <summary>Drops the value stored under the key.</summary>
        public void RemoveSerializedSetting(string key)
        {
            Settings?.Remove(key);
        }

        /// <summary>False when the key is missing or its text does not read back as a T.</summary>
        public bool GetSerializedSetting<T>(string key, out T value)
        {
            value = default(T);
            if (Settings == null || !Settings.TryGetValue(key, out object text) || text == null)
            {
                return false;
            }
            object result = Serializer.DeserializeXml(text.ToString(), typeof(T), true);
            if (result is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }

        public T GetSerializedSetting<T>(string key)
        {
            GetSerializedSetting(key, out T value);
            return value;
        }

        public void SetSetting<T>(string key, T value)
        {
            if (AdditionalSettings == null)
            {
                AdditionalSettings = new Dictionary<string, object>();
            }
            AdditionalSettings[key] = value;
        }

        /// <summary>False when the key is missing or holds something other than a T.</summary>
        public bool GetSetting<T>(string key, out T value)
        {
            value = default(T);
            if (AdditionalSettings != null && AdditionalSettings.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }
    }
}
