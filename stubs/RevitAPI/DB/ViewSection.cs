// Stand-in for Autodesk.Revit.DB.ViewSection (Revit API): a section, elevation or detail view, which
// looks along its section box's -Z and shows what lies in the box.
using System;

namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        /// <summary>
        /// A detail view of the type, whose crop box is the section box given: the box's transform
        /// gives the view its right (X), up (Y) and towards-the-viewer (Z) directions.
        /// </summary>
        public static ViewSection CreateDetail(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox) =>
            Create(document, viewFamilyTypeId, sectionBox, ViewType.Detail);

        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox) =>
            Create(document, viewFamilyTypeId, sectionBox, ViewType.Section);

        private static ViewSection Create(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox, ViewType viewType)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not that of a view family type.");
            var view = new ViewSection { ViewType = viewType, TypeId = viewFamilyTypeId };
            view.SetBox(sectionBox);
            document.AddElement(view);
            view.Name = "Section " + view.Id.IntegerValue;
            return view;
        }

        /// <summary>Stand-in: the view takes the box as its crop box and its directions from the box's transform.</summary>
        internal void SetBox(BoundingBoxXYZ box)
        {
            Transform transform = box.Transform ?? Transform.Identity;
            RightDirection = transform.BasisX;
            UpDirection = transform.BasisY;
            ViewDirection = transform.BasisZ;
            Origin = transform.Origin;
            CropBox = box;
            CropBoxActive = true;
        }
    }
}
