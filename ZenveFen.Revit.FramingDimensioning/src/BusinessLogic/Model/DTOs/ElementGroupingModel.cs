/*
 * Pairs a Revit element with an integer group number; both values can be changed after
 * construction.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class ElementGroupingModel
    {
        public ElementGroupingModel(Element element, int groupId)
        {
            Element = element;
            GroupId = groupId;
        }

        public Element Element { get; set; }

        public int GroupId { get; set; }
    }
}
