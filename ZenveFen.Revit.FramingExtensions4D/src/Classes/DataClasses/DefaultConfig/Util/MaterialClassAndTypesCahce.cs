using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The section sizes (width, height, flange thickness) and the unit kinds of the width and
    /// height parameters of the project's beam types, read once when the types are listed and
    /// kept by UniqueId, so that the settings pages do not read the types' parameters again.
    /// </summary>
    public class MaterialClassAndTypesCahce
    {
        private readonly Dictionary<string, double> _b = new Dictionary<string, double>();
        private readonly Dictionary<string, double> _h = new Dictionary<string, double>();
        private readonly Dictionary<string, double> _tf = new Dictionary<string, double>();
        private readonly Dictionary<string, UnitType> _bUnitType = new Dictionary<string, UnitType>();
        private readonly Dictionary<string, UnitType> _hUnitType = new Dictionary<string, UnitType>();

        /// <summary>
        /// Reads and keeps the sizes of the types (a type already kept is read again).
        /// </summary>
        public void Add(IEnumerable<FamilySymbol> types)
        {
            foreach (var fs in types)
            {
                Add(fs);
            }
        }

        public void Add(FamilySymbol fs)
        {
            if (fs?.UniqueId == null)
            {
                return;
            }

            string uid = fs.UniqueId;
            if (ZenveFen.ElementUtils.BeamUtils.GetB(fs, out bool hasB) is double b && hasB)
            {
                _b[uid] = b;
            }

            if (ZenveFen.ElementUtils.BeamUtils.GetH(fs, out bool hasH) is double h && hasH)
            {
                _h[uid] = h;
            }

            _tf[uid] = ZenveFen.ElementUtils.BeamUtils.GetTF(fs);
            _bUnitType[uid] = FramingBeamUtils.GetBParameterUnitTypeNonCached(fs);
            _hUnitType[uid] = FramingBeamUtils.GetHParameterUnitTypeNonCached(fs);
        }

        public bool TryGetB(string uniqueId, out double value) => TryGet(_b, uniqueId, out value);

        public bool TryGetH(string uniqueId, out double value) => TryGet(_h, uniqueId, out value);

        public bool TryGetTf(string uniqueId, out double value) => TryGet(_tf, uniqueId, out value);

        public bool TryGetBUnitType(string uniqueId, out UnitType value) => TryGet(_bUnitType, uniqueId, out value);

        public bool TryGetHUnitType(string uniqueId, out UnitType value) => TryGet(_hUnitType, uniqueId, out value);

        private static bool TryGet<T>(Dictionary<string, T> values, string uniqueId, out T value)
        {
            value = default(T);
            return uniqueId != null && values.TryGetValue(uniqueId, out value);
        }
    }
}
