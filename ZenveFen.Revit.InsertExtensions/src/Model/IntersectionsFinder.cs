/*
 * Finds the elements a host element connects to and works out where details should be placed on
 * the host for each connection. Every public search starts with GetIntersectionData, which takes
 * the host's length curve plus, for the rule's connection direction, a list of host planes with
 * one search direction per plane; later loops rely on these two lists staying index-aligned.
 * Candidates come from the injected element searcher as tuples of element, transform, location
 * line, optional location point and host height curve. They are brought into host coordinates and
 * filtered by line intersection, side-of-plane tests and the rule's minimal and maximal searching
 * distance. FindIntersectionsOnPlane and FindParallelBelowOrAbove are lazy iterators, so no search
 * runs until their results are enumerated; the FindConnection overloads return the single nearest
 * face-connected element, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;
using ZenveFen.Revit.InsertExtensions.Common.Shapes;
using ZenveFen.Revit.InsertExtensions.Intersections;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Insertion;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Connection;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;
using ZenveFen.Revit.InsertExtensions.Searching.ElementSearchers;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// Holds a host, a rule and a searcher for its lifetime and keeps no results between calls, so
    /// each public method repeats the full search.
    /// </summary>
    public class IntersectionsFinder : IIntersectionsFinder
    {
        /// <summary>
        /// The element the details are placed on; its curves, planes and bounding planes drive
        /// every geometric test below.
        /// </summary>
        private ElementHost _elementHost;
        /// <summary>
        /// Copied from the rule in the constructor; supplies the connection direction, connection
        /// type and the minimal/maximal searching distance used by every range check.
        /// </summary>
        private readonly ConnTypeSettings _connectionSettings;
        private DetailSettings _detailSettings;
        /// <summary>
        /// Read-only in practice for XAxis; GetMoveVector uses its Location to pick the default
        /// dimension line, and GetProjectionsWithPointBasedElements passes the same Location.
        /// </summary>
        private readonly XAxisSettings _xAxisSettings;
        /// <summary>
        /// Passed into every ConnectedElementToSideInsertFaceValidator and read again for XAxis and
        /// face-searching directions.
        /// </summary>
        private readonly SDRule _rule;
        /// <summary>
        /// Set in Initialize; compares insertion points and is the point half of the duplicate key.
        /// </summary>
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Deduplication key for FindIntersectionsOnPlane: two results count as one when their
        /// points match under the point comparer and their elements match under default equality.
        /// </summary>
        private IEqualityComparer<Tuple<XYZ, Element>> _connectionEqualityComparer;
        /// <summary>
        /// Not checked for null in the constructor; the first call to GetIntesectingElements would
        /// fail if it were null.
        /// </summary>
        private IElementSearcher _elementSearcher;


        /// <summary>
        /// Only elementHost and rule are validated; a null for either throws ArgumentNullException
        /// with no parameter name.
        /// </summary>
        public IntersectionsFinder(ElementHost elementHost, SDRule rule, IElementSearcher elementSearcher)
        {
            if (elementHost == null || rule == null) throw new ArgumentNullException();


            // Settings are taken from the rule once here, so later changes to the rule's setting
            // objects are seen only if the rule returns the same instances.
            _connectionSettings = rule.ConnTypeSettings;
            _xAxisSettings = rule.XAxis;
            _detailSettings = rule.DetailSettings;
            _elementHost = elementHost;
            _rule = rule;
            _elementSearcher = elementSearcher;
            // Must run after the fields above; it only builds the comparers and does not depend on
            // the host.
            Initialize();
        }

        /// <summary>
        /// Builds the comparers once per instance so every HashSet in FindIntersectionsOnPlane
        /// shares the same equality rules.
        /// </summary>
        private void Initialize()
        {
            _pointEqualityComparer = new PointEqualityComparer();


            // Combines point equality with default element equality, so the same element at two
            // distinct points yields two results, while the same point found twice for the same
            // element yields one.
            _connectionEqualityComparer =
                new TupleEqualityComparer<XYZ, Element>(_pointEqualityComparer,
                    new DefaultEqualityComparer<Element>());
        }

        /// <summary>
        /// Yields (insertion point on the host, connected element, its transform, side validator,
        /// distance to the element's closest face) for every element crossing the host's search
        /// planes. Being an iterator, nothing runs until enumeration, and each new enumeration
        /// repeats the whole search.
        /// </summary>
        public IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>
        > FindIntersectionsOnPlane()
        {
            // elementPlanes[i] and intersectionSearchDirections[i] describe the same host side;
            // all loops below index both lists, and intersectionPlanes, with the same i.
            var intersectionLine = GetIntersectionData(
                out var elementPlanes,
                out var intersectionSearchDirections);

            // By default each search plane is normal to its search direction and passes through
            // the lowest point of the host's length line.
            var intersectionPlanes = intersectionSearchDirections
                .Select(v => PlaneUtils.NewPlane(v, intersectionLine.GetLowestPoint())).ToList();

            // For Start/End style directions the planes are rebuilt through the middle of the
            // length line instead, replacing the list built above.
            if (_connectionSettings.ConnectionDirection.IsStartEndFull())
                intersectionPlanes = intersectionSearchDirections
                    .Select(v => PlaneUtils.NewPlane(v, intersectionLine.GetLineMiddle())).ToList();


            // Each tuple is (element, transform, location line in the element's own coordinates,
            // location point already transformed or null, host height curve or null).
            var intersectingElements = GetIntesectingElements(intersectionLine, elementPlanes,
                intersectionSearchDirections);


            //Строки для устранения дубликатов
            //При одной и той же точке вставки для одного и того же элемента, может возникать несколько точек вставки.
            //Дубликаты обязательно надо устранить.
            var result =
                new HashSet<Tuple<XYZ, Element>>(_connectionEqualityComparer);

            // Point-based connection types use the element's location point rather than its
            // location line to derive the insertion point.
            if (_connectionSettings.ConnectionType.IsConnectedByIntersectionPointBased())
            {
                // Computed once, outside the loops, and reused for every candidate in
                // GetProjectionsWithPointBasedElements.
                var hostBoundingPlanes = _elementHost.GetBoundingPlanes();

                // Only elements that qualified as point-based in GetIntesectingElements carry a
                // location point, so all others drop out of this branch.
                intersectingElements = intersectingElements
                    .Where(x => x.Item4 != null);


                // With no point-based candidates the iterator ends without yielding anything.
                if (!intersectingElements.Any()) yield break;


                foreach (var item in intersectingElements)
                {
                    var elementTuple = item;

                    // The element's location line is brought into the host's coordinates with its
                    // transform; Item3 of the new tuple is the location point, already in host
                    // coordinates.
                    var transformedTuple = Tuple.Create(elementTuple.Item1,
                        elementTuple.Item2.OfLine(elementTuple.Item3), elementTuple.Item4);

                    // Each candidate is tested once per host side; the result set stops the same
                    // point/element pair from being yielded for two sides.
                    for (var i = 0; i < intersectionSearchDirections.Count; ++i)
                    {
                        // In this mode only elements hosted by the host element itself are
                        // accepted, the reverse of the other branches.
                        if (_connectionSettings.ConnectionType.IsOwnNestedConnection())
                        {
                            // The location point does not depend on i, so for a nested element
                            // only the first side adds it to the set; later sides fail the Add and
                            // yield nothing. Example: two search directions give one result,
                            // carrying the first direction's validator.
                            if (_elementHost.Element.IsEqual(elementTuple.Item1.GetHostElement())
                                && result.Add(Tuple.Create(transformedTuple.Item3, transformedTuple.Item1)))
                            {
                                // The untransformed tuple is passed because
                                // GetDistanceToConnectedElement needs the element and its
                                // transform.
                                var distanceOur = GetDistanceToConnectedElement(transformedTuple.Item3, elementTuple);

                                yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>(
                                    transformedTuple.Item3,
                                    elementTuple.Item1, elementTuple.Item2,
                                    new ConnectedElementToSideInsertFaceValidator(intersectionSearchDirections[i],
                                        _rule), distanceOur);
                            }
                        }
                        else
                        {
                            // Returns the element's location point projected onto the appropriate
                            // plane, or null when the point fails the distance, bounds or side
                            // checks.
                            var projInsertionOnFaceDirectionPoint = GetProjectionsWithPointBasedElements(
                                hostBoundingPlanes,
                                intersectionLine, transformedTuple,
                                elementPlanes[i], intersectionPlanes[i], intersectionSearchDirections[i],
                                _xAxisSettings.Location);


                            // Elements hosted by the host element are skipped here, so a nested
                            // family never connects to its own host in this mode.
                            if (projInsertionOnFaceDirectionPoint == null ||
                                _elementHost.Element.IsEqual(elementTuple.Item1.GetHostElement())) continue;

                            // The Add doubles as a duplicate test; the distance is computed only
                            // for pairs not seen before.
                            if (result.Add(Tuple.Create(projInsertionOnFaceDirectionPoint, transformedTuple.Item1)))
                            {
                                var distance =
                                    GetDistanceToConnectedElement(projInsertionOnFaceDirectionPoint, elementTuple);

                                yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>(
                                    projInsertionOnFaceDirectionPoint, transformedTuple.Item1, elementTuple.Item2,
                                    new ConnectedElementToSideInsertFaceValidator(
                                        intersectionSearchDirections[i], _rule), distance);
                            }
                        }
                    }
                }
            }
            else
            {
                // Line-based branch: the host's length line is projected onto the first search
                // plane, and that projection is reused for every side.
                var projectedLocationLine =
                    intersectionPlanes.FirstOrDefault().LineProjectationOnPlane(intersectionLine);
                // A null projection leaves no line to intersect, so the iterator ends.
                if (projectedLocationLine == null) yield break;

                foreach (var item in intersectingElements)
                {
                    var elementTuple = item;
                    // Both the location line and the host height curve are moved into host
                    // coordinates before intersecting.
                    var transformedTuple = Tuple.Create(elementTuple.Item1, elementTuple.Item2.OfLine(elementTuple.Item3)
                        , elementTuple.Item4, elementTuple.Item2.OfLine(elementTuple.Item5));

                    for (var i = 0; i < intersectionSearchDirections.Count(); i++)
                    {
                        // Returns the point on the host's length curve matching the crossing, or
                        // null when the lines do not meet or the distance rules fail.
                        var insertionPointOnPlaneSearchDirection = GetIntersectionWithElement(intersectionLine,
                            projectedLocationLine,
                            transformedTuple, elementPlanes[i],
                            intersectionPlanes[i], intersectionSearchDirections[i]);

                        if (insertionPointOnPlaneSearchDirection == null) continue;

                        // Distance is computed before the duplicate check, so it is also computed
                        // for candidates that are skipped.
                        var distance =
                            GetDistanceToConnectedElement(insertionPointOnPlaneSearchDirection, elementTuple);

                        // Because of short-circuit evaluation an element hosted by the host is
                        // skipped without being added to the result set.
                        if (_elementHost.Element.IsEqual(elementTuple.Item1.GetHostElement()) ||
                            result.Add(Tuple.Create(insertionPointOnPlaneSearchDirection, transformedTuple.Item1)) ==
                            false) continue;

                        yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>(
                            insertionPointOnPlaneSearchDirection, transformedTuple.Item1, elementTuple.Item2,
                            new ConnectedElementToSideInsertFaceValidator(
                                intersectionSearchDirections[i], _rule), distance);
                    }
                }
            }
        }


        /// <summary>
        /// Yields elements whose location line, seen in plan, runs parallel to the host's length
        /// line, lies within the search distance of a host side and falls between the host's left
        /// and right bounding planes. The tuple yielded is (element, location line, location point,
        /// height line, transform), all in host coordinates.
        /// </summary>
        public IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>>
            FindParallelBelowOrAbove()
        {
            var intersectionLine = GetIntersectionData(out var elementPlanes,
                out var intersectionSearchDirections);

            var intersectingElements = GetIntesectingElements(intersectionLine, elementPlanes,
                intersectionSearchDirections);

            // A horizontal plane through the origin; projecting onto it compares the two lines in
            // plan, ignoring elevation.
            var projPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);

            var projectedLocationLine = projPlane.LineProjectationOnPlane(intersectionLine);
            // A null plan projection of the host line leaves nothing to compare with, so the
            // iterator ends.
            if (projectedLocationLine == null) yield break;

            foreach (var item in intersectingElements)
            {
                var elementTuple = item;
                // The transform is appended as Item5 so callers can map results back to the
                // element's own coordinates.
                var transformedTuple = Tuple.Create(elementTuple.Item1, elementTuple.Item2.OfLine(elementTuple.Item3),
                    elementTuple.Item4, elementTuple.Item2.OfLine(elementTuple.Item5), elementTuple.Item2);

                // There is no deduplication here: an element that passes for two sides is yielded
                // twice.
                for (var i = 0; i < intersectionSearchDirections.Count; ++i)
                {
                    var otherElementProjectedVirtualLocationLine =
                        projPlane.LineProjectationOnPlane(transformedTuple.Item2);


                    // Only lines parallel in plan continue; crossing lines belong to
                    // FindIntersectionsOnPlane.
                    if (!otherElementProjectedVirtualLocationLine.IsLinesParallel(projectedLocationLine)) continue;

                    // A null placement location means the host plane is shifted without flipping
                    // the search direction.
                    if (!IsParallelMinMaxDistanceValid(elementPlanes[i],
                            intersectionSearchDirections[i], transformedTuple.Item2, null)) continue;


                    // Only the Left/Right pair of the six bounding planes is used, so the element
                    // may lie anywhere along the other two axes.
                    var bounds = _elementHost.GetBoundingPlanes();
                    if (!new TwoBoundingPlanes(bounds.Left, bounds.Right).IsLineBetweenBounds(transformedTuple.Item2))
                        continue;

                    yield return transformedTuple;
                }
            }
        }

        /// <summary>
        /// Shifts the host side plane outward by the centre-to-side length, then accepts the other
        /// line when either of its end points lies within the minimal/maximal searching distance of
        /// that shifted plane. Example: with a range of 0.1 to 2 and end points at 0.05 and 1.5,
        /// the second end point passes, so the line is valid.
        /// </summary>
        private bool IsParallelMinMaxDistanceValid(Plane mainElementPlane, XYZ intersectionSearchDirection,
            Line otherElementVirtualLocationLine, Location? placementLocation)
        {
            // The ref argument may be negated inside when a placement location is given; with null
            // it is left as passed.
            var lengthToCenter = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
                placementLocation, ref intersectionSearchDirection);
            var desiredElementPlaneWithTransform = Plane.CreateByNormalAndOrigin(mainElementPlane.Normal,
                mainElementPlane.Origin + intersectionSearchDirection * lengthToCenter);

            var distanceByBottomOfotherElement =
                PlaneUtils.DistanceToPlane(desiredElementPlaneWithTransform,
                    otherElementVirtualLocationLine.GetEndPoint(0));
            var distanceByTopOfotherElement =
                PlaneUtils.DistanceToPlane(desiredElementPlaneWithTransform,
                    otherElementVirtualLocationLine.GetEndPoint(1));

            return
                distanceByBottomOfotherElement.IsBetween(_connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance) ||
                distanceByTopOfotherElement.IsBetween(_connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance);
        }

        /// <summary>
        /// Returns the closest distance from the insertion point to a face of the connected
        /// element, measured along the host's connection direction for the rule's connection type.
        /// </summary>
        private double GetDistanceToConnectedElement(XYZ intersectionPoint,
            Tuple<Element, Transform, Line, XYZ, Line> elementTuple)
        {
            //Есть возможность, что мы найдем стену, которая лежит на расстоянии большем, чем расстояние до лицевой грани.
            //Имея одну точку, находим кратчайшее расстояние. Это расстояние пойдет в выбор точки вставки у близких элементов. 
            var ourDistance = 0d;
            // Any exception from the direction or face lookup is swallowed and the distance
            // becomes 1 instead of failing the whole search.
            try
            {
                var connectionDirection =
                    ConnectionToElement.GetConnectionDirection(_elementHost, null, _connectionSettings.ConnectionType);

                ourDistance = ConnectionToElement.GetClosestDistanceToFace(intersectionPoint,
                    connectionDirection, elementTuple.Item1, elementTuple.Item2);
            }
            catch
            {
                ourDistance = 1;
            }

            return ourDistance;
        }

        /// <summary>
        /// Gives every public search the same starting data: the host length curve as the
        /// intersection line, host planes for the connection direction, and one search direction
        /// per plane, in the same order.
        /// </summary>
        private Line GetIntersectionData(out List<Plane> elementPlanes,
            out List<XYZ> intersectionSearchDirections)
        {
            var intersectionLine = _elementHost.LengthCurve;

            elementPlanes = _elementHost.GetElementPlane(_connectionSettings.ConnectionDirection);
            // A connection direction not handled by GetIntersectionsSearchDirection produces a
            // null entry in this list.
            intersectionSearchDirections = elementPlanes.Select(ep =>
                GetIntersectionsSearchDirection(_connectionSettings.ConnectionDirection, ep.Normal)).ToList();

            return intersectionLine;
        }

        /// <summary>
        /// Lets the searcher build each candidate tuple from the element and its transform, so
        /// every search shares the same tuple layout.
        /// </summary>
        private IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(Line intersectionLine,
            List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            // Index 0 is read unconditionally, so the search directions list must not be empty.
            // The cross product with the host line direction is the direction given to synthetic
            // location lines of point-based elements.
            return _elementSearcher.GetIntersectingElements<Tuple<Element, Transform, Line, XYZ, Line>>((e, t) =>
                Tuple.Create(e, t,
                    GetElementLocationLine(e, intersectionSearchDirections[0].CrossProduct(intersectionLine.Direction)),
                    SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(e)
                        ? t.OfPoint(e.GetLocationPointPoint())
                        : null,
                    ElementHost.GetObjectHost(e, false)?.HeightCurve));
        }

        /// <summary>
        /// Picks, over all host sides, the candidate element whose nearest face is closest to the
        /// host, within the searching distance and not behind the shifted side plane. Returns
        /// (element, transform, validator) or null when none qualifies.
        /// </summary>
        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection()
        {
            var intersectionLine =
                GetIntersectionData(out var elementPlanes, out var intersectionSearchDirections);
            var intersectingElements = GetIntesectingElements(intersectionLine, elementPlanes,
                intersectionSearchDirections);
            var elements = intersectingElements
                .Select(x => new Tuple<Element, Transform>(x.Item1, x.Item2));
            var shortestIntersectedElement =
                new List<Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>>();
            // Each host side is handled separately and all accepted candidates are collected
            // before the single nearest one is chosen.
            foreach (var elementPlane in elementPlanes)
            {
                XYZ normal = null;
                // A null placement location and null direction: no flip happens, and only the
                // returned length is used to push the plane out along its own normal.
                var insertDepth = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(elementPlane,
                    default, ref normal);
                var desiredElementPlaneWithTransform = PlaneUtils.NewPlane(elementPlane.Normal,
                    elementPlane.Origin + elementPlane.Normal * insertDepth);
                // When the side plane faces along the host's length, the height curve is projected
                // instead, because the length curve would project onto the plane as a point.
                var mainElementLine = desiredElementPlaneWithTransform.Normal.IsParallel(_elementHost
                    .LengthCurve
                    .Direction, 0.0001)
                    ? _elementHost.HeightCurve
                    : _elementHost.LengthCurve;
                // The host line projected onto the shifted side plane is the reference the face
                // distances are measured from.
                var hostProjectedVirtualLine =
                    desiredElementPlaneWithTransform.LineProjectationOnPlane(mainElementLine);
                foreach (var element in elements)
                {
                    // All faces of the candidate are gathered for each candidate and side, so this
                    // work repeats for every host side.
                    var faces = FaceUtils.GetFacesAll(element.Item1);

                    // Faces are in the element's own coordinates, so the host line is brought into
                    // them with the inverse transform rather than transforming every face.
                    var smallest =
                        SmallestDistanceToFaces(faces,
                            element.Item2.Inverse.OfLine(hostProjectedVirtualLine));
                    // A null face means the element had no faces; a distance outside the range
                    // discards the candidate for this side.
                    if (smallest.Item2 == null || !smallest.Item1.IsBetween(
                            _connectionSettings.MinimalSearchingDistance,
                            _connectionSettings.MaximalSearchingDistance)) continue;
                    var edges = smallest.Item2.GetFaceEdges();
                    var edge = edges.FirstOrDefault();
                    if (edge == null) continue;
                    // The first edge's start point is moved back into host coordinates as a sample
                    // of where the nearest face lies.
                    var edgePoint = element.Item2.OfPoint(edge.GetEndPoint(0));
                    // A value of -1 from PointSideOfPlane marks the sample as behind the shifted
                    // side plane, so that face is not in front of the host and the candidate is
                    // skipped.
                    if (desiredElementPlaneWithTransform.PointSideOfPlane(edgePoint) == -1)
                        continue;

                    XYZ directionToConnectedElement = null;
                    // Only MEP hosts supply a direction to the connected element; for other hosts
                    // the validator receives null for it.
                    if (_elementHost is MepHost mep)
                    {
                        directionToConnectedElement = mep.CalculateDirectionToConnectedElement(element.Item1, smallest.Item2,
                            element.Item2);
                    }

                    // Stores (distance, element with transform, direction to element, side normal)
                    // so the nearest entry can later supply everything the validator needs.
                    shortestIntersectedElement.Add(new Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>(
                        smallest.Item1, element, directionToConnectedElement, desiredElementPlaneWithTransform.Normal));
                }
            }

            // OrderBy is stable, so on equal distances the candidate added first, from the
            // earliest side, wins.
            var item = shortestIntersectedElement
                .OrderBy(x => x.Item1)
                .FirstOrDefault();


            if (item != null)
            {
                var el = item.Item2;
                return new Tuple<Element, Transform, IPlaceOnHostSideValidator>(el.Item1, el.Item2,
                    new ConnectedElementToSideInsertFaceValidator(item.Item4, _rule, item.Item3));
            }

            return null;
        }

        /// <summary>
        /// Same search as FindConnection(), but a candidate must also be hit by an unbound line
        /// drawn from fromInsertPoint along the shifted side's normal, tying the result to that
        /// insertion point.
        /// </summary>
        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint)
        {
            var intersectionLine =
                GetIntersectionData(out var elementPlanes, out var intersectionSearchDirections);
            var intersectingElements = GetIntesectingElements(intersectionLine, elementPlanes,
                intersectionSearchDirections);
            var elements = intersectingElements
                .Select(x => new Tuple<Element, Transform>(x.Item1, x.Item2));
            var shortestIntersectedElement =
                new List<Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>>();
            foreach (var elementPlane in elementPlanes)
            {
                XYZ normal = null;
                var insertDepth = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(elementPlane,
                    default, ref normal);
                var desiredElementPlaneWithTransform = PlaneUtils.NewPlane(elementPlane.Normal,
                    elementPlane.Origin + elementPlane.Normal * insertDepth);
                var mainElementLine = desiredElementPlaneWithTransform.Normal.IsParallel(_elementHost
                    .LengthCurve
                    .Direction, 0.0001)
                    ? _elementHost.HeightCurve
                    : _elementHost.LengthCurve;
                var hostProjectedVirtualLine =
                    desiredElementPlaneWithTransform.LineProjectationOnPlane(mainElementLine);
                foreach (var element in elements)
                {
                    var faces = FaceUtils.GetFacesAll(element.Item1);

                    var smallest =
                        SmallestDistanceToFaces(faces,
                            element.Item2.Inverse.OfLine(hostProjectedVirtualLine));
                    // Unlike the parameterless overload, the distance range is checked only after
                    // the hit test below.
                    if (smallest.Item2 == null) continue;
                    // Point and direction are both moved into the element's coordinates with the
                    // inverse transform so the line can be tested against its untransformed faces.
                    var lineForSearchingIntersection =
                        Line.CreateUnbound(element.Item2.Inverse.OfPoint(fromInsertPoint),
                            element.Item2.Inverse.OfVector(desiredElementPlaneWithTransform.Normal));
                    // A null result and an empty list are both treated as no hit.
                    if (!(ConnectionToElement
                            .IntersectionsWithElementFacesByFaceSearchingLine(faces,
                                lineForSearchingIntersection)
                            ?.Count > 0)) continue;
                    if (!smallest.Item1.IsBetween(
                            _connectionSettings.MinimalSearchingDistance,
                            _connectionSettings.MaximalSearchingDistance)) continue;
                    var edges = smallest.Item2.GetFaceEdges();
                    var edge = edges.FirstOrDefault();
                    if (edge == null) continue;
                    var edgePoint = element.Item2.OfPoint(edge.GetEndPoint(0));
                    var pSide = desiredElementPlaneWithTransform.PointSideOfPlane(edgePoint);
                    // When the edge sample lies behind the plane, the point where the search line
                    // meets the nearest face is tried instead; the candidate is dropped only if
                    // that point is also behind the plane or there is no such point.
                    if (pSide == -1)
                    {
                        var intersectionPointWithWall = lineForSearchingIntersection.GetIntersections(smallest.Item2)
                            .FirstOrDefault();
                        if (intersectionPointWithWall != null)
                        {
                            edgePoint = element.Item2.OfPoint(intersectionPointWithWall);
                            pSide = desiredElementPlaneWithTransform.PointSideOfPlane(edgePoint);
                        }
                    }
                    
                    if (pSide == -1)
                        continue;

                    XYZ directionToConnectedElement = null;
                    if (_elementHost is MepHost mep)
                    {
                        directionToConnectedElement = mep.CalculateDirectionToConnectedElement(element.Item1, smallest.Item2,
                            element.Item2);
                    }

                    shortestIntersectedElement.Add(new Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>(
                        smallest.Item1, element, directionToConnectedElement, desiredElementPlaneWithTransform.Normal));
                }
            }

            var item = shortestIntersectedElement
                .OrderBy(x => x.Item1)
                .FirstOrDefault();


            if (item != null)
            {
                var el = item.Item2;
                return new Tuple<Element, Transform, IPlaceOnHostSideValidator>(el.Item1, el.Item2,
                    new ConnectedElementToSideInsertFaceValidator(item.Item4, _rule, item.Item3));
            }

            return null;
        }

        /// <summary>
        /// Yields a point insertion for each surrounding element whose straight location line
        /// crosses the host's perimeter, using the crossing nearest to that line. The host must
        /// implement IPerimeterMeasurable, otherwise the cast throws InvalidCastException.
        /// </summary>
        public IEnumerable<InsertInfo> FindIntersectionsWithArroundElements()
        {
            var element = (IPerimeterMeasurable) _elementHost;
            // A plane through the host centre normal to the height direction, used to flatten the
            // perimeter lines to one level.
            var plane = PlaneUtils.NewPlane(_elementHost.HeightCurve.Direction, _elementHost.Center);
            // Each perimeter side is paired with a plane through its centre whose normal is the
            // cross product of the side direction and the host height direction. The sequence is
            // lazy, so it is rebuilt for each surrounding element.
            var LinePlanePairs = element.GetPerimeterLines()
                .Select(l => new
                    {
                        Line = ProjectionUtils.LineProjectationOnPlane(plane, l),
                        Plane = PlaneUtils.NewPlane(l.Direction.CrossProduct(_elementHost.HeightCurve.Direction),
                            LineExtensions.GetCenter(l))
                    }
                );
            // Candidates come from the host's around-curve search for the rule's category,
            // filtered by the same predicate the static GetAroundElements uses.
            var elementsAround = GetAroundCurveElements(_connectionSettings);
            foreach (var e in elementsAround)
            {
                // Elements whose location curve is not a Line are skipped.
                var elementLinePair = new {Element = e, Line = e.GetLocationCurve() as Line};
                if (elementLinePair.Line == null) continue;
                // Sides are dropped when the element line is parallel to the side plane's normal
                // or to the side itself, leaving the sides it can cross.
                var nearestElementInfo = LinePlanePairs
                    .Where(lp => !lp.Plane.Normal.IsParallel(elementLinePair.Line.Direction, 0.0001) &&
                                 !lp.Line.Direction.IsParallel(elementLinePair.Line.Direction, 0.0001))
                    .Select(lpp => new
                    {
                        Intersection = IntersectionUtils.GetLinesIntersectionPointOnPlane(lpp.Plane, lpp.Line,
                            elementLinePair.Line),
                        OtherLine = elementLinePair.Line,
                        Direction = lpp.Plane.Normal,
                        LayoutLine = lpp.Line
                    })
                    .Where(p => p.Intersection != null)
                    .GetMin(p => p.OtherLine.Distance(p.Intersection));
                // Only crossings whose distance is within the searching range, and only elements
                // that have faces, produce an insertion.
                if (nearestElementInfo != null &&
                    nearestElementInfo.Item2
                        .IsBetween(_connectionSettings.MinimalSearchingDistance,
                            _connectionSettings.MaximalSearchingDistance)
                    && elementLinePair.Element.HasFaces()
                )
                    yield return new InsertInfo
                    {
                        Insertion = new PointDetailInsertion(nearestElementInfo.Item1.Intersection,
                            _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists)
                            {DefaultSearchingDirection = nearestElementInfo.Item1.Direction},
                        LayoutLine = nearestElementInfo.Item1.LayoutLine
                    };
            }
        }


        /// <summary>
        /// Maps a host side normal to the direction in which connections are searched. Left/right
        /// and start/end directions use the normal as is; vertical directions do too unless
        /// ReverseBeam is set.
        /// </summary>
        private XYZ GetIntersectionsSearchDirection(ConnectionDirection connectionDirection, XYZ normal)
        {
            switch (connectionDirection)
            {
                case ConnectionDirection.Left:
                case ConnectionDirection.Right:
                case ConnectionDirection.LeftRight:
                    return normal;
                case ConnectionDirection.Bottom:
                case ConnectionDirection.Top:
                case ConnectionDirection.TopBottom:
                {
                    // With ReverseBeam the direction snaps to the vertical axis by the sign of the
                    // normal's Z. Example: normal (0, 0.2, -0.9) gives -Z; normal (1, 0, 0) has Z
                    // = 0 and gives +Z.
                    if (_detailSettings.ReverseBeam)
                    {
                        if (!normal.Z.IsMoreOrEqual(0)) return -XYZ.BasisZ;
                        return XYZ.BasisZ;
                    }

                    return normal;
                }

                case ConnectionDirection.Start:
                case ConnectionDirection.End:
                case ConnectionDirection.StartEnd:
                    return normal;
            }

            // Any connection direction not listed above returns null.
            return null;
        }

        /// <summary>
        /// Returns a straight line for the candidate element in its own coordinates: its location
        /// curve if it has one, a synthetic line for allowed point-based elements, or the location
        /// line of its element host.
        /// </summary>
        private Line GetElementLocationLine(Element element, XYZ lineDirectionForPointBased)
        {
            // A LocationCurve that is not a Line gives null here and does not fall through to the
            // later cases.
            if (element.Location is LocationCurve) return (element.Location as LocationCurve).Curve as Line;
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(element))
            {
                // This point is the untransformed location, unlike the tuple's Item4, which is
                // transformed in GetIntesectingElements.
                var locationPoint = element.GetLocationPointPoint();
                if (locationPoint != null)
                {
                    var lengthDirection = lineDirectionForPointBased;
                    var transformedPoint = locationPoint;
                    // The synthetic line runs 100 units each way from the location point along the
                    // given direction. Example: point (0,0,0) and direction (1,0,0) give a line
                    // from (-100,0,0) to (100,0,0).
                    var loc = transformedPoint + lengthDirection.Negate() *
                        100;
                    var r = transformedPoint + lengthDirection * 100;
                    return LineUtils.NewLineBound(loc, r);
                }
            }

            var host = ElementHost.GetObjectHost(element, false);
            // Yields null when the element has no element host.
            return host?.GetLocationLine();
        }

        private IEnumerable<Element> GetAroundCurveElements(ConnTypeSettings settings)
        {
            return GetAroundElements(_elementHost.GetAroundCurveElements(settings.Category),
                _elementHost.Element.Document, settings);
        }

        /// <summary>
        /// Resolves the ids in the given document and keeps the elements the settings' predicate
        /// accepts; evaluation is deferred until the result is enumerated.
        /// </summary>
        public static IEnumerable<Element> GetAroundElements(IEnumerable<ElementId> elements, Document doc,
            ConnTypeSettings settings)
        {
            var pred = GetValidAroundElementPredicate(settings, doc);

            return elements
                .Select(id => doc.GetElement(id))
                .Where(pred);
        }

        /// <summary>
        /// Builds a predicate that accepts an element when it passes the settings' filter, if any
        /// filters exist, and matches the configured family symbol. A FamilySymbolId of -1 disables
        /// the symbol check.
        /// </summary>
        public static Func<Element, bool> GetValidAroundElementPredicate(ConnTypeSettings settings,
            Document doc)
        {
            var familyName = string.Empty;
            // The family name is looked up once here so the returned predicate only compares
            // strings.
            if (settings.UseOnlyIntersectionFamilyNotType && settings.FamilySymbolId.IntegerValue != -1)
            {
                familyName = CollectorUtils.GetElement(doc, settings.FamilySymbolId.IntegerValue)
                    .GetFamilyNameFromElementType();
            }

            List<ZenveFen.Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> availableFilters = null;
            // Any exception while collecting filters is swallowed, leaving availableFilters null
            // for the predicate's Allow call.
            try
            {
                if (settings.Filter.HasFilters())
                    availableFilters = settings.CollectFrameElementAvailableFilters(new UIApplication(doc.Application));
            }
            catch
            {
            }


            // The conditional binds after ||, so the type id is compared when family-only matching
            // is off or no family name was found; otherwise family names are compared. Example:
            // with family-only on and a name found, any type of that family passes.
            return x => (!settings.Filter.HasFilters() || settings.Filter.Allow(x, availableFilters)) &&
                (settings.FamilySymbolId.IntegerValue != -1
                    ? !settings.UseOnlyIntersectionFamilyNotType || string.IsNullOrWhiteSpace(familyName) ? x.GetElementTypeId() == settings.FamilySymbolId :
                    familyName == x.GetFamilyNameFromElementType()
                    : true);
        }


        /// <summary>
        /// Finds where the candidate's location line, or a structural column's height line, crosses
        /// the host's projected length line on the search plane, then applies the distance rules.
        /// Returns a point on the host length curve, or null.
        /// </summary>
        private XYZ GetIntersectionWithElement(Line mainElementLine, Line projectedMainElementLine,
            Tuple<Element, Line, XYZ, Line> elementTuple,
            Plane mainElementPlane, Plane intersectionPlane, XYZ intersectionSearchDirection)
        {
            var otherElementVirtualLocationLine = elementTuple.Item2;

            var otherElementVirtualHeightLine = elementTuple.Item4;
            // The height line is kept only for elements that IsStrColumnHostSmartDetails accepts;
            // all others are matched by location line alone.
            if (!ElementHost.IsStrColumnHostSmartDetails(elementTuple.Item1))
                otherElementVirtualHeightLine = null;

            var intersectionPointOnSearchPlane = FindIntersectionPointUsingRect(intersectionPlane,
                projectedMainElementLine, otherElementVirtualLocationLine,
                otherElementVirtualHeightLine);

            return CheckIntersectionPointForAgainstDistanceRules(mainElementLine, projectedMainElementLine,
                elementTuple, mainElementPlane,
                intersectionSearchDirection, intersectionPointOnSearchPlane, otherElementVirtualLocationLine, null,
                otherElementVirtualHeightLine);
        }

        /// <summary>
        /// Accepts a crossing when the other line lies on or in front of the host side plane and
        /// its distance from the host's shifted side position is within the searching range.
        /// Returns the crossing projected onto the host's length curve, otherwise null.
        /// </summary>
        private XYZ CheckIntersectionPointForAgainstDistanceRules(Line mainElementLine, Line projectedMainElementLine,
            Tuple<Element, Line, XYZ, Line> elementTuple,
            Plane mainElementPlane, XYZ intersectionSearchDirection, XYZ intersectionPoint,
            Line otherElementVirtualLocationLine, Location? placementLocation,
            Line otherElementVirtualHeightLine = null)
        {
            if (intersectionPoint == null) return null;

            var isOtherElementLineBetweenBoundsByMainElementPlane = mainElementPlane.LineSideOfPlane(
                otherElementVirtualLocationLine);

            // LineSideOfPlane results of 0 or 1 continue; any other value rejects the point.
            if (isOtherElementLineBetweenBoundsByMainElementPlane == 0
                || isOtherElementLineBetweenBoundsByMainElementPlane == 1)
            {
                // The crossing is first brought onto the host line, then pushed outward by the
                // centre-to-side length so the distance is measured from the host surface
                // position.
                var pointOnMainElementLineProjectedOnIntersectionPoint =
                    mainElementLine.GetPointProjected(intersectionPoint);

                var lengthToCenter = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
                    placementLocation, ref intersectionSearchDirection);
                var desiredElementNormalEndPoint = pointOnMainElementLineProjectedOnIntersectionPoint +
                                                   intersectionSearchDirection * lengthToCenter;

                // Distances are taken to the unbound line, so a crossing beyond the end of the
                // other element's segment still counts.
                var isPlanedNormalEndPointAllowed =
                    LineUtils.MakeLineUnbound(otherElementVirtualLocationLine).Distance(desiredElementNormalEndPoint)
                        .IsBetween(_connectionSettings.MinimalSearchingDistance,
                            _connectionSettings.MaximalSearchingDistance);

                // The height line is a fallback, tried only when the location line is out of
                // range.
                if (!isPlanedNormalEndPointAllowed && otherElementVirtualHeightLine != null)
                    isPlanedNormalEndPointAllowed =
                        LineUtils.MakeLineUnbound(otherElementVirtualHeightLine)
                            .Distance(desiredElementNormalEndPoint)
                            .IsBetween(_connectionSettings.MinimalSearchingDistance,
                                _connectionSettings.MaximalSearchingDistance);

                if (isPlanedNormalEndPointAllowed)
                    return _elementHost.LengthCurve.GetPointProjected(intersectionPoint);
            }

            return null;
        }

        /// <summary>
        /// Point-based variant of the distance check: the location point must lie within the
        /// searching range of the shifted host side plane, inside or just outside the host's other
        /// bounding plane pairs, and on or in front of that plane. Returns the crossing projected
        /// onto the host length curve, or null.
        /// </summary>
        private XYZ CheckIntersectionPointForAgainstDistanceRulesPointBased(SixBoundingPlanes hostBoundingPlanes,
            Line mainElementLine,
            Plane mainElementPlane, XYZ intersectionSearchDirection, XYZ intersectionPointOnSearchPlane,
            Line otherElementLine, Location? placementLocation, XYZ otherElementLocationPoint)
        {
            if (intersectionPointOnSearchPlane == null) return null;

            var mainElementPointProjectedOnintersectionPointPointSearchPlane =
                mainElementLine.GetPointProjected(intersectionPointOnSearchPlane);

            // A copy is passed by ref so a flip affects only the move and the bounding-plane
            // selection; the plane below is still built with the unflipped direction.
            var intersectionSearchDirectionForMove = intersectionSearchDirection;
            var lengthToCenter = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
                placementLocation, ref intersectionSearchDirectionForMove);
            var desiredMainElementPlaneOriginToShiftWithItem3Transform =
                mainElementPointProjectedOnintersectionPointPointSearchPlane + intersectionSearchDirectionForMove *
                lengthToCenter;


            var desiredPlnWithTransform = Plane.CreateByNormalAndOrigin(intersectionSearchDirection,
                desiredMainElementPlaneOriginToShiftWithItem3Transform);


            if (ZenveFen.Utilities.DoubleUtilities.IsBetween(
                    ProjectionUtils.PointProjectionOnPlane(desiredPlnWithTransform, otherElementLocationPoint)
                        .DistanceTo(otherElementLocationPoint),
                    _connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance))
            {
                // The pair along the search direction is left out, because the point is expected
                // to lie outside the host in that direction.
                var boundingPlanesWithoutSearchDirectionDirection = hostBoundingPlanes.GetPlanePairs().Where(
                    planePair => !(planePair.IsBoundingDirection(intersectionSearchDirectionForMove)));

                if (boundingPlanesWithoutSearchDirectionDirection.All(boundingPlanePair =>
                        IsPointAllowedInPlanePair(otherElementLocationPoint,
                            boundingPlanePair)))
                {
                    var isOtherElementLineBetweenBoundsByMainElementPlane =
                        desiredPlnWithTransform.PointSideOfPlane(otherElementLocationPoint);


                    // PointSideOfPlane results of 0 or 1 accept the point; -1 rejects it.
                    if (isOtherElementLineBetweenBoundsByMainElementPlane == 0
                        || isOtherElementLineBetweenBoundsByMainElementPlane == 1)
                        return _elementHost.LengthCurve.GetPointProjected(intersectionPointOnSearchPlane);
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts a point between the pair's planes, or one whose signed distance from either
        /// plane is greater than zero and less than 0.2. Example: 0.15 passes; 0.25 and any
        /// negative value fail.
        /// </summary>
        private static bool IsPointAllowedInPlanePair(XYZ otherElementLocationPoint,
            TwoBoundingPlanes boundingPlanePair)
        {
            if (boundingPlanePair.IsPointBetweenBounds(otherElementLocationPoint, true))
                return true;

            const double pointToHostPlaneConsideredInHostDistance = 0.2;

            if (PointUtils.GetDistanceToPlaneWithSign(boundingPlanePair.Plane1, otherElementLocationPoint)
                .IsMoreThenZeroAndLessThen(pointToHostPlaneConsideredInHostDistance))
                return true;

            return PointUtils.GetDistanceToPlaneWithSign(boundingPlanePair.Plane2, otherElementLocationPoint).IsMoreThenZeroAndLessThen(
                pointToHostPlaneConsideredInHostDistance);
        }

        /// <summary>
        /// Returns how far the host surface lies from its centre towards the side being searched,
        /// as the length of GetMoveVector's result, or 0 when that vector is null.
        /// </summary>
        private double GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(Plane mainElementPlane,
            Location? placementLocation, ref XYZ intersectionSearchDirection)
        {
            var centerToSearchforMoveDirection = GetMoveVector(mainElementPlane.Normal, placementLocation);

            // When a placement location is given, the ref direction is negated if it does not
            // point to the same side as the move vector, so callers move towards the chosen side.
            if (placementLocation.HasValue && centerToSearchforMoveDirection != null)
            {
                var normaleCTSFM = centerToSearchforMoveDirection.Normalize();
                if (!VectorUtils.IsVectorPointingToSide(normaleCTSFM, intersectionSearchDirection, 0))
                    intersectionSearchDirection = intersectionSearchDirection.Negate();
            }

            if (centerToSearchforMoveDirection != null) return centerToSearchforMoveDirection.GetLength();


            return 0;
        }

        /// <summary>
        /// Projects a point-based element's location point onto a plane and returns that projection
        /// only when the point-based distance rules accept it.
        /// </summary>
        private XYZ GetProjectionsWithPointBasedElements(SixBoundingPlanes hostBoundingPlanes,
            Line mainElementLine,
            Tuple<Element, Line, XYZ> elementTuple, Plane mainElementPlane, Plane intersectionPlane,
            XYZ intersectionSearchDirection, Location placementLocation)
        {
            var locationPointOtherElement = elementTuple.Item3;


            XYZ projPointInsertionOnFacePoint = null;
            bool isLocationPointBased;
            // The location point is projected straight onto the search plane when the connection
            // direction and the x-axis location fall in the same group: left/right, top/bottom or
            // start/end.
            if (_connectionSettings.ConnectionDirection.IsLeftRightFull() &&
                _rule.XAxis.Location.IsLeftRightFull())
                isLocationPointBased = true;
            else if (_connectionSettings.ConnectionDirection.IsTopBottomFull() &&
                     _rule.XAxis.Location.IsTopBottomFull())
                isLocationPointBased = true;
            else if (_connectionSettings.ConnectionDirection.IsStartEndFull() &&
                     _rule.XAxis.Location.IsStartEndFull()) isLocationPointBased = true;
            else isLocationPointBased = false;

            if (isLocationPointBased)
            {
                projPointInsertionOnFacePoint =
                    ProjectionUtils.PointProjectionOnPlane(intersectionPlane, locationPointOtherElement);
            }
            else
            {
                try
                {
                    // Otherwise the point is projected onto a plane through the search plane
                    // origin facing the host's first face-searching direction for the x-axis
                    // location.
                    projPointInsertionOnFacePoint = ProjectionUtils.PointProjectionOnPlane(
                        Plane.CreateByNormalAndOrigin(_elementHost.GetFaceSearchingDirections(_rule.XAxis.Location, _rule)
                            .FirstOrDefault(), intersectionPlane.Origin), locationPointOtherElement);
                }
                catch
                {
                    // If building or using that plane throws, the search plane is used as in the
                    // same-group case.
                    projPointInsertionOnFacePoint = ProjectionUtils.PointProjectionOnPlane(intersectionPlane,
                        locationPointOtherElement);
                }
            }


            // Only the null check of the validated point is used; the value returned is the
            // projection itself, not its projection onto the host length curve.
            if (CheckIntersectionPointForAgainstDistanceRulesPointBased(hostBoundingPlanes, mainElementLine,
                mainElementPlane, intersectionSearchDirection, projPointInsertionOnFacePoint, elementTuple.Item2,
                placementLocation, locationPointOtherElement) == null)
                return null;
            return projPointInsertionOnFacePoint;
        }


        /// <summary>
        /// Finds where the other element's line crosses the host's projected length line on the
        /// search plane, trying the height line next and then, at most once, unbound copies of the
        /// lines if the other line crosses the host's dimension rectangle. Any exception yields
        /// null.
        /// </summary>
        private XYZ FindIntersectionPointUsingRect(Plane intersectionPlane,
            Line projectedMainElementLengthLine, Line otherElementVirtualLocationLine,
            Line otherElementVirtualHeightLine, int searchDetph = 0)
        {
            try
            {
                var isIntersectionHorVerWall =
                    _connectionSettings?.ConnectionType.IsHorizontalOrVerticalIntersectionVirtualConnectionType() ==
                    true;
                //Если это пересекающая любая горизонтальная или вертикальная стена, то точку вставки мы всегда будем искать по замерам.
                XYZ point = IntersectionUtils.GetLinesIntersectionPointOnPlane(intersectionPlane,
                    projectedMainElementLengthLine, otherElementVirtualLocationLine);

                // For these connection types a crossing between lines parallel within 0.01 is
                // discarded, so such lines go on to the height line and rectangle steps.
                if (isIntersectionHorVerWall && point != null &&
                    CurveUtils.AreParallel(projectedMainElementLengthLine, otherElementVirtualLocationLine,
                        0.01)) point = null;

                if (point != null)
                    return point;

                if (otherElementVirtualHeightLine != null)
                {
                    point = IntersectionUtils.GetLinesIntersectionPointOnPlane(intersectionPlane,
                        projectedMainElementLengthLine, otherElementVirtualHeightLine);
                    if (point != null) return point;
                }


                // The recursive call passes depth 1, so the rectangle step runs at most once per
                // top-level call.
                if (searchDetph >= 1) return null;


                // The host's dimension lines along the plane's X and Y axes, projected onto the
                // plane, form the rectangle the other line must cross.
                var rectDirection1 = ProjectionUtils.LineProjectationOnPlane(intersectionPlane,
                    _elementHost.GetDimensionLine(intersectionPlane.XVec));

                var rectDirection2 =
                    ProjectionUtils.LineProjectationOnPlane(intersectionPlane,
                        _elementHost.GetDimensionLine(intersectionPlane.YVec));

                if (rectDirection1 == null || rectDirection2 == null) return null;


                var projectedOtherElementVirtualLocationLine =
                    ProjectionUtils.LineProjectationOnPlane(intersectionPlane, otherElementVirtualLocationLine);


                // With a height line present the rectangle test is skipped and the retry happens
                // directly.
                if (otherElementVirtualHeightLine == null)
                {
                    var z = new IntersectionRectangle(rectDirection1, rectDirection2);

                    // A missing projection, a line parallel to the host within 0.0001, or a line
                    // missing the rectangle ends the search with null.
                    if (projectedOtherElementVirtualLocationLine == null ||
                        projectedOtherElementVirtualLocationLine.Direction.IsParallel(projectedMainElementLengthLine
                                .Direction,
                            0.0001)
                        || !z.IsIntersecting(projectedOtherElementVirtualLocationLine))
                        return null;
                }


                // Unbound copies let the retry find a crossing beyond the segments' ends.
                return FindIntersectionPointUsingRect(intersectionPlane,
                    projectedMainElementLengthLine,
                    Line.CreateUnbound(projectedOtherElementVirtualLocationLine.Origin,
                        projectedOtherElementVirtualLocationLine.Direction),
                    LineUtils.MakeLineUnbound(otherElementVirtualHeightLine),
                    searchDetph += 1);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a vector from the centre of the host length curve to one end of the host
        /// dimension line parallel to direction, or null when no end can be chosen.
        /// </summary>
        private XYZ GetMoveVector(XYZ direction, Location? placementLocation)
        {
            //Данный метод описывает, куда необходимо сдвинуть плоскость относительно центра
            var objectCenter = _elementHost.LengthCurve.GetCenter();

            // The x-axis location's dimension line is the default, replaced by the length, width
            // or height curve when direction is parallel to it.
            var dim2 = _elementHost.GetDimensionLine(_xAxisSettings.Location);

            if (VectorUtils.AreParallel(direction, _elementHost.LengthCurve.Direction))
                dim2 = _elementHost.LengthCurve;
            else if (VectorUtils.AreParallel(direction, _elementHost.WidthCurve.Direction))
                dim2 = _elementHost.WidthCurve;
            else if (VectorUtils.AreParallel(direction, _elementHost.HeightCurve.Direction))
                dim2 = _elementHost.HeightCurve;


            // Without a placement location, the end is chosen by whether direction matches the
            // line's direction: end 1 if equal, end 0 if opposite, null if neither.
            if (placementLocation == null)
            {
                if (direction.IsAlmostEqualTo(dim2.Direction))
                    return dim2.GetEndPoint(1) - objectCenter;
                if ((-direction).IsAlmostEqualTo(dim2.Direction))
                    return dim2.GetEndPoint(0) - objectCenter;
            }
            else
            {
                // Maps each location to an end index: Bottom, Left and Start use end 0, the others
                // end 1. A location outside these nine keys throws KeyNotFoundException.
                var endPointNumberByLocationEnum = new Dictionary<Location, int>();

                endPointNumberByLocationEnum.Add(Location.Bottom, 0);
                endPointNumberByLocationEnum.Add(Location.Top, 1);
                endPointNumberByLocationEnum.Add(Location.TopBottom, 1);
                endPointNumberByLocationEnum.Add(Location.Left, 0);
                endPointNumberByLocationEnum.Add(Location.Right, 1);
                endPointNumberByLocationEnum.Add(Location.LeftRight, 1);
                endPointNumberByLocationEnum.Add(Location.Start, 0);
                endPointNumberByLocationEnum.Add(Location.End, 1);
                endPointNumberByLocationEnum.Add(Location.StartEnd, 1);


                var resultLocation = placementLocation.Value;
                // Double-sided locations are resolved by direction. Example: LeftRight with
                // direction equal to the line's direction becomes Right, end 1; with the opposite
                // direction it becomes Left, end 0.
                if (placementLocation.Value.IsDoubleSidedLocation())
                {
                    var directionIsPositive = VectorUtils.IsVectorsEqual(dim2.Direction, direction);
                    if (placementLocation.Value == Location.LeftRight)
                        if (directionIsPositive)
                            resultLocation = Location.Right;
                        else
                            resultLocation = Location.Left;
                    if (placementLocation.Value == Location.TopBottom)
                        if (directionIsPositive)
                            resultLocation = Location.Top;
                        else
                            resultLocation = Location.Bottom;
                    if (placementLocation.Value == Location.StartEnd)
                        if (directionIsPositive)
                            resultLocation = Location.End;
                        else
                            resultLocation = Location.Start;
                }

                return dim2.GetEndPoint(endPointNumberByLocationEnum[resultLocation]) - objectCenter;
            }


            return null;
        }

        /// <summary>
        /// Projects both end points of line onto mainLine and returns the smaller distance from
        /// line to those projected points; DistanceToFace passes a face edge as mainLine.
        /// </summary>
        private double GetDistance(Line mainLine, Line line)
        {
            var pointOne = mainLine.GetPointProjected(line.GetEndPoint(0));
            var pointTwo = mainLine.GetPointProjected(line.GetEndPoint(1));

            return Math.Min(line.Distance(pointOne),
                line.Distance(pointTwo));
        }


        /// <summary>
        /// Linear scan returning the face at the smallest distance with that distance. For an empty
        /// face list it returns infinity and a null face, which callers test.
        /// </summary>
        private Tuple<double, Face> SmallestDistanceToFaces(IEnumerable<Face> faces,
            Line searchingLine)
        {
            var smallest = double.PositiveInfinity;
            Face smallestF = null;
            foreach (var face in faces)
            {
                var distanceToFace = DistanceToFace(face, searchingLine);
                // The comparison is strict, so on equal distances the later face replaces the
                // earlier one.
                if (distanceToFace > smallest) continue;
                smallest = distanceToFace;
                smallestF = face;
            }

            return new Tuple<double, Face>(smallest, smallestF);
        }

        /// <summary>
        /// Projects the line's end points onto the face; if either projection exists, the distance
        /// from the line to the projected points is returned, the smaller of the two when both
        /// exist.
        /// </summary>
        private double DistanceToFace(Face face, Line line)
        {
            var pointOnIp = face.GetPointProjected(line.GetEndPoint(0));
            var pointOnIp1 = face.GetPointProjected(line.GetEndPoint(1));
            if (pointOnIp != null && pointOnIp1 != null)
                return Math.Min(line.Distance(pointOnIp),
                    line.Distance(pointOnIp1));
            if (pointOnIp != null)
                return line.Distance(pointOnIp);
            if (pointOnIp1 != null) return line.Distance(pointOnIp1);
            // When neither end point projects onto the face, the nearest face edge is used
            // instead; a face with no edges gives infinity.
            var edges = face.GetFaceEdges();

            var smallestD = double.PositiveInfinity;
            foreach (var edge in edges)
            {
                var distanceToEdge = GetDistance(edge, line);
                if (distanceToEdge < smallestD) smallestD = distanceToEdge;
            }

            return smallestD;
        }
    }
}
