/*
 * Describes one requested plate split: the plane it falls on (excluded from XML serialization),
 * its plate split type, its reason, and a serialized bag of string-keyed settings. The getters
 * read that bag defensively: a null dictionary, a missing key, a wrong type or any exception
 * returns a fixed fallback instead of throwing. Complex values go in through SetSerializedSetting,
 * which stores the output of Serializer.SerializeXml. They come back out through
 * GetSerializedSetting<T>.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities.SerializationUtils;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Information for split during the frame upadte phase
    /// </summary>
    public class SegmentSplitInfo
    {
        public double SplitOffset { get; set; }

        /// <summary>
        /// Contains host and split point for which the split should be performed.
        /// </summary>
        [XmlIgnore]
        public FrameDatumPlane SplitPlane { get; set; }

        /// <summary>
        /// Values are stored as object and the typed getters unbox them directly. A value must
        /// therefore be stored as the exact type its reader casts to; for example, a stored double
        /// read through GetSettingInt fails the cast and returns the fallback.
        /// </summary>
        public ZenveFen.Utilities.SerializationUtils.SerializableDictionary<string, object> Settings { get; set; } = new SerializableDictionary<string, object>();

        public SplitPlateTypes SplitPlateType { get; set; }

        public SplitReasons SplitReason { get; set; }

        public SegmentSplitInfo()
        {
        }

        /// <summary>
        /// Returns the stored value's ToString() text. An empty string comes back for a null
        /// dictionary, a missing key, or a stored null, because the null's ToString throws and is
        /// caught.
        /// </summary>
        public string GetSetting(string key)
        {
            var result = string.Empty;
            try
            {
                if (Settings != null && Settings.ContainsKey(key))
                {
                    result = Settings[key].ToString();
                }
            }
            catch { }
            return result;
        }

        public object GetSettingObj(string key)
        {
            object result = null;

            try
            {
                if (Settings != null && Settings.ContainsKey(key))
                {
                    result = Settings[key];
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// int.MaxValue marks a missing or non-int setting, so a stored 0 is a real value and not
        /// the absent case.
        /// </summary>
        public int GetSettingInt(string key)
        {
            var result = int.MaxValue;

            try
            {
                if (Settings != null && Settings.ContainsKey(key))
                {
                    result = (int)Settings[key];
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// False is returned both for a stored false and for a missing or non-bool setting; use
        /// HasSetting to tell these apart.
        /// </summary>
        public bool GetSettingBool(string key)
        {
            var result = false;
            try
            {
                if (Settings != null && Settings.ContainsKey(key))
                {
                    result = (bool)Settings[key];
                }
            }
            catch { }
            return result;
        }

        public bool HasSetting(string key)
        {
            return Settings != null && Settings.ContainsKey(key);
        }

        /// <summary>
        /// Creates the dictionary if it is null. An existing key is overwritten instead of passed
        /// to Add, which would throw on a duplicate key.
        /// </summary>
        public void SetSerializedSetting(string key, object objectToSerialize)
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SerializableDictionary<string, object>();
                }

                if (Settings.ContainsKey(key))
                {
                    Settings[key] = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(objectToSerialize);
                }
                else
                {
                    Settings.Add(key, ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(objectToSerialize));
                }
            }
            catch { }
        }

        /// <summary>
        /// Deserializes the stored value's text as T. A missing key, a failure, or a result that is
        /// not a T gives null, through the `as` cast or the caught exception.
        /// </summary>
        public T GetSerializedSetting<T>(string key) where T : class
        {
            T result = null;
            try
            {
                if (Settings != null && Settings.ContainsKey(key))
                {
                    result = ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(Settings[key].ToString(), typeof(T)) as T;
                }
            }
            catch { }
            return result;
        }
    }
}
