using System.Collections.Generic;

using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// Gives the ParamInfos of a set of elements.
    /// </summary>
    public interface IIBimElementsParamInfosProvider
    {
        IEnumerable<ParamInfo> Provide(IEnumerable<IBimElement> elements);
    }
}
