/*
 * Supplies the girder elements to act on, taken from the current selection or, failing that, from
 * a prompt to pick in the model. Only elements passing both
 * GirderSideBeamsProvider.GetStrMaterialFilter and the girder persistence schema's HasInfo check
 * qualify. A null result means nothing usable was obtained, including when any exception was
 * raised during selection.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;

using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

public class InsertedGirderProvider : IProvider<List<Element>>
{
    private readonly DocumentContainer _docH;
    private readonly IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;
    private readonly string _selectionMessage;

    /// <summary>
    /// Number of elements the prompt asks for. A value of 1 also forces a prompt whenever the
    /// current selection does not hold exactly one qualifying element.
    /// </summary>
    private int _count = 1;

    public InsertedGirderProvider(DocumentContainer docH,
        IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider, int count,
        string selectionMessage)
    {
        _docH = docH;
        _count = count;
        _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
        _selectionMessage = selectionMessage;
    }

    public List<Element> Provide()
    {
        try
        {
            // The filter is rebuilt on every call, so the schema provider is queried each time.
            var selectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter());
            var insertedCutterPositions =
                _docH.UiDoc.GetElementsFromSelection(selectionFilter);
            // An empty filtered selection triggers the prompt. A null selection triggers it only
            // when _count is 1, because a null count is never equal to 0 but does differ from 1.
            if (insertedCutterPositions?.Count == 0 ||                                   
                ((_count == 1) && (insertedCutterPositions?.Count != 1)))//need for reselection of beam which cutter is set from 2 to 1 and then execute.
            {
                insertedCutterPositions = _docH.UiDoc.PromptUserToSelectInModelMultiEscape(ObjectType.Element,
                    selectionFilter, _selectionMessage, false, _count, false);
            }

            // A null list also passes this check, so the caller receives null. An empty prompt
            // result falls through to the final null.
            if (insertedCutterPositions?.Count != 0)
            {
                return insertedCutterPositions;
            }
        }
        catch
        {
            //ignored
        }

        // Reached for an empty result or after an exception was swallowed above.
        return null;
    }

    /// <summary>
    /// Both conditions are joined with AND, so an element must pass the material filter and carry
    /// the schema's stored info.
    /// </summary>
    private IFilter<Element> ConstructSelectionFilter()
    {
        var girderPersistanceSchema = _girderPersistanceSchemaProvider.Provide();
        var filter = new CompositeElementAndFilter<Element>();
        filter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
        filter.Filters.Add(new ElementPredicateFilter(girderPersistanceSchema.HasInfo));
        return filter;
    }
}
