/*
 * Working in-memory state of one girder insertion: live Revit objects for the roof, girder type
 * and instance, reference level and element, the location curve, derived geometry (side beams,
 * plane datum, ridge boundary) and the insertion config. Converting from GirderInsertionInfo fills
 * only the fields that GirderInsertionInfo stores and leaves the others null.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

public class GirderInsertionData
{
    public ElementType GirderSymbol { get; set; }
    public Element GirderInstance { get; set; }
    public GirderSideBeams SideBeams { get; set; }
    public PlaneDatum Datum { get; set; }
    public PositionBy Position { get; set; }
    public RidgeBoundary RidgeBoundary { get; set; }
    public double VerticalDistanceFromTopRidge { get; set; }
    public double HorizontalDistanceFromTopRidge { get; set; }
    public double VerticalDistanceFromLevel { get; set; }
    public double HorizontalDistanceFromElement { get; set; }
    public Level ReferenceLevel { get; set; }
    public Element ReferenceElement { get; set; }
    public Curve LC { get; set; }
    public RafterInsertionConfig Config { get; set; }
    public Element Roof { get; set; }
}
