/*
 * Runs one bounding-box search per model chosen by the connection settings and joins their results
 * into one list. Each linked instance gets a searcher over its link document with that instance's
 * transform. The main document gets one with the identity transform. Linked results come first,
 * then main-model results.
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
using ConnTypeSettings = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.ConnTypeSettings;
using Line = Autodesk.Revit.DB.Line;

#nullable enable
namespace ZenveFen.Revit.InsertExtensions.Searching.ElementSearchers
{
    public class ElementSearcherWithLinkedDocs : IElementSearcher
    {
        private readonly Document _mainDoc;
        private readonly FramingExtensions4D.Forms.SmartDetails.VM.Rules.ConnTypeSettings _connectionSettings;
        private readonly Model.Base.ElementHost _host;

        public ElementSearcherWithLinkedDocs(Model.Base.ElementHost host,
            Document document, ConnTypeSettings connectionSettings)
        {
            _mainDoc = document;
            _connectionSettings = connectionSettings;
            _host = host;
        }


        public IEnumerable<T> GetIntersectingElements<T>(Func<Element, Transform, T> selector)
        {
            var searchers = new List<DocumentSearcher>();

            
            // Several instances of the same link each yield their own searcher, so one linked
            // element can appear once per instance, each time with a different transform.
            if(DocumentsTypeExtensions.IncludesLinkedDocuments(_connectionSettings.SearchConnectedElementInDocument))
            {
                var linkedDocsInstances = _mainDoc.GetLinkedDocumentsInstances().WhereNotNullCastExt<RevitLinkInstance>();

                // GetLinkDocument returns null for an unloaded link, so that searcher contributes
                // nothing.
                searchers.AddRange(linkedDocsInstances.Select(li 
                    => new DocumentSearcher(li.GetTransform(), 
                        new ElementByBoundingBoxSearcher(_host, li.GetLinkDocument(), _connectionSettings, li.GetTransform(), _mainDoc))));
            }
                
            if(DocumentsTypeExtensions.IncludesCurrentDocument(_connectionSettings.SearchConnectedElementInDocument))
            {
                searchers.Add(new DocumentSearcher(Transform.Identity,
                    new ElementByBoundingBoxSearcher(_host, _mainDoc, _connectionSettings, Transform.Identity, _mainDoc)));
            }

            // If the settings include neither kind of document, no searcher exists and the list
            // stays empty.
            var result = new List<T>();

            // AddRange enumerates each deferred query here, so every selector runs before this
            // method returns.
            foreach (var searcher in searchers)
            {
                // Each searcher hands the selector its own document's transform, so callers can
                // map linked elements into main-model coordinates.
                result.AddRange(searcher.Searcher.GetIntersectingElements(selector));
            }

            return result;
        }

        /// <summary>
        /// Pairs a searcher with the transform it was built with.
        /// </summary>
        public class DocumentSearcher
        {
            public Transform Transform { get; }
            public ElementByBoundingBoxSearcher Searcher { get; }

            public DocumentSearcher(Transform transform, ElementByBoundingBoxSearcher searcher)
            {
                Transform = transform;
                Searcher = searcher;
            }
        }
    }
}
