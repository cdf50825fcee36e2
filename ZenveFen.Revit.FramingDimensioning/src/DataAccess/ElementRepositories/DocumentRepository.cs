/*
 * Reads Revit elements of type T from a document the provider supplies on each call. The list Get
 * collects every element of class T with a FilteredElementCollector. The id lookup treats the id
 * as integer element id text.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.ElementRepositories
{
    public class DocumentRepository<T> : IGetRepositoryWithMaybe<T> where T : class
    {
        private IProvider<Document> _documentProvider;

        public DocumentRepository(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public List<T> Get()
        {
            // OfClass filters by the exact class T; Cast then converts each collected element to
            // T.
            return new FilteredElementCollector(_documentProvider.Provide())
                                .OfClass(typeof(T))
                                .Cast<T>()
                                .ToList();
        }

        public Maybe<T> Get(string id)
        {
            // The id must be integer text; int.Parse throws FormatException for anything else.
            var e = _documentProvider.Provide().GetElement(new ElementId(int.Parse(id))) as T;
            return Maybe<T>.Some(e);
        }

    }
}
