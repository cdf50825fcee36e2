/*
 * Builds an oriented box around a framing family instance from its location curve, facing
 * orientation and height, then tests whether a beam placed along a given line would cut it. The
 * box is computed once in the constructor and cached, so GetBox, IsIntersecting and Draw all use
 * that same value. If building the box throws, the cached box is null.
 */
using System;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
    {
    public class OrientedBoundingBoxFromElement
        {
        /// <summary>
        /// Holds the result of CalculateBox; null when that calculation failed.
        /// </summary>
        ZenveFen.Revit.Extentions.Calculate.Intersections.OrientedXYZBox _box = null;
        public Autodesk.Revit.DB.FamilyInstance Element;

        public OrientedBoundingBoxFromElement(FamilyInstance element, bool isNotVerticalElement = false)
            {
            Element = element;

            _box = CalculateBox(element, isNotVerticalElement);
            }

        public OrientedXYZBox GetBox()
            {
            return _box;
            }

        public OrientedXYZBox CalculateBox(FamilyInstance element, Boolean isNotVerticalElement = false)
            {
            OrientedXYZBox oxyz = null;
            // Any exception from the location, offset or height lookups is swallowed, leaving null
            // as the result.
            try
                {
                XYZ startPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(element), 0);
                XYZ endPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(element), 1);
                double openSideOffset;
                double closedSideOffset;
                element.GetFaseSideOffset(out openSideOffset, out closedSideOffset);
                double height = element.GetH();
                XYZ alongVector = LocationUtils.GetVectorOfElementLocationLine(element);
                // The cross product of the line direction and facing gives a vector perpendicular
                // to both, used to spread the far corners across the height.
                XYZ rigthVector = alongVector.CrossProduct(element.FacingOrientation);

                // Start is pushed forward along the facing by the open offset and back by the
                // closed offset, while end is shifted by half the height each way; with height 2,
                // the end points sit 1 unit either side.
                oxyz = new OrientedXYZBox(startPoint + element.FacingOrientation * openSideOffset,
                    startPoint + element.FacingOrientation.Negate() * closedSideOffset,
                    endPoint + rigthVector * height / 2,
                    endPoint + rigthVector.Negate() * height / 2, element.FacingOrientation, rigthVector, isNotVerticalElement);
                }
            catch
                {
                }
            return oxyz;
            }

        public Boolean IsIntersecting(Autodesk.Revit.DB.Line line, FamilySymbol fs, XYZ desiredFacingOrienatation, Boolean includeIntersectionsOnEdge = true)
            {
            try
                {
                Autodesk.Revit.DB.Line deftLine;
                Autodesk.Revit.DB.Line rightLine;
                Autodesk.Revit.DB.Line leftLine;
                Autodesk.Revit.DB.Line topLine;
                // Builds four lines from the beam line, symbol and facing; these are passed to the
                // box test with the original line.
                OrientedXyzBoxUtils.GetBeamLines(line, fs, desiredFacingOrienatation, out deftLine, out rightLine, out leftLine, out topLine);
                return OrientedXyzBoxUtils.IsIntersectingBox(_box, line, deftLine, rightLine, leftLine, topLine, includeIntersectionsOnEdge);
                }
            catch
                {
                }
            // A failed test also yields false, the same result as no intersection.
            return false;
            }

        public void Draw(Document doc)
            {
            try
                {
                // A null box raises here and is caught, so nothing is drawn.
                _box.DrawBox(doc);
                }
            catch
                {
                }
            }
        }
    }
