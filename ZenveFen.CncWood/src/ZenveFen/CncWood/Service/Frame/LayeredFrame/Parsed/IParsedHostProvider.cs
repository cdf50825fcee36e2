/*
 * Creates an IParsedHost for a document container.
 */
using ZenveFen.ElementExtentions;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public interface IParsedHostProvider
    {
        IParsedHost Provide(DocumentContainer docH);
    }
}
