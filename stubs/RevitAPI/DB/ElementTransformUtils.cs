// Stand-in for Autodesk.Revit.DB.ElementTransformUtils (Revit API): moves elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>Moves the element's location, a text note's position, or a dimension's line, by the vector.</summary>
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            document.EnsureModifiable();
            var element = document.GetElement(elementId);
            if (element == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.");
            }
            var move = Transform.CreateTranslation(translation);
            switch (element)
            {
                case TextNote textNote:
                    textNote.Coord = textNote.Coord + translation;
                    break;
                case Dimension dimension:
                    dimension.Curve = dimension.Curve.CreateTransformed(move);
                    break;
                default:
                    if (element.Location is LocationPoint point) point.Point = point.Point + translation;
                    else if (element.Location is LocationCurve curve) curve.Curve = curve.Curve.CreateTransformed(move);
                    break;
            }
        }

        /// <summary>Turns the element's location, and a family instance's orientation, about the axis.</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            document.EnsureModifiable();
            var element = document.GetElement(elementId);
            if (element == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.");
            }
            Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            if (element.Location is LocationPoint point)
            {
                point.Point = rotation.OfPoint(point.Point);
                if (axis.Direction.CrossProduct(XYZ.BasisZ).IsZeroLength()) point.Rotation += axis.Direction.Z > 0 ? angle : -angle;
                if (element is FamilyInstance instance)
                {
                    Transform orientation = instance.Orientation;
                    orientation.BasisX = rotation.OfVector(orientation.BasisX);
                    orientation.BasisY = rotation.OfVector(orientation.BasisY);
                    orientation.BasisZ = rotation.OfVector(orientation.BasisZ);
                    instance.Orientation = orientation;
                }
            }
            else if (element.Location is LocationCurve curve)
            {
                curve.Curve = curve.Curve.CreateTransformed(rotation);
            }
        }

        /// <summary>Adds a copy of the element, moved by the vector, to its document; returns the copy's id.</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementId, XYZ translation)
        {
            document.EnsureModifiable();
            var element = document.GetElement(elementId);
            if (element == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.");
            }
            Element copy = element.CopyStandIn();
            ElementId id = document.AddElement(copy);
            if (!translation.IsZeroLength()) MoveElement(document, id, translation);
            return new List<ElementId> { id };
        }
    

        /// <summary>
        /// Copies the view-specific elements of the source view into the destination view (of the same
        /// or another document), placed by the transform; returns the copies' ids.
        /// </summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            var ids = CopyElements(sourceView.Document, elementsToCopy, destinationView.Document, additionalTransform, options);
            foreach (ElementId id in ids)
            {
                destinationView.Document.GetElement(id).OwnerViewId = destinationView.Id;
            }
            return ids;
        }

        /// <summary>
        /// Adds copies of the elements of the source document to the destination document, placed by
        /// the transform (none: where they stand); returns the copies' ids.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            var ids = new List<ElementId>();
            foreach (ElementId elementId in elementsToCopy)
            {
                Element element = sourceDocument.GetElement(elementId);
                if (element == null)
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.");
                }
                Element copy = element.CopyStandIn();
                if (transform != null && copy.Location is LocationPoint point) point.Point = transform.OfPoint(point.Point);
                else if (transform != null && copy.Location is LocationCurve curve) curve.Curve = curve.Curve.CreateTransformed(transform);
                ids.Add(destinationDocument.AddElement(copy));
            }
            return ids;
        }
    }
}
