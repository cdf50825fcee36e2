/*
 * Pairs an item with a SerializableCurve and an optional dictionary of double tags. Tags is marked
 * XmlIgnore, so XML serialization writes only Line and Item. The extension methods recognise the
 * edge sentinels and read the king stud offsets that OpeningJoinAnalyzer stores as tags.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    public class ItemAndSerializedCurve<T>
    {
        [XmlIgnore]
        public Dictionary<string, object> Tags;

        public SerializableCurve Line { get; set; }
        public T Item { get; set; }

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires.
        /// </summary>
        public ItemAndSerializedCurve()
        {
        }

        public ItemAndSerializedCurve(T item, SerializableCurve line)
        {
            Item = item;
            Line = line;
        }

        /// <summary>
        /// Creates the dictionary on first use and overwrites an existing key instead of throwing
        /// on duplicates.
        /// </summary>
        public void AddTag(string key, double value)
        {
            try
            {
                if (Tags == null)
                    Tags = new Dictionary<string, object>();

                if (Tags.ContainsKey(key))
                {
                    Tags[key] = value;
                }
                else
                    Tags.Add(key, value);
            }
            catch { }
        }

        /// <summary>
        /// Values are read back through ToString and double.TryParse, so a missing key or a
        /// non-numeric value both give null.
        /// </summary>
        public double? GetTagDouble(string key)
        {
            try
            {
                // Check for null or missing keys and values.
                if (Tags != null
                    && Tags.ContainsKey(key)
                    && double.TryParse(Tags[key].ToString(), out double value))
                {
                    return value;
                }
            }
            catch { }

            return null;
        }
    }

    public static class ItemAndSerializedCurveExtensions
    {
        /// <summary>
        /// False for the two outer edge sentinels set by OpeningJoinAnalyzer; true for opening UIDs
        /// and "-CommonCENTER-".
        /// </summary>
        public static bool AllowsToPass(this ItemAndSerializedCurve<string> current)
        {
            return current.Item != "-LEFT_SIDE_OF_JOINED_OPENING-"
                && current.Item != "-RIGHT_SIDE_OF_JOINED_OPENING-";
        }

        /// <summary>
        /// Returns the additional offset on the left or right for king stud pass through.
        /// </summary>
        /// <param name="current">current Item and Serialized Curve, left or right</param>
        /// <returns>the stored offset, or 0 when none is stored</returns>
        public static double GetAdditionalOffset(this ItemAndSerializedCurve<string> current, StudType headerStudType)
        {
            try
            {
                double? offset = current.GetTagDouble("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE");
                // The top-support value replaces the standard one even when it is missing: with
                // only the standard tag set to 0.3, a TopSupportHeaderStud query returns 0.0.
                if (headerStudType == StudType.TopSupportHeaderStud)
                    offset = current.GetTagDouble("KING_OFFSET_FROM_TRIMMER_OR_OPENING_SIDE_FOR_TOP_SUPPORT_HEADER");

                if (offset != null)
                    return (double)offset;
            }
            catch { }

            return 0.0;
        }

    }

}
