using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// Groups hosts that belong together into host systems.
    /// </summary>
    public interface IElementHostSystemGrouper
    {
        List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance);
    }
}
