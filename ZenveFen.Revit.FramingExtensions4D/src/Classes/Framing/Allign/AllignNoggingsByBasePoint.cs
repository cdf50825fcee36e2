/*
 * Works out how far to shift evenly spaced noggings so that they line up with a grid anchored at
 * the document's project base coordinate.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Utilities;
using ZenveFen.Utilities.GenericUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public class AllignNoggingsByBasePoint
    {
        private readonly FramingHost _framingHost;

        public AllignNoggingsByBasePoint(FramingHost frameHost)
        {
            _framingHost = frameHost;
        }

        /// <summary>
        /// Returns the remainder of the base-point distance modulo spacing, or its complement.
        /// Example: dist 5 and spacing 4 give mod1 1 and mod2 3, so 3 is returned unless the swap
        /// applies.
        /// </summary>
        public double RecalculateOffset(double offset, XYZ offsetFromPoint, XYZ placementVector, double spacing)
        {
            var pb = _framingHost.Document.GetProjectBaseCoordinate();
            var p = offsetFromPoint;
            var dist = pb.GetDistance(p, placementVector, offset);
            var mod1 = dist % spacing;
            // The outer % turns a zero remainder into 0 rather than spacing, so a multiple of
            // spacing returns 0 either way.
            var mod2 = (spacing - mod1) % spacing;
            var v2 = placementVector;

            // A zero distance never swaps; otherwise the plain remainder is returned when the
            // base-to-point vector is not on the placementVector side.
            if (!dist.IsZero() && !pb.GetVector(offsetFromPoint).IsVectorPointingToSide(placementVector))
                mod1.Swap(ref mod2);

            return mod2;
        }
    }
}
