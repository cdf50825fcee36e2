/*
 * Keeps the first list the base class builds and returns that same list on every later call.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers.ParameterProviders
{
    public class CachedDocumentSharedParameterProvider : DocumentSharedParameterProvider
    {
        private List<ParameterWithCategories> _cached;

        public CachedDocumentSharedParameterProvider(IProvider<Document> documentProvider) : base(documentProvider)
        { }

        public override IEnumerable<ParameterWithCategories> Provide(Func<int, bool> categoryAllower)
        {
            if (_cached == null)
            {
                // The allower is applied only on this first call. Later calls get this list
                // whatever allower they pass, and the parameterless Provide also lands here
                // because it calls this override.
                _cached = base.Provide(categoryAllower).ToList();
            }

            return _cached;
        }
    }
}
