/*
 * Provides a list of T elements for a given document container.
 */
using ZenveFen.ElementExtentions;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public interface ICncFrameDataProvider<T>
    {
        List<T> Provide(DocumentContainer docH);
    }
}
