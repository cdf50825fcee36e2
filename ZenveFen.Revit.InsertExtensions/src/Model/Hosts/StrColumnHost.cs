/*
 * Treats a structural column as a point-based host, but routes dimension lines and reference
 * directions to the element-host-level methods. As a result, PointBasedHost's curve swap and
 * location-based directions don't apply.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class StrColumnHost:PointBasedHost
    {
        public StrColumnHost(FamilyInstance element) : base(element) { }

        protected override void SetDimensionLines()
        {
            SetDimensionLinesElementHostLevel();
        }

        protected override XYZ GetReferenceDirection(
            XYZ faceSearchingDirection,
            Line lengthCurve,
            Line heightCurve,
            ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location,
            ZenveFen.Revit.InsertExtensions.Intersections.Validators.IPlaceOnHostSideValidator
                placeOnHostSideValidator, bool topByProject)
        {
            return GetReferenceDirectionElementHostLevel(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
        }
    }
}
