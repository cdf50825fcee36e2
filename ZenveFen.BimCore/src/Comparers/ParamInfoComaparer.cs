using System.Collections.Generic;

using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.BimCore.Comparers
{
    /// <summary>
    /// Tells ParamInfos apart as ParamInfo itself does: by Guid alone.
    /// </summary>
    public class ParamInfoComaparer : IEqualityComparer<ParamInfo>
    {
        public bool Equals(ParamInfo x, ParamInfo y)
        {
            return x?.Guid == y?.Guid;
        }

        public int GetHashCode(ParamInfo obj)
        {
            return obj?.Guid?.GetHashCode() ?? 0;
        }
    }
}
