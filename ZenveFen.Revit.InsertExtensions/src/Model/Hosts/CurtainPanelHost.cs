/*
 * Treats a curtain panel as an insertion host. Flip state comes from the panel's own flip
 * extensions, and facing is derived from the hand orientation rather than read from the panel.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class CurtainPanelHost: ElementHost
    {
        public CurtainPanelHost(Autodesk.Revit.DB.Panel element) : base(element, false, false)
        {
            
        }

        public override bool IsFacingFlipped()
        {
            return _element.IsFacingFliped();
        }

        public override bool IsHandFlipped()
        {
            return _element.IsHandFliped();
        }


        public override XYZ GetFacingOrientation()
        {
            // Facing is hand × BasisZ, so it stays horizontal; for example, hand (1,0,0) gives
            // (0,-1,0).
            return GetLocationLineDirection().CrossProduct(XYZ.BasisZ);
        }

        public override XYZ GetLocationLineDirection()
        {
            return ((FamilyInstance)_element).HandOrientation;
        }

        public override Line GetLocationLine()
        {
            // Uses the location curve when there is one; the "as Line" cast gives null for a curve
            // that isn't straight.
            if (_element.Location is LocationCurve locationCurve)
            {
                return locationCurve.Curve as Line;
            }
            
            return _lengthCurve;
        }
    }
}
