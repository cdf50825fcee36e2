using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>
    /// Gives, for a view of an assembly, the elements of the layers that the view does not show.
    /// </summary>
    public interface IAssemblyViewLayerElementVisibility
    {
        List<Element> GetElementsToHide(AssemblyViewConfigItem config);
    }
}
