/*
 * Converts GirderInsertionData into its persistable GirderInsertionInfo by replacing each Revit
 * object with its UniqueId and wrapping the location curve through SerializableCurveFactory.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;

public class GirderInsertionInfoFromDataProvider : IValueProvider<GirderInsertionData, GirderInsertionInfo>
{
    public GirderInsertionInfo Provide(GirderInsertionData insertionData)
    {
        // Roof, reference element and reference level may be null and then store a null id, but
        // GirderSymbol must be set because it is dereferenced without ?.; side beams, datum, ridge
        // boundary, instance and config are not stored.
        return new GirderInsertionInfo
        {
            RoofGuid = insertionData.Roof?.UniqueId,
            GirderSymbolGuid = insertionData.GirderSymbol.UniqueId,
            Position = insertionData.Position,
            LC = new SerializableCurveGeneral { SerializableCurve = SerializableCurveFactory.Create(insertionData.LC) },
            ReferenceElementGuid = insertionData.ReferenceElement?.UniqueId,
            ReferenceLevelGuid = insertionData.ReferenceLevel?.UniqueId,
            VerticalDistanceFromTopRidge = insertionData.VerticalDistanceFromTopRidge,
            HorizontalDistanceFromTopRidge = insertionData.HorizontalDistanceFromTopRidge,
            VerticalDistanceFromLevel = insertionData.VerticalDistanceFromLevel,
            HorizontalDistanceFromElement = insertionData.HorizontalDistanceFromElement
        };
    }
}
