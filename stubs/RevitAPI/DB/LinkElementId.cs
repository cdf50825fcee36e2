// Stand-in for Autodesk.Revit.DB.LinkElementId (Revit API): the id of an element of this document (the
// stand-in links no documents).
namespace Autodesk.Revit.DB
{
    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        public ElementId HostElementId { get; }

        public ElementId LinkInstanceId => ElementId.InvalidElementId;

        public ElementId LinkedElementId => ElementId.InvalidElementId;
    }
}
