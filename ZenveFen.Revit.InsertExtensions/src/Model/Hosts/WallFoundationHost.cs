/*
 * Handles a wall foundation through FloorHost, except that the location line direction comes from
 * the curve of the element's analytical model.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class WallFoundationHost : FloorHost
    {
        private WallFoundation _wallFoundation;

        public WallFoundationHost(WallFoundation element) : base(element, true)
        {
            _wallFoundation = element;
        }

        public override XYZ GetLocationLineDirection()
        {
            var anc = Element.GetAnalyticalModel();

            var curve = anc.GetCurve();
            return curve.GetVectorOfCurve();
        }
    }
}
