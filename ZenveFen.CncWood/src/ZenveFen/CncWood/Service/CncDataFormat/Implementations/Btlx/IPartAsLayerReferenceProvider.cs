using System.Collections.Generic;
using BTLxXml;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// The references that place a BTLx part in a composite layer.
    /// </summary>
    public interface IPartAsLayerReferenceProvider : IValueProvider<PartAsLayerReferenceProviderArgs, List<ReferenceType>>
    {
    }
}
