/*
 * Records, per family name, the dimension sets (width, height, bf, tf) that were found missing,
 * without duplicate entries. A family's list is created on its first entry, and AddToCache appends
 * only when IsInCache finds no equal entry.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    public class MissingTypesCreateByDepthCache
    {
        public MissingTypesCreateByDepthCache()
        {
            _cache = new Dictionary<string, List<MissingData>>();
        }

        public void AddToCache(string familyName, MissingData data)
        {
            if (!IsInCache(familyName, data))
            {
                if (_cache.ContainsKey(familyName))
                {
                    _cache[familyName].Add(data);
                }
                else
                {
                    _cache.Add(familyName, new List<MissingData> {data});
                }
            }
        }

        public bool IsInCache(string familyName, MissingData data)
        {
            var containsFamily = _cache.ContainsKey(familyName);
            // Family keys use the dictionary's default comparer, so "Stud" and "stud" are
            // different families, while values are compared with a tolerance.
            var containsCurrentMissingType = containsFamily && _cache[familyName].Any(d => d.IsEqual(data));
            return containsCurrentMissingType;
        }

        private readonly Dictionary<string, List<MissingData>> _cache;

        public class MissingData
        {
            public MissingData(double width, double height, double bf, double tf)
            {
                Width = width;
                Height = height;
                Bf = bf;
                Tf = tf;
            }

            public double Width { get; set; }
            public double Height { get; set; }
            public double Bf { get; set; }
            public double Tf { get; set; }

            public bool IsEqual(double width, double height, double bf, double tf)
            {
                // All four values must match within tolerance. Entries with equal width and height
                // but different bf count as separate missing types.
                return Width.IsDoublesEqual(width) &&
                          Height.IsDoublesEqual(height) &&
                          Bf.IsDoublesEqual(bf) &&
                          Tf.IsDoublesEqual(tf);
            }

            public bool IsEqual(MissingData data)
            {
                return IsEqual(data.Width, data.Height, data.Bf, data.Tf);
            }
        }
    }
}
