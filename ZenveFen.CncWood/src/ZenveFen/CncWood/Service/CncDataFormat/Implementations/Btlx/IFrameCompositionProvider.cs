using BTLxXml;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// A parsed host as a BTLx composite element of its layers.
    /// </summary>
    public interface IFrameCompositionProvider : IValueProvider<IParsedHost, CompositeElementType>
    {
    }
}
