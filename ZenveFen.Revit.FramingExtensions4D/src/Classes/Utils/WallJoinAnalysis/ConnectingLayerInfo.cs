/*
 * Gives a connecting-layer view of one compound-structure layer that is tied to a frame datum
 * plane. The layer's width and centre curve are read once in the constructor. Curve intersections
 * and point projections are delegated to the datum plane.
 */
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class ConnectingLayerInfo : IConnectingLayerInfo
    {
        public Curve LayerCurve { get; }

        public double Width { get; }

        private readonly CompoundStructureLayerInfo _layer;
        private readonly FrameDatumPlane _datumPlane;


        public ConnectingLayerInfo(CompoundStructureLayerInfo layer, FrameDatumPlane datumPlane)
        {
            _layer = layer;
            _datumPlane = datumPlane;
            // Width and LayerCurve are snapshots taken at construction, so later changes to the
            // layer object are not reflected in them.
            Width = layer.Layer.Width;
            LayerCurve = layer.CenterCurve;
        }

        public XYZ GetIntersection(Curve curve)
        {
            // Curves are intersected with the datum plane with extend set to true.
            var curveLocation = _datumPlane.CurvePlaneIntersection(curve, extend: true);

            return curveLocation;
        }
        public XYZ Project(XYZ point)
        {
            return _datumPlane.PointProjectionOnPlane(point);
        }


        public CompoundStructureLayerInfo GetLayer()
        {
            return _layer;
        }
    }
}
