/*
 * Adapts a Revit FamilyInstance to the ElementHost base. Flip state comes from FacingUtils, facing
 * and length direction come from the instance's orientation vectors or its location curve, and the
 * base reference direction is reversed for downward face searches when the shared static switch is
 * off.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class FamilyInstanceHost : ElementHost
    {
        public FamilyInstanceHost(FamilyInstance element, bool topByProject = false) : base(element, topByProject, false)
        { }

        /// <summary>
        /// Static and public, so one value is shared by every host; PartHost and WallHost read it
        /// too. While true, the bottom-side reversal below never happens.
        /// </summary>
        public static bool PlaceOnBottomSameRotatedAsOnTop = true;

        public override XYZ FacingToLeft => -fp;

        public override bool IsFacingFlipped() => FacingUtils.IsFacingFliped(_element);

        public override bool IsHandFlipped() => FacingUtils.IsHandFliped(_element);

        /// <summary>
        /// The sign depends on the flip: an unflipped instance facing (0,1,0) returns (0,-1,0), and
        /// a flipped one returns (0,1,0).
        /// </summary>
        public override XYZ GetFacingOrientation()
        {
            var instance = _element as FamilyInstance;
            if (!IsFacingFlipped())
                return -instance.FacingOrientation;
            return instance.FacingOrientation;
        }

        /// <summary>
        /// Curve-based instances use their location line's direction; point-based ones fall back to
        /// HandOrientation.
        /// </summary>
        public override XYZ GetLocationLineDirection()
        {
            var instance = _element as FamilyInstance;
            if (instance.Location is LocationCurve)
                return GetLocationLine().Direction;
            return instance.HandOrientation;
        }

        public override Line GetLocationLine()
        {
            // The as-cast yields null for a non-line location curve; point-based instances use the
            // length curve kept by the base class.
            if (_element.Location is LocationCurve)
                return (_element.Location as LocationCurve).Curve as Line;
            return _lengthCurve;
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            var result = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
            if (!PlaceOnBottomSameRotatedAsOnTop)
            {
                // Reverses only when the search runs opposite the height curve, e.g. height
                // direction (0,0,1) and search direction (0,0,-1).
                if (faceSearchingDirection.IsAlmostEqualTo(-heightCurve.Direction))
                    return -result;
            }
            return result;
        }
    }
}
