/*
 * Supplies an element provider that ignores the frame layer it is given and is always an
 * ElementsProviderEmpty.
 */
using Autodesk.Revit.DB;


using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Repository.Data.Factory.Interfaces;

using System.Collections.Generic;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider.Implementations
{
    public class EmptyElementsProviderFactory : IFactory<IValueProvider<Document, List<Element>>, FrameLayerM>
    {
        /// <summary>
        /// A new provider is created on each call, and a null helper does no harm because it is
        /// never read.
        /// </summary>
        public IValueProvider<Document, List<Element>> Construct(FrameLayerM helper)
        {
            return new ElementsProviderEmpty();
        }
    }
}
