/*
 * Places family details along a line on the faces of a single element host. For each
 * face-searching line the host produces around the line's centre, it tries three ways to find a
 * face and a line on it. First, a projected line on a face lying in the search direction; second,
 * a projection onto the plane of the host's farthest face; third, the host's side line and the
 * face on it. The resulting line is turned to match the base layout line's direction and handed to
 * the base InsertLineDetail. GetElementHost always returns the one host given to the constructor.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Inserters
{
    public class DetailInserter : DetailInserterBase
    {
        /// <summary>
        /// The single host every insertion uses. It is protected so derived inserters can reach it.
        /// </summary>
        protected ElementHost _elementHost;

        /// <summary>
        /// The base receives the document of the host's element, so elementHost.Element must be
        /// set.
        /// </summary>
        public DetailInserter(ElementHost elementHost, IDetailsLayouter detailLayouter)
            : base(elementHost, elementHost.Element.Document, detailLayouter)
        {
            _elementHost = elementHost;
        }

        public override IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections)
        {
            XYZ center = LineUtils.GetCenter(line);
            var lineDetailInsertions = new List<LineDetailInsertion>();

            // The searching lines are materialized once before the loop.
            foreach (var lineSearching in _elementHost.GetFaceSearchingLines(center, faceSearchingDirections).ToList())
            {
                var tuple = GetLineOnFace(_elementHost.AllFaces, line, lineSearching.Direction);
                var lineOnFace = tuple.Item1;
                var transformFace = tuple.Item2;

                if (transformFace == null)
                {
                    // First fallback. The farthest face along the searching line also yields a
                    // point lf, and the line is projected onto the plane through lf with that
                    // face's normal. The offset passed is the search direction scaled by the
                    // host's Length.
                    transformFace = _elementHost.GetFarestFace(lineSearching, out XYZ lf);
                    if (transformFace != null)
                    {
                        lineOnFace = ProjectionUtils.LineProjectationOnPlane(PlaneUtils.NewPlane(transformFace.GetNormal(), lf),
                            line, lineSearching.Direction * _elementHost.Length);
                    }

                    // Second fallback, used only when no farthest face was found either.
                    if (transformFace == null)
                    {
                        lineOnFace = _elementHost.GetSideLine(lineSearching.Direction, line);
                        transformFace = _elementHost.GetFaceOnLine(lineOnFace, lineSearching.Direction);
                    }
                }
                
                // Searching directions with no usable face or line add nothing to the result.
                if (transformFace != null && lineOnFace != null)
                {
                    // Any direction not almost equal to the layout line's, not just an opposite
                    // one, causes a reversal, so all inserted lines follow the layout direction.
                    if (!GetLayoutLine().Direction.IsAlmostEqualTo(lineOnFace.Direction))
                    {
                        lineOnFace = lineOnFace.ReverseLine();
                    }
                    // Insertions that come back null are dropped.
                    var lineDetailInsertion = InsertLineDetail(familySymbol, transformFace, lineOnFace, lineSearching);
                    if (lineDetailInsertion != null)
                    {
                        lineDetailInsertions.Add(lineDetailInsertion);
                    }
                }
            }

            return lineDetailInsertions;
        }

        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            return _elementHost;
        }

        /// <summary>
        /// Returns (null, null) when no candidate exists, which sends the caller to its fallbacks.
        /// Otherwise GetMax is keyed on the 3D distance between the original line and each
        /// candidate's projected line. The first item of GetMax's result is the returned pair.
        /// </summary>
        private Tuple<Line, FaceAndTransfom> GetLineOnFace(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            var lines = GetLinesOnAboveFaces(faces, line, direction);
            if (lines.Count == 0)
            {
                return new Tuple<Line, FaceAndTransfom>(null, null);
            }
            return lines.GetMax(lf => line.Distance3D(lf.Item1)).Item1;
        }

        /// <summary>
        /// Builds candidate pairs of a projected line and a face. For each face, the line is
        /// projected onto a plane with the search direction as normal through the face's origin.
        /// The face counts only if the line's midpoint is not above that plane and the face
        /// overlaps the projection. Every face that the projection touches and whose normal is
        /// parallel to the direction is then paired with it. The same face can therefore appear
        /// under several projections.
        /// </summary>
        private IList<Tuple<Line, FaceAndTransfom>> GetLinesOnAboveFaces(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            var midpoint = LineUtils.GetCenter(line);

            IList<Tuple<Line, FaceAndTransfom>> lineAndFaces = new List<Tuple<Line, FaceAndTransfom>>();

            foreach (var face in faces)
            {
                var plane = PlaneUtils.NewPlane(direction, face.GetOrigin());
                var projectSearchingLine = ProjectionUtils.LineProjectationOnPlane(plane, line);
                if (PlaneUtils.PointSideOfPlane(plane, midpoint) != PlaneSide.Above 
                    && face.Intersect(projectSearchingLine) == SetComparisonResult.Overlap)
                {
                    foreach (var pointFace in faces)
                    {
                        var intersections = pointFace.GetIntersections(projectSearchingLine);
                        if (intersections != null && intersections.Count > 0 
                            && pointFace.GetNormal().IsParallel(direction))
                        {
                            lineAndFaces.Add(new Tuple<Line, FaceAndTransfom>(projectSearchingLine, pointFace));
                        }
                    }
                }
            }

            return lineAndFaces;
        }
    }
}
