using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using ZenveFen.Revit.FramingExtensions;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;

using ZenveFen.CompoundStructureExtensions.Extentions;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.RevitElementParsers;
using ZenveFen.CncUtils.RevitExtentions;
using ZenveFen.CncUtils.Models;
using ZenveFen.CncUtils;
using ZenveFen.Geometry.Extensions.Curves;
using ZenveFen.Geometry.Extensions.Solids;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry.Extensions;
using ZenveFen.SplitExtentions.SpecialExtentions.RevitBeam;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry.Extensions.Point;
using MySolid = ZenveFen.GeometryAnalyzer.ValueObjects.Solid;
using MySolidExtend = ZenveFen.GeometryAnalyzer.ValueObjects.SolidExtend;
using MyCurveLoop = ZenveFen.GeometryAnalyzer.ValueObjects.CurveLoop;
using MyFaceExtend = ZenveFen.GeometryAnalyzer.ValueObjects.FaceExtend;
using MyBoundingBoxXYZ = ZenveFen.GeometryAnalyzer.ValueObjects.BoundingBoxXYZ;
using MyPointExtend = ZenveFen.GeometryAnalyzer.ValueObjects.PointExtend;
using MyPoint = ZenveFen.GeometryAnalyzer.ValueObjects.Point;
using Plane = Autodesk.Revit.DB.Plane;
using PlaneExtend = ZenveFen.GeometryAnalyzer.ValueObjects.PlaneExtend;
using Line = Autodesk.Revit.DB.Line;

using PlaneExtendUtils = ZenveFen.GeometryAnalyzer.Utils.PlaneExtendUtils;


using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions.Vector;
using ZenveFen.Geometry.Extensions.Transform;
using ZenveFen.GeometryAnalyzer.GeometryParsers.GeometryAssemblers;
using ZenveFen.Revit.Extentions;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// Groups a host, one of its layers and one sheet of that layer as input for exporting the
    /// sheet as a part. Every property has a public setter, so the values can be changed after
    /// construction.
    /// </summary>
    public class SheatingAsPartProviderArgs
    {
        public IParsedHost Frame { get; set; }
        public IParsedLayer Layer { get; set; }
        public IParsedSheat Sheat { get; set; }

        public SheatingAsPartProviderArgs(IParsedHost frame, IParsedLayer layer, IParsedSheat sheat)
        {
            Frame = frame;
            Layer = layer;
            Sheat = sheat;
        }
    }
}
