/*
 * Holds a Part together with an XYZ point; the constructor and setters store both values as given,
 * with no checks.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class WallPartInfo
    {
        private Part _wallPart;
        private XYZ _midllePoint;

        public Part WallPart
        {
            get { return _wallPart; }
            set { _wallPart = value; }
        }

        public XYZ MidllePoint
        {
            get { return _midllePoint; }
            set { _midllePoint = value; }
        }

        /// <summary>
        /// Stores p through the MidllePoint setter, which has the same effect as assigning the
        /// field.
        /// </summary>
        public WallPartInfo(Part part, XYZ p)
        {
            _wallPart = part;
            MidllePoint = p;
        }

    }
}
