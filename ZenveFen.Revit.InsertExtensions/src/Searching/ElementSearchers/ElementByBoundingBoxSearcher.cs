/*
 * Finds elements of one configured category whose bounding boxes come within a search distance of
 * a host's outline, in a single document that may be a linked model. The host outline is moved
 * into that document's coordinates. A Revit collector then filters by box, element kind, category
 * and a shared validity predicate. Each hit goes to a caller-supplied selector together with the
 * document's transform. A failure while building the query yields an empty sequence rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.MepUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

#nullable enable
namespace ZenveFen.Revit.InsertExtensions.Searching.ElementSearchers
{
    public class ElementByBoundingBoxSearcher : IElementSearcher
    {
        private readonly Document? _currentDocument;
        private readonly FramingExtensions4D.Forms.SmartDetails.VM.Rules.ConnTypeSettings _connectionSettings;
        /// <summary>
        /// Category ids for which point-based elements are also searched; any other category is
        /// limited to curve-driven elements.
        /// </summary>
        private readonly HashSet<int>? _allowedPointbasedCategories;
        private readonly Model.Base.ElementHost _host;

        /// <summary>
        /// Maps the searched document into the main model, and is the identity when the searched
        /// document is the main one.
        /// </summary>
        private readonly Transform _documentTransform;
        private readonly Document _mainDocument;

        public ElementByBoundingBoxSearcher(Model.Base.ElementHost host, Document currentDocument,
            FramingExtensions4D.Forms.SmartDetails.VM.Rules.ConnTypeSettings connectionSettings, 
            Transform documentTransform, Document mainDocument)
        {
            _currentDocument = currentDocument;
            _mainDocument = mainDocument;
            _documentTransform = documentTransform;
            _host = host;
            _connectionSettings = connectionSettings;
            _allowedPointbasedCategories =
                FramingExtensions4D.Forms.SmartDetails.Model.SmartDetailsGlobalSettings.
                        GetAllowedPointBasedElementsInConnectionIntersectionSearch();
        }

        public IEnumerable<T>? GetIntersectingElements<T>(Func<Element, Transform, T> selector)
        {
            try
            {
                // A null document, as from an unloaded link, skips the search and returns an empty
                // sequence.
                if (_currentDocument is not null)
                {
                    var outline = _host.GetOutline();
                    // The host outline is in the main model's coordinates. It is mapped into the
                    // searched document through the inverse link transform, then rebuilt from all
                    // eight corners, since rotation can swap min and max and tilt the box.
                    if (_documentTransform is not null)
                    {
                        var inverse = _documentTransform.Inverse;
                        var min = outline.MinimumPoint;
                        var max = outline.MaximumPoint;
                        outline = new[]
                        {
                            inverse.OfPoint(new XYZ(min.X, min.Y, min.Z)),
                            inverse.OfPoint(new XYZ(max.X, min.Y, min.Z)),
                            inverse.OfPoint(new XYZ(min.X, max.Y, min.Z)),
                            inverse.OfPoint(new XYZ(max.X, max.Y, min.Z)),
                            inverse.OfPoint(new XYZ(min.X, min.Y, max.Z)),
                            inverse.OfPoint(new XYZ(max.X, min.Y, max.Z)),
                            inverse.OfPoint(new XYZ(min.X, max.Y, max.Z)),
                            inverse.OfPoint(new XYZ(max.X, max.Y, max.Z))
                        }.GetOutlineFromPoints();
                    }
                    
                    var maxDist = _connectionSettings.MaximalSearchingDistance;

                    // The searching distance is the filter's tolerance, so boxes up to that far
                    // outside the outline still match.
                    var intersectFilter = new BoundingBoxIntersectsFilter(outline, maxDist);

                    var collector = new FilteredElementCollector(_currentDocument);

                    // A category missing from the allowed set keeps only curve-driven elements, so
                    // point-based instances of that category are skipped.
                    if(!_allowedPointbasedCategories.Contains(_connectionSettings.CategoryId.IntegerValue))
                        collector.WhereElementIsCurveDriven();
                    
                    // The query is deferred: elements are read and the selector runs only when the
                    // caller enumerates the result.
                    var result = collector
                        .WherePasses(intersectFilter)
                        .WhereElementIsNotElementType()
                        .Excluding(_host.GetHostId())
                        .OfCategoryId(_connectionSettings.CategoryId)
                        .Where(Model.IntersectionsFinder.GetValidAroundElementPredicate(_connectionSettings, _mainDocument))
                        .Select(e => selector(e, _documentTransform ?? Transform.Identity));
                    
                    return result;
                }
            }
            catch
            {
                // ignored
            }
            
            return Enumerable.Empty<T>();
        }
    }
}
