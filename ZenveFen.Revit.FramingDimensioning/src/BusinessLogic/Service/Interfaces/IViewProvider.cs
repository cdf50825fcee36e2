/*
 * Supplies a Revit View for callers to work in.
 */
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces
{
  public interface IViewProvider
  {
    View GetView();
  }
}
