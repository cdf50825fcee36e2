/*
 * Rebuilds GirderInsertionData from persisted GirderInsertionInfo by looking up each stored
 * UniqueId in the container's document and copying the position mode, distances and stored curve
 * across. It reverses GirderInsertionInfoFromDataProvider for the persisted fields only; side
 * beams, datum, ridge boundary, girder instance and config stay unset.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;

public class GirderInsertionDataFromInfoProvider :  IValueProvider<GirderInsertionInfo, GirderInsertionData>
{
    private DocumentContainer _docH;

    public GirderInsertionDataFromInfoProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public GirderInsertionData Provide(GirderInsertionInfo insertionInfo)
    {
        GirderInsertionData data = new GirderInsertionData();
        data.Roof = CollectorUtils.GetElement(_docH.Doc, insertionInfo.RoofGuid);
        // The as casts give null rather than an exception when the found element is not an
        // ElementType or Level.
        data.GirderSymbol = CollectorUtils.GetElement(_docH.Doc, insertionInfo.GirderSymbolGuid) as ElementType;
        data.Position = insertionInfo.Position;
        // Unlike the element lookups, the stored curve wrapper is dereferenced directly, so info
        // without an LC fails here.
        data.LC = insertionInfo.LC.Curve;
        data.ReferenceElement = CollectorUtils.GetElement(_docH.Doc, insertionInfo.ReferenceElementGuid);
        data.ReferenceLevel = CollectorUtils.GetElement(_docH.Doc, insertionInfo.ReferenceLevelGuid) as Level;
        data.VerticalDistanceFromTopRidge = insertionInfo.VerticalDistanceFromTopRidge;
        data.HorizontalDistanceFromTopRidge = insertionInfo.HorizontalDistanceFromTopRidge;
        data.VerticalDistanceFromLevel = insertionInfo.VerticalDistanceFromLevel;
        data.HorizontalDistanceFromElement = insertionInfo.HorizontalDistanceFromElement;
        return data;
    }
}
