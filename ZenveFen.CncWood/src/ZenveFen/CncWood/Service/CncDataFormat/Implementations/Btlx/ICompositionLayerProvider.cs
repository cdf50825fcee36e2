using BTLxXml;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// A parsed layer of a host as a BTLx composite layer.
    /// </summary>
    public interface ICompositionLayerProvider : IValueProvider<CompositionLayerProviderArgs, CompositeLayerType>
    {
    }
}
