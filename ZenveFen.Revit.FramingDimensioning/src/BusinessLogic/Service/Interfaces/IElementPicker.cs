/*
 * Contract for obtaining Revit elements from the user: one picked element, or collections of
 * elements from the other picking and selection members.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces
{
  public interface IElementPicker
  {
    Element PickElement();
    IEnumerable<Element> PickElements();
    IEnumerable<Element> SelectByOne();
    IEnumerable<Element> GetSelectedOrSelect();
    ICollection<Element> GetSelected();
  }
}
