/*
 * Produces dimension measurements for elements and their faces in the frame of one view. The
 * view's right and up directions are captured at construction, and the viewing direction is their
 * cross product. Measure groups the input with an element comparer, then hands each group to a
 * measuring strategy and a join strategy. MeasureFacesJoined pairs an overall size from
 * MeasureFacesSize with per-normal joined lengths from the private MeasureFaces, while the public
 * MeasureFaces measures each face on its own. Non-vertical structural framing takes a separate
 * sloped path that measures along and across the beam and places the totals by the rule's side
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class Measurer : IMeasurer
    {
        private View _view;
        /// <summary>
        /// Key comparer for grouping face normals in MeasureFacesJoined, so normals it treats as
        /// equal share one group.
        /// </summary>
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private Options _facesGetOptions;

        public XYZ RightDirection { get; private set; }
        public XYZ UpDirection { get; private set; }
        /// <summary>
        /// Computed on each read; with right (1,0,0) and up (0,1,0) it is (0,0,1).
        /// </summary>
        public XYZ ViewDirection => RightDirection.CrossProduct(UpDirection);
        public XYZ Origin { get; private set; }

        public Measurer(View view)
        {
            // The null-conditional makes a null view fail this check too, so every instance has
            // both directions set.
            if (view?.RightDirection == null || view?.UpDirection == null)
            {
                throw new ArgumentNullException("", "Right direction and up direction can't be null");
            }

            Origin = view.Origin;
            RightDirection = view.RightDirection;
            UpDirection = view.UpDirection;
            _view = view;
            Initialize();
        }

        private void Initialize()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _facesGetOptions = new Options() { ComputeReferences = true };
            Origin = XYZ.Zero;
        }

        public IEnumerable<Measurement> Measure(IEnumerable<ElementWithFaceMeasure> measureElements, ElementMeasureBase wholeSystem,
            IMeasurementStrategy measruementStrategy, IMeasurementJoinStrategy measurementJoinStrategy,
            IEqualityComparer<Element> elementEqualityComparer)
        {
            var result = new List<Measurement>();
            // Elements the comparer treats as equal fall into one group and are measured together.
            // A group whose strategy returns no measures adds nothing, and the list is filled
            // eagerly.
            foreach (var measureModelGroupedByElement in measureElements.GroupBy(m => m.Element, elementEqualityComparer))
            {
                var measures = measruementStrategy.Measure(measureModelGroupedByElement);
                if (measures.Count > 0)
                {
                    result.AddRange(measurementJoinStrategy.JoinMeasurements(measures, wholeSystem));
                }
            }

            return result;
        }

        public FacesMeasurement MeasureFacesJoined(IEnumerable<FaceAndTransfom> facesToMeasure, Element element, ElementMeasureRule rule)
        {
            var sizes = MeasureFacesSize(facesToMeasure, element, rule);
            // Each normal is sampled at UV (0,0) and mapped by the face's transform, or by
            // identity when it has none. facesToMeasure is read here and again in
            // MeasureFacesSize, so it must be re-enumerable.
            var groupedFacesByNormal = facesToMeasure.GroupBy(f => ( f.T ?? Transform.Identity ).OfVector(f.Face.ComputeNormal(UV.Zero)), _pointEqualityComparer);

            // The null-conditional reads leave both totals null if no size pair is produced.
            return new FacesMeasurement(MeasureFaces(groupedFacesByNormal), sizes?.Horizontal, sizes?.Vertical);
        }

        public FacesMeasurement MeasureFaces(IEnumerable<FaceAndTransfom> facesToMeasure)
        {
            // Faces whose normal is parallel to the view direction face the viewer and are
            // dropped. Each other face is measured along normal × ViewDirection; for example
            // normal (1,0,0) and view (0,0,1) give (0,-1,0). Both size slots hold measurements
            // with zero direction vectors.
            return new FacesMeasurement(facesToMeasure.Select(f => new { FaceInfo = f, FaceNormal = f.Face.ComputeNormal(UV.Zero) }).
                Where(f => !f.FaceNormal.IsParallel(ViewDirection)).Select(f =>
                {
                    // Rebar faces get a rebar-specific measure bound to the document's active
                    // view, taken through a new UIDocument rather than from the stored view.
                    if (f.FaceInfo.Element is Rebar) return new RebarFaceMeasure(f.FaceInfo.Element, new Autodesk.Revit.UI.UIDocument(f.FaceInfo.Element.Document).ActiveView, f.FaceInfo.Face,
                            f.FaceInfo.T ?? Transform.Identity, f.FaceNormal.CrossProduct(ViewDirection), ViewDirection);

                    return new FaceMeasure(f.FaceInfo.Face, f.FaceInfo.T ?? Transform.Identity, f.FaceNormal.CrossProduct(ViewDirection), ViewDirection);
                }
                ).Select(f => f.GetLengthMeasurement()),
                new Measurement(XYZ.Zero, XYZ.Zero), new Measurement(XYZ.Zero, XYZ.Zero));
        }

        private IEnumerable<Measurement> MeasureFaces(
            IEnumerable<IGrouping<XYZ, FaceAndTransfom>> groupedFacesByNormal)
        {
            // The inverse maps world vectors into view axes, where Z is the component along the
            // view direction.
            var viewTransform = GetViewTransform();
            var viewTransformInverse = viewTransform.Inverse;
            foreach (var normalGroup in groupedFacesByNormal.Where(f => !ViewDirection.IsParallel(f.Key)))
            {
                var normal = normalGroup.Key;
                var normalTransformToView = viewTransformInverse.OfVector(normal);
                // Only normals lying in the view plane are kept; with right (1,0,0) and up
                // (0,1,0), a normal (0.6,0,0.8) has Z 0.8 and its group is skipped.
                if (!DoubleUtilities.IsDoublesEqual(normalTransformToView.Z, 0)) continue;

                // Each remaining group is measured as one face system along normal × ViewDirection
                // and joined by direction; the results stream lazily.
                FaceSystemMeasure systemMeasure = new FaceSystemMeasure(normalGroup, normal.CrossProduct(ViewDirection), ViewDirection);
                foreach (var measureResult in systemMeasure.GetJoinedLengthMeasurement(new MeasureJoinRuleByDirection()))
                {
                    yield return measureResult;
                }
            }
        }

        private MeasurementPair MeasureFacesSize(IEnumerable<FaceAndTransfom> faces, Element element, ElementMeasureRule rule)
        {
            FaceMeasureBase systemMeasure = new FaceSystemMeasure(faces, RightDirection, UpDirection);
            MeasurementPair result;

            // Only structural framing whose location-curve vector is not vertical enters the
            // sloped path. Everything else, and any case that fails the zero-vector checks below,
            // falls through to the standard pair.
            if (element.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming) && !LocationUtils.GetVectorOfElementLocationCurve(element).IsVertical())
            {
                var elementDirection = LocationUtils.GetVectorOfElementLocationCurve(element);
                var crossRightUp = RightDirection.CrossProduct(UpDirection);
                // This is perpendicular to the beam within the view plane: with view direction
                // (0,0,1) and a beam along (1,0,0), the cross product is (0,-1,0), negated to
                // (0,1,0).
                var directionSloped = elementDirection.CrossProduct(crossRightUp).Negate();
                var vectorTolerance = 0.0001;

                // A vector within 0.0001 of zero, for example from a beam running along the view
                // direction, skips the sloped branch and uses the standard measurement.
                if (!elementDirection.IsVectorsEqualAnySideByPointCompare(XYZ.Zero, vectorTolerance) && !crossRightUp.IsVectorsEqualAnySideByPointCompare(XYZ.Zero, vectorTolerance) && !directionSloped.IsVectorsEqualAnySideByPointCompare(XYZ.Zero, vectorTolerance))
                {

                    systemMeasure = new FaceSystemMeasureWithInvisibleLinesForSloped(element, faces, elementDirection, directionSloped);
                    // The horizontal total runs along the beam with isTotalLength set and the
                    // vertical one runs across it, each taking the other direction as its
                    // perpendicular.
                    var resultForSlopedChildWithAtPendicular = new MeasurementPair
                    (
                        MeasureFacesSize
                        (
                            systemMeasure,
                            systemMeasure.Left,
                            systemMeasure.Right,
                            RightDirection,
                            UpDirection,
                            true,
                            elementDirection,
                            directionSloped
                        ),
                        MeasureFacesSize
                        (
                            systemMeasure,
                            systemMeasure.Bottom,
                            systemMeasure.Top,
                            UpDirection,
                            -RightDirection,
                            false,
                            directionSloped,
                            elementDirection
                        )
                    );

                    // Reference points are ordered with a comparer built on UpDirection: Top takes
                    // the last point and any other side the first. With no references, the default
                    // null is passed to MoveTo.
                    var orderedReferencesHorizontal = systemMeasure.AllReferences.Keys.OrderBy(x => x, new XYZ_ByDirectionComparer(UpDirection));
                    if (rule.HorizontalTotalDimensionSide == VerticalDirection.Top)
                    {
                        resultForSlopedChildWithAtPendicular.Horizontal.MoveTo(orderedReferencesHorizontal.LastOrDefault());
                    }
                    else
                    {
                        resultForSlopedChildWithAtPendicular.Horizontal.MoveTo(orderedReferencesHorizontal.FirstOrDefault());
                    }

                    // The vertical total is placed the same way, ordered on RightDirection: Left
                    // takes the first point, otherwise the last.
                    var orderedReferencesVertical = systemMeasure.AllReferences.Keys.OrderBy(x => x, new XYZ_ByDirectionComparer(RightDirection));
                    if (rule.VerticalTotalDimensionSide == HorizontalDirection.Left)
                    {
                        resultForSlopedChildWithAtPendicular.Vertical.MoveTo(orderedReferencesVertical.FirstOrDefault());
                    }
                    else
                    {
                        resultForSlopedChildWithAtPendicular.Vertical.MoveTo(orderedReferencesVertical.LastOrDefault());
                    }

                    return resultForSlopedChildWithAtPendicular;
                }
            }


            // The horizontal size spans Left to Right, ordered by RightDirection with UpDirection
            // as its direction. The vertical size spans Bottom to Top, ordered by UpDirection with
            // -RightDirection.
            result = new MeasurementPair
            (
                MeasureFacesSize(systemMeasure, systemMeasure.Left, systemMeasure.Right, RightDirection, UpDirection, false),
                MeasureFacesSize(systemMeasure, systemMeasure.Bottom, systemMeasure.Top, UpDirection, -RightDirection, false)
            );

            // Each total is moved to an end measure of the other; the vertical move reads the
            // horizontal's first measure after the horizontal has already been moved.
            result.Horizontal.MoveTo(result.Vertical.LastMeasure);
            result.Vertical.MoveTo(result.Horizontal.FirstMeasure);
            return result;
        }

        private Measurement MeasureFacesSize(FaceMeasureBase faceMeasure, XYZ left, XYZ right, XYZ orderDirection, XYZ direction, bool isTotalLength = false, XYZ measurementDirectionForSlopedStrFraming = null, XYZ perpendicularToMeasureForSlopedStrFraming = null)
        {
            var measurement = new Measurement(orderDirection, direction);
            // Sloped framing picks a reference for each end, preferring an edge keyed by the
            // perpendicular direction over the point's own reference. It then marks the result as
            // sloped and stores both directions.
            if (faceMeasure is FaceSystemMeasureWithInvisibleLinesForSloped)
            {
                var faceMeasureForSlopedStrFraming = faceMeasure as FaceSystemMeasureWithInvisibleLinesForSloped;
                Reference sloppedStrFramingReferenceTotalLength;
                // For the total length the start reference comes from the sloped measure itself;
                // the edge and point fallbacks apply only when that is null.
                if (isTotalLength)
                {
                    sloppedStrFramingReferenceTotalLength = faceMeasureForSlopedStrFraming.GetStartReferenceOfTotalLengthDimension();
                    if (sloppedStrFramingReferenceTotalLength == null)
                    {
                        if (faceMeasure.PointEdges[left].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                        {
                            sloppedStrFramingReferenceTotalLength = faceMeasure.PointEdges[left][perpendicularToMeasureForSlopedStrFraming].Reference;
                        }
                        else
                        {
                            sloppedStrFramingReferenceTotalLength = faceMeasure.GetPointReference(left);
                        }
                    }
                    measurement.Add(left, sloppedStrFramingReferenceTotalLength);
                }
                else
                {
                    sloppedStrFramingReferenceTotalLength = faceMeasure.GetPointReference(left);
                    if (faceMeasure.PointEdges[left].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                    {
                        sloppedStrFramingReferenceTotalLength = faceMeasure.PointEdges[left][perpendicularToMeasureForSlopedStrFraming].Reference;
                    }
                    measurement.Add(left, sloppedStrFramingReferenceTotalLength);
                }

                var sloppedStrFramingReference = faceMeasure.GetPointReference(right);
                if (faceMeasure.PointEdges[right].ContainsKey(perpendicularToMeasureForSlopedStrFraming))
                {
                    sloppedStrFramingReference = faceMeasure.PointEdges[right][perpendicularToMeasureForSlopedStrFraming].Reference;
                }
                measurement.Add(right, sloppedStrFramingReference);
                measurement.MeasurementCategoryType = Enums.MeasurementCategory.Sloped;
                measurement.RealMeasurementDirectionInSlopedStrFraming = measurementDirectionForSlopedStrFraming;
                measurement.PerpendicularToRealMeasurementDirectionInSlopedStrFraming = perpendicularToMeasureForSlopedStrFraming;
                return measurement;
            }

            Func<XYZ, Reference> getPointReference;
            // Edge references keyed by direction are used only when both ends have one; otherwise
            // both ends use point references, so the two ends never mix kinds.
            if (faceMeasure.PointEdges[left].ContainsKey(direction) && faceMeasure.PointEdges[right].ContainsKey(direction))
            {
                getPointReference = p => faceMeasure.PointEdges[p][direction].Reference;
            }
            else
            {
                getPointReference = p => faceMeasure.GetPointReference(p);
            }

            measurement.Add(left, getPointReference(left));
            measurement.Add(right, getPointReference(right));
            return measurement;
        }

        /// <summary>
        /// The basis is right, up and their cross product, and the origin stays at the identity's
        /// zero; the transform maps view-axis vectors to world vectors, and its inverse maps them
        /// back.
        /// </summary>
        private Transform GetViewTransform()
        {
            var result = Transform.Identity;
            result.BasisX = RightDirection;
            result.BasisY = UpDirection;
            result.BasisZ = result.BasisX.CrossProduct(result.BasisY);

            return result;
        }
    }
}
