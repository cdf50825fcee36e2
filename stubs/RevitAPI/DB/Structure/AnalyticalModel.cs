// Stand-in for Autodesk.Revit.DB.Structure.AnalyticalModel (Revit API): the analytical line of a
// structural member, its location curve moved by the offsets set on its ends.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalModel
    {
        private readonly Element _element;
        private XYZ _startOffset = XYZ.Zero;
        private XYZ _endOffset = XYZ.Zero;

        internal AnalyticalModel(Element element)
        {
            _element = element;
        }

        /// <summary>True when the member stands on a location curve.</summary>
        public bool IsSingleCurve() => _element.Location is LocationCurve;

        /// <summary>The location curve with its ends moved by their offsets.</summary>
        public Curve GetCurve()
        {
            Curve curve = ((LocationCurve)_element.Location).Curve;
            XYZ start = curve.GetEndPoint(0) + _startOffset;
            XYZ end = curve.GetEndPoint(1) + _endOffset;
            return Line.CreateBound(start, end);
        }

        public void SetOffset(AnalyticalElementSelector selector, XYZ offset)
        {
            if (selector != AnalyticalElementSelector.EndOrTop) _startOffset = offset;
            if (selector != AnalyticalElementSelector.StartOrBase) _endOffset = offset;
        }
    }
}
