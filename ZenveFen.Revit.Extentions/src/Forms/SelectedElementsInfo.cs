/*
 * Holds placement data for one Revit element: its id, insertion point, host element, facing and
 * hand orientation vectors, and a rotation value. Each value can be read and replaced through a
 * property.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        private double _rotation;
        public XYZ HandOrientation { get => _handOrientation; set => _handOrientation = value; }
        public XYZ FacingOrientation { get => _facingOrientation; set => _facingOrientation = value; }
        public double Rotation { get => _rotation; set => _rotation = value; }
        public Element Host { get => _host; set => _host = value; }

        /// <summary>
        /// This overload leaves FacingOrientation and HandOrientation null and Rotation at 0 until
        /// a caller sets them.
        /// </summary>
        public SelectedElementsInfo(ElementId id,XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;

            _host = host;

        }

        /// <summary>
        /// Sets every field; note that rotation comes before handOrientation in the argument list.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host,XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;

            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }
        public XYZ InsertionPoint { get => _insertionPoint; set => _insertionPoint = value; }
        public ElementId Id { get => _id; set => _id = value; }
    }
}
