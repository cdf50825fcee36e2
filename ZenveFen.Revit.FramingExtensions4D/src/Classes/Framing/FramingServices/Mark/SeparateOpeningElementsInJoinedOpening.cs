/*
 * Holds one opening and the elements grouped with it; the element list starts empty, not null.
 */
using System.Collections.Generic;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
  public class SeparateOpeningElementsInJoinedOpening
  {
    public FrameOpening SeparateOpening;
    public List<Element> Elements = new List<Element>();
  }
}
