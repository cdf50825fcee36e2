/*
 * Persistable form of a girder's insertion settings: the roof, girder type, reference level and
 * reference element are held as UniqueId strings and the location curve as a
 * SerializableCurveGeneral, so GirderInsertionDataFromInfoProvider can resolve them back into live
 * objects in a document.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

public class GirderInsertionInfo
{
    public string RoofGuid { get; set; }
    public string GirderSymbolGuid { get; set; }
    public PositionBy Position { get; set; }
    public double VerticalDistanceFromTopRidge { get; set; }
    public double HorizontalDistanceFromTopRidge { get; set; }
    public double VerticalDistanceFromLevel { get; set; }
    public double HorizontalDistanceFromElement { get; set; }
    public string ReferenceLevelGuid { get; set; }
    public string ReferenceElementGuid { get; set; }
    public SerializableCurveGeneral LC { get; set; }
}
