// Stand-in for Autodesk.Revit.DB.IndependentTag (Revit API): a tag of an element placed in a view.
namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        public XYZ TagHeadPosition { get; set; }

        public bool HasLeader { get; set; }

        public TagOrientation TagOrientation { get; set; }

        public ElementId TaggedLocalElementId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>
        /// Places a tag of the referenced element in the view, its head at the point.
        /// </summary>
        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(ownerDBViewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException("ownerDBViewId is not a view of the document.");
            if (referenceToTag == null || document.GetElement(referenceToTag.ElementId) == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The reference is not of an element of the document.");

            var tag = new IndependentTag
            {
                OwnerViewId = ownerDBViewId,
                TaggedLocalElementId = referenceToTag.ElementId,
                HasLeader = addLeader,
                TagOrientation = tagOrientation,
                TagHeadPosition = pnt
            };
            document.AddElement(tag);
            return tag;
        }
    }
}
