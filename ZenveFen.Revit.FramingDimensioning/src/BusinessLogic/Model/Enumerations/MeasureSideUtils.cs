/*
 * Helpers that classify MeasureSide values and turn face-relative sides (open or solid face) into
 * view-relative Left or Right for structural framing.
 */
using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    public static class MeasureSideUtils
    {
        public static bool IsReferencePlanes(this MeasureSide side)
        {
            return side == MeasureSide.MostOutsideReferencePlanes ||
                   side == MeasureSide.CenterReferencePlanes;
        }

        /// <summary>
        /// For a framing element and an open or solid face side, the facing orientation decides the
        /// mapping. If it points toward measurementDirection, open face becomes Left and solid face
        /// becomes Right; otherwise the two are reversed. Any other side, a null measurement, a
        /// non-framing element or any exception thrown along the way returns the side unchanged.
        /// </summary>
        public static MeasureSide GetCalculatedMeasureSide(ElementMeasure measurement, MeasureSide side, XYZ measurementDirection)
        {
            try
            {
                if (side.IsSolidFacesSide() &&
                    measurement != null && measurement.Element.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                {
                    if ((measurement.Element as FamilyInstance).GetFacingOrientation().IsVectorPointingToSide(measurementDirection, 0))
                    {
                        return (side == MeasureSide.OpenFaceSide) ? MeasureSide.Left : MeasureSide.Right;
                    }
                    else
                    {
                        return (side == MeasureSide.OpenFaceSide) ? MeasureSide.Right : MeasureSide.Left;
                    }
                }
            }
            catch { }

            return side;
        }

        /// <summary>
        /// Together with IsReferencePlanes, this lets callers branch on side groups rather than on
        /// single values.
        /// </summary>
        public static bool IsSolidFacesSide(this MeasureSide side)
        {
            return side == MeasureSide.OpenFaceSide ||
                   side == MeasureSide.SolidFaceSide;
        }
    }
}
