/*
 * Measures a sloped family instance through the lines in its geometry, including non-visible ones.
 * InitLines collects these lines and keeps those whose reference is a weak reference, each stored
 * both placed in the model and as it is in the geometry. GetLineReference then matches a point and
 * a direction against the placed lines and returns the reference of the geometry line. The
 * measured element must be a FamilyInstance.
 */
using System;
using ZenveFen.Geometry;
using ZenveFen.Geometry.ReferencePlanesUtilities;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
	public class FaceSystemMeasureWithInvisibleLinesForSloped : FaceSystemMeasure
	{
		private readonly Element _measuredElement;
		private Dictionary<XYZ, Dictionary<XYZ, Line>> _distinctPointToLineWithDirection;
		private List<Tuple<Line, Line>> _lineInModelAndLineInGeometry;
		private List<Tuple<Autodesk.Revit.DB.Transform, Line>> _linesAndTransforms;

		public FaceSystemMeasureWithInvisibleLinesForSloped(Autodesk.Revit.DB.Element measuredElement, IEnumerable<FaceAndTransfom> faces, XYZ viewX, XYZ viewY)
			: base(faces, viewX, viewY)
		{
			_measuredElement = measuredElement;
		}

		private void InitLines()
		{
			var element = _measuredElement as FamilyInstance;			
			_distinctPointToLineWithDirection = new Dictionary<XYZ, Dictionary<XYZ, Line>>();
			// Non-visible objects and computed references are both needed; without references the
			// lines could not be dimensioned.
			var options = new Options { IncludeNonVisibleObjects = true, View = _measuredElement.Document.ActiveView, ComputeReferences = true };
			_linesAndTransforms = LineUtils.GetLinesFromElementGeometry(_measuredElement, options);
			// Sorting on a bool puts false first, so lines under a non-identity transform come
			// ahead of identity ones; because GetLineReference returns the first match, these are
			// preferred.
			_linesAndTransforms = _linesAndTransforms.OrderBy(x => x.Item1.IsIdentity).ToList();
			_lineInModelAndLineInGeometry = new List<Tuple<Line, Line>>();
			foreach (var item in _linesAndTransforms)
			{
				var refType = element.GetReferenceType(item.Item2.Reference);
				var refName = element.GetReferenceName(item.Item2.Reference);
				// Only weak references are kept; the line is placed in the model by its transform
				// and paired with the untransformed geometry line, whose reference is what gets
				// returned.
				if (refType == FamilyInstanceReferenceType.WeakReference)
				{
					var l = item.Item2.CreateTransformed(item.Item1) as Line;
					_lineInModelAndLineInGeometry.Add(new Tuple<Line, Line>(l, item.Item2));
				}
			}
		}

        public Reference GetLineReference(XYZ point, XYZ direction)
        {
            // Reads the pairs that InitLines collects; only lines perpendicular to the requested
            // direction are candidates.
            var lines = _lineInModelAndLineInGeometry.FindAll(x => x.Item1.Direction.IsVectorsPerpendicular(direction));
            // The cross product of the right and up directions is the axis that is normal to both.
            var up = this.RightDirection.CrossProduct(this.UpDirection);
            var refs = new List<Line>();
            foreach (var line in lines)
            {
                // A line matches if it contains the point, or if the offset from the point's
                // projection onto the line to the point passes VectorUtils.IsVectorsEqualAnySide
                // against up.
                if (line.Item1.IsPointInLine(point) || VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVector(ProjectionUtils.GetPointProjected(line.Item1, point), point), up))                        
                {
                    return line.Item2.Reference;
                }
            }
            // No candidate matched.
            return null;
        }
		public Reference GetStartReferenceOfTotalLengthDimension()
		{
			// The total length dimension starts at the instance's Front reference.
			return ReferencePlaneUtils
				.GetReferenceFromInstanceByType(_measuredElement as FamilyInstance, Autodesk.Revit.DB.FamilyInstanceReferenceType.Front);
		}
	}
}
