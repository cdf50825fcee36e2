/*
 * Carries the parsed host, one of its layers and one sheet as a single argument object for
 * building a BTLx part from sheathing.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.ElementExtentions;

using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.CncUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.UnitUtilities;
using Plane = Autodesk.Revit.DB.Plane;
using Line = Autodesk.Revit.DB.Line;



using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// All three properties keep public setters, so the values given to the constructor can be
    /// changed afterwards.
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
