/*
 * Decides whether a position passes a rule built from an include mask and an exclude mask of
 * PositionType flags. It also compares such rules by their two masks, so equal rules can be
 * deduplicated in hashed collections.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Utilities.EnumUtils;
using ZenveFen.WorkshopDrawings;
using ZenveFen.WorkshopDrawings.TextNote;


// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class CutSorterConfigItemComparer : IEqualityComparer<CutSorterConfigItem>
    {
        /// <summary>
        /// Two items are equal only when both masks match exactly; a null on either side, even on
        /// both, counts as unequal.
        /// </summary>
        public bool Equals(CutSorterConfigItem x, CutSorterConfigItem y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            if (x.ExcludePositions == y.ExcludePositions && x.IncludePositions == y.IncludePositions)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(CutSorterConfigItem obj)
        {
            // Hashes the union of both masks, which equal items always share. Include A with
            // exclude B and include B with exclude A give the same hash but still compare unequal.
            return (obj.IncludePositions | obj.ExcludePositions).ToString().GetHashCode();
        }
    }

    public class CutSorterConfigItem
    {
        private PositionType _excludePositions;
        private PositionType _includePositions;

        public CutSorterConfigItem()
        {
        }

        public CutSorterConfigItem(PositionType includePositions, PositionType excludePositions)
        {
            _includePositions = includePositions;
            _excludePositions = excludePositions;
        }

        public PositionType ExcludePositions
        {
            get { return _excludePositions; }
            set { _excludePositions = value; }
        }

        public PositionType IncludePositions
        {
            get { return _includePositions; }
            set { _includePositions = value; }
        }

        /// <summary>
        /// Returns true only if the position carries at least one included flag and none of the
        /// excluded ones; any exception also gives false. For example, with include A|B and exclude
        /// C, position A passes and A|C fails. If IncludePositions yields no individual flags, Any
        /// is false and nothing passes.
        /// </summary>
        public bool Allow(PositionType position)
        {
            try
            {
                if (IncludePositions.GetIndividualFlags().Any(x => position.Has(x))
                   && ExcludePositions.GetIndividualFlags().All(x => !position.Has(x)))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;

        }
    }
}
