/*
 * Derives face normals, offset distances and parallel guide lines for a framing beam from its
 * facing direction and its section sizes b and h. The open side's normal is the closed side's
 * normal negated. Face and cut offsets come from the beam type, fall back to b/2, and shift a
 * centerline to either side. The hand-orientation methods instead shift the centerline across the
 * depth h.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamOpenClosedFaceUtils
    {
        public static XYZ GetBeamClosedFaceNormal(FamilyInstance beam)
        {
            return FaceUtils.GetFacingOrientation(beam);
        }

        /// <summary>
        /// Any InsertLocation other than ClosedFace yields the opposite of the closed-face normal.
        /// </summary>
        public static XYZ GetBeamNeededFaceNormal(FamilyInstance beam, InsertLocation side)
        {
            if (side == InsertLocation.ClosedFace) return GetBeamClosedFaceNormal(beam);
            else return GetBeamClosedFaceNormal(beam).Negate();
        }

        public static void GetFaseSideOffset(this FamilyInstance beam, out double faceOffset, out double cutOffset)
        {
            var b = FramingBeamUtils.GetB(beam);
            GetFaceSideOffset(beam.Symbol, b, out faceOffset, out cutOffset);
        }

        public static void GetFaseSideOffset(FamilySymbol beam, out double faceOffset, out double cutOffset)
        {
            var b = FramingBeamUtils.GetB(beam);
            GetFaceSideOffset(beam, b, out faceOffset, out cutOffset);
        }

        public static void GetFaceSideOffset(FamilySymbol fs, double b, out double faceOffset, out double cutOffset)
        {
            faceOffset = BeamCreator.GetFaceOffset(fs);
            cutOffset = BeamCreator.GetCutOffset(fs);

            // A zero offset, compared with the tolerance of IsDoublesEqual, is replaced by half of
            // b: with b = 0.3 it becomes 0.15.
            if (faceOffset.IsDoublesEqual(0)) faceOffset = b/2;
            if (cutOffset.IsDoublesEqual(0)) cutOffset = b/2;
        }

        public static void GetFacingAndCutOffsetLines(FamilySymbol fs, XYZ facingOrientation, Line lc,
            out Line facingLine, out Line cutOffsetLine)
        {
            double faceOffset, cutOffset;
            GetFaseSideOffset(fs, out faceOffset, out cutOffset);

            // Shift distances scale with the length of facingOrientation, so they equal the
            // offsets only for a unit vector.
            facingLine = LineUtils.MoveLine(lc, facingOrientation*(faceOffset));
            cutOffsetLine = LineUtils.MoveLine(lc, facingOrientation.Negate()*(cutOffset));
        }

        public static void GetHandOrientationLines(FamilyInstance beam, Line lc,
            out Line facingLine, out Line cutOffsetLine)
        {
            var h = FramingBeamUtils.GetH(beam);

            // The cross product is perpendicular to both the facing direction and the line. The
            // shift equals h/2 when both are unit vectors at right angles; otherwise it scales
            // with the cross product's length.
            var ho = beam.FacingOrientation.CrossProduct(lc.Direction);

            facingLine = LineUtils.MoveLine(lc, ho*h/2);
            cutOffsetLine = LineUtils.MoveLine(lc, ho.Negate()*h/2);
        }

        public static List<Line> GetHandOrientationLines(FamilyInstance beam, Line lc)
        {
            var h = FramingBeamUtils.GetH(beam);

            var ho = beam.FacingOrientation.CrossProduct(lc.Direction);

            var inner = LineUtils.MoveLine(lc, ho*h/2);
            var outer = LineUtils.MoveLine(lc, ho.Negate()*h/2);

            // The order is fixed: ±h/2, ±h/4, ±h/8, ±3h/8. With h = 0.8 the offsets along ho are
            // 0.4, -0.4, 0.2, -0.2, 0.1, -0.1, 0.3, -0.3.
            return new List<Line>
            {
                inner, outer,
                LineUtils.MoveLine(lc, ho * h / 4),
                LineUtils.MoveLine(lc, ho.Negate() * h / 4),
                LineUtils.MoveLine(lc, ho * h / 8),
                LineUtils.MoveLine(lc, ho.Negate() * h / 8),
                LineUtils.MoveLine(lc, ho * h / 8 * 3),
                LineUtils.MoveLine(lc, ho.Negate() * h / 8 * 3)
            };
        }

    }
}
