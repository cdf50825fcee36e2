/*
 * Implements the same connecting-layer interface by querying a wall profile in a given layer. The
 * profile is built once from the wall and the layer in the constructor. The layer curve, width and
 * layer are fetched from that profile on every access, and intersections and projections use its
 * ProfilePlane.
 */
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class ConnectingLayerInfoOldMethod : IConnectingLayerInfo
    {
        public Curve LayerCurve
        {
            get
            {
                // The offset that comes with the current layer curve is dropped; only the curve is
                // returned.
                var layerCurve = wall1Profile.GetCurrentLayerCurve(out var offset);

                return layerCurve;
            }
        }


        /// <summary>
        /// The width is re-read from the profile on each get, unlike the version that stores it at
        /// construction.
        /// </summary>
        public double Width => wall1Profile.GetCurrentLayerWidth();

        private readonly HostObjectProfileInLayer wall1Profile;

        public ConnectingLayerInfoOldMethod(Wall _wall1, CompoundStructureLayerInfo wall0ProfileNeededLayer)
        {
            // The profile is built without offset information.
            wall1Profile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(_wall1, wall0ProfileNeededLayer, offsetInfo: null);
        }


        public XYZ GetIntersection(Curve curve)
        {
            var curveLocation = wall1Profile.ProfilePlane.CurvePlaneIntersection(curve, extend: true);

            return curveLocation;
        }
        public XYZ Project(XYZ point)
        {
            return wall1Profile.ProfilePlane.PointProjectionOnPlane(point);
        }

        public CompoundStructureLayerInfo GetLayer()
        {
            return wall1Profile.GetCurrentLayer();
        }
    }
}
