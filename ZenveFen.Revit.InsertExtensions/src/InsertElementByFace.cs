using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.InsertExtensions
{
    /// <summary>
    /// What inserting elements on faces needs: the justification of a layout, the geometry options and
    /// the lowest or highest of a set of faces.
    /// </summary>
    public static class InsertElementByFace
    {
        /// <summary>
        /// Start and End keep their end, Center and Middle give Middle, the gravity directions Gravity,
        /// and all others Simple.
        /// </summary>
        public static Justification SetJustification(LayoutDirection layoutDirection)
        {
            switch (layoutDirection)
            {
                case LayoutDirection.Start:
                    return Justification.Start;
                case LayoutDirection.End:
                    return Justification.End;
                case LayoutDirection.Center:
                case LayoutDirection.Middle:
                    return Justification.Middle;
                case LayoutDirection.Gravity:
                case LayoutDirection.ByGravityPoint:
                    return Justification.Gravity;
                default:
                    return Justification.Simple;
            }
        }

        /// <summary>
        /// Fine geometry with references, so that details can be placed on the faces.
        /// </summary>
        public static Options GetDetailLevelOptions(Element element)
        {
            return new Options { ComputeReferences = true, DetailLevel = ViewDetailLevel.Fine };
        }

        /// <summary>
        /// The highest face (by its origin) when the top is asked for, else the lowest; null for none.
        /// </summary>
        public static PlanarFace GetLowerFace(List<PlanarFace> faces, bool top, ElementGeometryType geometryType)
        {
            var ordered = faces.OrderBy(f => f.Origin.Z);
            return top ? ordered.LastOrDefault() : ordered.FirstOrDefault();
        }
    }
}
