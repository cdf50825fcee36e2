/*
 * Computes where details are inserted on a host element by following one SDRule: X-axis settings
 * lay points out along a layout line, Y-axis settings copy that layout along an array line, and
 * connection settings decide whether points are tied to connected, intersecting or parallel
 * elements. The public LayoutPoints picks one strategy from the connection type, direction and
 * category. Every strategy ends in GetDetailLayouts or GetDetailArrays, which turn a line into
 * DetailsLayout objects that produce the points. GetArrayedLayouts and GetArrayedPoints repeat a
 * layout along the array line. One end-connection path briefly changes the shared X-axis
 * LayoutDirection and then sets it back, so layouts computed in between use the per-end direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using static ZenveFen.Geometry.LineUtils;
using static ZenveFen.Geometry.PointUtils;
using static ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirectionExtensions;
using static ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionTypeExtensions;
using static ZenveFen.Revit.InsertExtensions.Insertion.PointDetailInsertion;
using static ZenveFen.CollectionExtensions.EnumerableExtensions;
using static ZenveFen.Utilities.DoubleUtilities;
using ICPlaceOnHostSideValidator =
    ZenveFen.Revit.InsertExtensions.Intersections.Validators.IPlaceOnHostSideValidator;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LayoutRule = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.LayoutRule;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Intersections;
using ZenveFen.Revit.InsertExtensions.Model.Connection;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;
using ZenveFen.Revit.InsertExtensions.Insertion;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// Holds no state beyond the rule, host and finders given at construction, so each call
    /// computes fresh points or lines from the lines it receives.
    /// </summary>
    public class DetailsLayouter : IDetailsLayouter
    {
        private readonly SDRule _rule;
        private readonly XAxisSettings _layoutSettings;
        private readonly YAxisSettings _arraySettings;
        /// <summary>
        /// Same settings object as _rule.ConnTypeSettings; some methods read it through _rule
        /// instead, with the same result.
        /// </summary>
        private readonly ConnTypeSettings _connectionSettings;
        private readonly ElementHostBase _elementHostBase;
        private readonly IIntersectionsFinder _intersectionsFinder;
        private readonly IConnectionFinder _connectionFinder;
        private readonly Document _doc;

        /// <summary>
        /// Connections to these categories are looked up point by point rather than from plane
        /// intersections along the host's length curve.
        /// </summary>
        private readonly HashSet<BuiltInCategory> _pointBasedCategories = new HashSet<BuiltInCategory>
            {BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs};

        /// <summary>
        /// Arrays the plain layout and then asks the intersections finder for a connection at each
        /// point's own location. ArrayLayoutPoints returns a materialized list, so the assignments
        /// in the loop are still present when the filter at the end runs.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(
            Line layoutLine, Line arrayLine)
        {
            var points = ArrayLayoutPoints(layoutLine, arrayLine);

            foreach(var p in points)
            {
                Tuple<Element, Transform, ICPlaceOnHostSideValidator> connectTuple =
                    _intersectionsFinder.FindConnection(p.LayoutLocation);
                // A point with no connection keeps a null ConnectToElement and is dropped by the
                // first Where below.
                if(connectTuple == null)
                    continue;
                p.ConnectToElement =
                    new ConnectionToElement(connectTuple.Item1, ElementConnectionType.Standard)
                    {
                        Transform = connectTuple.Item2
                    };
                p.PlaceOnHostSideValidator = connectTuple.Item3;
            }
            // The null-conditional test must come first, because IsOnConnectionElement is called
            // on ConnectToElement, and only points on the connected element within the connection
            // settings survive.
            return points.Where(p => p.ConnectToElement?.ConnectTo != null).Where(p =>
                p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, _elementHostBase, _connectionSettings,
                    _elementHostBase.LengthCurve?.Direction));
        }

        /// <summary>
        /// The order of these tests matters: a height rule whose connection type is
        /// XCHeightToConnectedWidth must be caught before the plain IsHeightRule branch, or it
        /// would get the reversed-array layout. A rule that is none of end, side or height yields
        /// no points.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPoints(Line layoutLine, Line arrayLine)
        {
            bool isHeightRuleToConnectedWidth = _rule.ConnTypeSettings.ConnectionType == ConnectionType.XCHeightToConnectedWidth && _rule.IsHeightRule();
            if (_rule.IsEndRule())
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(layoutLine, arrayLine);
            if (_rule.IsSideRule() || isHeightRuleToConnectedWidth)
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(layoutLine, arrayLine);
            if (_rule.IsHeightRule())
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(layoutLine, arrayLine);
            return new List<PointDetailInsertion>();
        }


        /// <summary>
        /// Used for end rules: each connected element gets its own copy of the layout line, clipped
        /// to that element's height zone. The array line itself is not clipped.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(
            Line layoutLine, Line arrayLine)
        {
            IEnumerable<ConnectionData> connections =
                _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);
            var limiter = new LayoutAndArrayLinesLimiter(_doc);
            List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine =
                limiter.LimitLayoutToConnectedHeightZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));

            return LayoutThenArray(arrayLine, connectionsWithLimitedLayoutLine);
        }

        /// <summary>
        /// Used for height rules: the layout line is clipped to each connected element's width
        /// zone, and the array line is re-oriented so the array starts at that connected element.
        /// </summary>
        private IEnumerable<PointDetailInsertion>
            ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(Line layoutLine,
                Line arrayLine)
        {
            IEnumerable<ConnectionData> connections =
                _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);
            //We limit layout line in order to between 0 and element width/Depth
            var limiter = new LayoutAndArrayLinesLimiter(_doc);
            List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine =
                limiter.LimitLayoutToConnectedWidthZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));
            var layoutPoints = new List<PointDetailInsertion>();
            // Each connection gets its own array line, so elements connected from different sides
            // are arrayed away from their own connection.
            foreach (var connection in connectionsWithLimitedLayoutLine)
            {
                //We limit array toward connected element 
                Line connectedArrayLine = limiter.ReverseArrayLineToBeFromConnectedElement(arrayLine, connection.Connection);
                IEnumerable<PointDetailInsertion> points = LayoutPoints(connection.Lines.LayoutLine, connection.Connection);
                foreach (var point in points)
                {
                    // Flag and start rotation are set on the point before it is arrayed, so they
                    // are already on the point that GetArrayedPoints copies.
                    point.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    point.Rotation = _rule.XAxis.StartLayoutRotate;
                    layoutPoints.AddRange(GetArrayedPoints(point, connection.Lines.LayoutLine, connectedArrayLine));
                }
            }
            return layoutPoints;
        }
        /// <summary>
        /// Lays out points on each connection's clipped layout line, moved to the connection point,
        /// and then arrays every point along the same unclipped array line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutThenArray(Line arrayLine,
            List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine)
        {
            var layoutPoints = new List<PointDetailInsertion>();
            foreach (var connection in connectionsWithLimitedLayoutLine)
            {
                foreach (var point in LayoutPoints(connection.Lines.LayoutLine, connection.Connection))
                {
                    point.DoNotPlaceDetailInPointIfAnotherDetailExists =
                        _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    point.Rotation = _rule.XAxis.StartLayoutRotate;
                    layoutPoints.AddRange(GetArrayedPoints(point, connection.Lines.LayoutLine, arrayLine));
                }
            }
            return layoutPoints;
        }

        /// <summary>
        /// Used for side rules and for height rules of type XCHeightToConnectedWidth: the layout
        /// line is clipped to the connected width and the array line to the connected height.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(Line layoutLine, Line arrayLine)
        {
            IEnumerable<ConnectionData> connections =
                _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);
            //We limit layout line in order to between 0 and element width/Depth
            var limiter = new LayoutAndArrayLinesLimiter(_doc);
            List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine =
                limiter.LimitLayoutToConnectedWidthZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));
            var layoutPoints = new List<PointDetailInsertion>();
            foreach (var connection in connectionsWithLimitedLayoutLine)
            {
                //We limit array toward connected element
                Line connectedArrayLine = limiter.LimitArrayLineToConnectedHeightZone(arrayLine, connection.Connection);
                // A null result from the limiter means no array line is left for this connection,
                // so the connection adds no points.
                if (connectedArrayLine == null)
                    continue;
                foreach (var point in LayoutPoints(connection.Lines.LayoutLine, connection.Connection))
                {
                    point.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    point.Rotation = _rule.XAxis.StartLayoutRotate;
                    layoutPoints.AddRange(GetArrayedPoints(point, connection.Lines.LayoutLine, connectedArrayLine));
                }
            }
            return layoutPoints;
        }

        /// <summary>
        /// Takes the document from the host's element; the other constructor lets a caller pass the
        /// document separately.
        /// </summary>
        public DetailsLayouter(ElementHost elementHost, SDRule rule, IIntersectionsFinder intersectionsFinder,
            IConnectionFinder connectionFinder) : this(elementHost, rule, elementHost.Element.Document,
            intersectionsFinder, connectionFinder)
        {
        }

        /// <summary>
        /// The cached settings are references to the rule's own sub-objects, so writing
        /// _layoutSettings.LayoutDirection also changes _rule.XAxis.LayoutDirection.
        /// </summary>
        public DetailsLayouter(ElementHostBase elementHostBase, SDRule rule, Document doc, IIntersectionsFinder intersectionsFinder,
            IConnectionFinder connectionFinder)
        {
            _elementHostBase = elementHostBase;
            _rule = rule;
            _layoutSettings = _rule.XAxis;
            _arraySettings = _rule.YAxis;
            _connectionSettings = _rule.ConnTypeSettings;
            _intersectionsFinder = intersectionsFinder;
            _connectionFinder = connectionFinder;
            _doc = doc;
        }

        /// <summary>
        /// Tests run in a fixed order and the first match wins. An invalid connection type gives a
        /// plain arrayed layout. InboundParallelConnected ties points to a parallel element. An end
        /// or other connection direction uses connected-element data. Any other valid type except
        /// RotatedConnected goes to intersection-based searches. A category whose integer value is
        /// -1 skips every branch that needs a category.
        /// </summary>
        public IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine)
        {
            if (!_connectionSettings.ConnectionType.IsValidConnection())
            {
                return ArrayLayoutPoints(layoutLine, arrayLine);
            }

            if (_connectionSettings.ConnectionType == ConnectionType.InboundParallelConnected)
            {
                return ArrayLayoutPointsWhereHasParallelConnected(layoutLine, arrayLine);
            }

            // End directions are tested before the general IsConnection test, so an end direction
            // never reaches ArrayLayoutConnectionPoints through this method.
            if (_connectionSettings.ConnectionDirection.IsEndConnection() && (int)_connectionSettings.Category != -1)
            {
                return ArrayLayoutEndConnectionPoints(layoutLine, arrayLine);
    
            }

            if (_connectionSettings.ConnectionDirection.IsConnection() && (int)_connectionSettings.Category != -1)
            {
                return ArrayLayoutConnectionPoints(layoutLine, arrayLine);
                    
            }

            if (_connectionSettings.ConnectionType.IsValidConnection() &&
                _connectionSettings.ConnectionType != ConnectionType.RotatedConnected && (int)_connectionSettings.Category != -1)
            {
                if (_connectionSettings.ConnectionType == ConnectionType.CategoryArroundIntersections)
                {
                    return ArrayLayoutWithArroundIntersections(layoutLine, arrayLine);
                }

                // Floors, roofs and non-intersection connection types look up a connection at each
                // point. All other categories use plane intersections along the host's length
                // curve instead, and the given layout line is not used there.
                if (_pointBasedCategories.Contains(_connectionSettings.Category) ||
                    _connectionSettings.ConnectionType.IsNonIntersectionConnectionType())
                {
                    return ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(layoutLine, arrayLine);
                }

                return ArrayedIntersectionPoints(_elementHostBase.LengthCurve, arrayLine);
            }

            return new List<PointDetailInsertion>();
        }

        /// <summary>
        /// A missing or zero-length array line yields only the lines laid out along layoutLine.
        /// When the X axis is rotated 90 degrees, the two lines swap roles, so the array line is
        /// laid out and copied along the layout line.
        /// </summary>
        public IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine)
        {
            if(arrayLine == null || arrayLine.ApproximateLength.IsDoublesEqual(0))
                return LayoutLines(layoutLine);
            else if(_layoutSettings.IsRotated90Degrees)
            {
                return ArrayLayoutLines(arrayLine, layoutLine);
            }
            else
            {
                return ArrayLayoutLines(layoutLine, arrayLine);
            }
            
        }

        /// <summary>
        /// Uses whatever LayoutDirection the X-axis settings hold at the time of the call;
        /// ArrayLayoutEndConnectionPoints relies on this while it temporarily changes that value.
        /// </summary>
        public IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine)
        {
            return GetDetailLayouts(layoutLine, _layoutSettings.LayoutDirection);
        }

        /// <summary>
        /// For each arrayed copy of the location line and each searching direction, projects the
        /// copy onto the host faces that the line is not on the far side of, then lays out points
        /// on the projection that GetFarestLine picks and keeps only the points that pass the face
        /// tests in GetPointsOnFace.
        /// </summary>
        public IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine,
            Location searchingDirection)
        {
            IEnumerable<Line> arrayedLayouts = GetArrayedLayouts(locationLine, arrayLine);
            IEnumerable<XYZ> searchingDirs = _elementHostBase.GetFaceSearchingDirections(searchingDirection, _rule);
            List<FaceAndTransfom> faces = _elementHostBase.AllFaces;
            var returnResult = new List<PointDetailInsertion>();
            foreach (Line layoutLine in arrayedLayouts)
            {
                foreach(XYZ searchingDir in searchingDirs)
                {
                    IEnumerable<Line> aboveFaceLines = GetLinesOnAboveFaces(faces, layoutLine, searchingDir);
                    Line farestLine = layoutLine.GetFarestLine(aboveFaceLines);

                    returnResult.AddRange(GetPointsOnFace(farestLine, _rule.ConnTypeSettings.ConnectionDirection,
                        searchingDirection));
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Copies the layout line along the array line first, then lays out points on every copy,
        /// so the result holds one row of points per array position.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPoints(Line layoutLine, Line arrayLine)
        {
            IEnumerable<Line> arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);
            return LayoutPoints(arrayedLayouts);
        }

        /// <summary>
        /// Produces one set of points per connection end. The arrayed lines are computed once,
        /// before the loop, because they depend only on the Y-axis settings, and are reused for
        /// every end.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutEndConnectionPoints(Line layoutLine, Line arrayLine)
        {
            IEnumerable<Line> arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);

            IEnumerable<EndConnectionData> allEndLayouts = GetConnectionEndLayouts(_layoutSettings, _connectionSettings);
            // GetConnectionEndLayouts returns null when the rule is not set up for connection
            // ends, and that gives no points here.
            if(allEndLayouts == null)
                return Enumerable.Empty<PointDetailInsertion>();
            var layoutPoins = new List<PointDetailInsertion>();

            foreach(EndConnectionData endLayout in allEndLayouts)
            {
                // For an end-point rule, an explicit layout direction overrides the end reported
                // by the connection finder, so every end is laid out from the same side.
                if(_rule.IsEndPointRule() && _layoutSettings.LayoutDirection != LayoutDirection.ConnectionEnds)
                {
                    endLayout.ConnectionEnd = _layoutSettings.LayoutDirection;
                }
                var oldLayoutDirection = _layoutSettings.LayoutDirection;
                // LayoutPoints below reaches GetDetailLayouts, which reads this shared direction,
                // so the points start from this connection end. ConnectionEnd must have a value at
                // this point.
                _layoutSettings.LayoutDirection = endLayout.ConnectionEnd.Value;
                
                foreach(PointDetailInsertion p in LayoutPoints(arrayedLayouts))
                {
                    p.Rotation = _rule.XAxis.StartLayoutRotate;
                    p.DefaultSearchingDirection = endLayout.SearchingDirection;
                    p.DefaultSearchingDistance = _elementHostBase.FaceSearchingDistance;
                    p.DoNotPlaceDetailInPointIfAnotherDetailExists =
                        _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    
                    // An id of -1 leaves the point without a connected element.
                    if(endLayout.ConnectToElementId != -1)
                    {
                        p.ConnectToElement = new ConnectionToElement(_doc.GetElement(new ElementId(endLayout.ConnectToElementId)), ElementConnectionType.ByHost);
                    }
                    // Every end-connection point is marked as a butt join, together with the end
                    // index and direction reported for that end.
                    p.HostConnectionEndData = new DetailsHostEndPointConnectionData { ConnectedEndIndex = endLayout.ConnectedEndIndex, IsButtJoin = true, DirectionFromIntersectionToConnectedElement = endLayout.DirectionFromIntersectionToConnectedElement};
                    layoutPoins.Add(p);
                }
                // Restores the direction so the next end and later callers see the rule's own
                // setting again.
                _layoutSettings.LayoutDirection = oldLayoutDirection;
            }
            return layoutPoins;
        }

        /// <summary>
        /// Handles perimeter hosts: each perimeter segment is a layout line and gets its own array
        /// line. The host must implement IPerimeterMeasurable, otherwise the cast throws.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPointsOnPerimeter()
        {
            var host = (IPerimeterMeasurable) _elementHostBase;
            IEnumerable<Line> layoutLines = host.GetPerimeterLines();
            //Move height line to the center of each layout line
            IEnumerable<Line> arrayLines =
                layoutLines.Select(l => _elementHostBase.HeightCurve.MoveLine(Common.ExtensionMethods.LineExtensions.GetCenter(l) - _elementHostBase.Center));
            return layoutLines.Zip(arrayLines, (l, a) => new { layout = l, array = a, points = ArrayLayoutPoints(l, a) })
                .SelectMany(a =>
                {
                    a.points.ForEachExt(p =>
                    {
                        // The cross product of the segment and array directions is normal to the
                        // strip they span, and it becomes each point's default searching
                        // direction.
                        p.DefaultSearchingDirection = a.layout.Direction.CrossProduct(a.array.Direction);
                    });
                    return a.points;
                }).Select(ps => ps);
        }

        private IEnumerable<Line> ArrayLayoutLines(Line layoutLine, Line arrayLine)
        {
            IEnumerable<Line> arrayedLayouts = GetArrayedLayouts(layoutLine, arrayLine);
            return LayoutLines(arrayedLayouts);
        }

        /// <summary>
        /// Concatenates the points laid out on each line in order, giving one DetailsLayout pass
        /// per line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<Line> layoutLines)
        {
            var layoutDetails = new List<PointDetailInsertion>();
            foreach(Line l in layoutLines)
            {
                IEnumerable<PointDetailInsertion> points = LayoutPoints(l);
                layoutDetails.AddRange(points);
            }

            return layoutDetails;
        }

        /// <summary>
        /// Lays out the same line once for every connection, each time moved to that connection's
        /// point.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, IEnumerable<ConnectionData> locations)
        {
            foreach(var c in locations)
            {
                foreach(var p in LayoutPoints(layoutLine, c))
                {
                    yield return p;
                }
            }
        }

        /// <summary>
        /// Moves the layout line so its center sits on the connection point, lays out points on the
        /// moved line and attaches the connected element and the end and direction data of the
        /// connection. As an iterator, it rebuilds these objects each time it is enumerated.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, ConnectionData connection)
        {
            XYZ originalLocation = layoutLine.GetCenter();
            Line moveToConnectionLine = layoutLine.MoveLine(connection.Point - originalLocation);
            foreach(var p in LayoutPoints(moveToConnectionLine))
            {
                p.ConnectToElement =
                        new ConnectionToElement(_doc.GetElement(new ElementId(connection.ConnectToElementId)),
                            ElementConnectionType.ByHost);
                p.SearchingDirection = connection.ConnectionDirection;
                p.ConnectedElementDirectionFromConnection = connection.ConnectedElementDirectionFromConnection;
                p.HostConnectionEndData = new DetailsHostEndPointConnectionData { ConnectedEndIndex = connection.ConnectedEndIndex, ConnectedEndIndexForWritingStartEnd = connection.ConnectedEndIndexForWritingStartEnd, OtherConnectedElementEndIndex = connection.OtherConnectedElementEndIndex, DirectionFromIntersectionToConnectedElement = connection.DirectionFromIntersectionToConnectedElementByMainElementVectors, ConnectionType = connection.ConnectionType};
                yield return p;
            }
        }

        /// <summary>
        /// Concatenates the lines laid out on each input line in order.
        /// </summary>
        private IEnumerable<Line> LayoutLines(IEnumerable<Line> layoutLines)
        {
            var layouts = new List<Line>();
            foreach (Line l in layoutLines)
            {
                IEnumerable<Line> lines = LayoutLines(l);
                layouts.AddRange(lines);
            }

            return layouts;
        }

        /// <summary>
        /// Lays out one line using the current X-axis direction, through the public
        /// GetDetailLayouts.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine)
        {
            return DetailsLayout.LayoutPoints(GetDetailLayouts(layoutLine));
        }

        /// <summary>
        /// Curves get no points; the method always returns an empty sequence.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPointForCurve(Curve layoutCurve)
        {
            return Enumerable.Empty<PointDetailInsertion>();
        }

        /// <summary>
        /// Passes the reverse of the line's direction to DetailsLayout.LayoutLines together with
        /// the layouts built for the rule's current X-axis direction.
        /// </summary>
        private IEnumerable<Line> LayoutLines(Line layoutLine)
        {
            return DetailsLayout.LayoutLines(GetDetailLayouts(layoutLine, _rule.XAxis.LayoutDirection), -layoutLine.Direction);
        }

        /// <summary>
        /// Turns one line into DetailsLayout descriptions for the given direction. Spacing, count,
        /// side offset and rotation start from the X-axis settings, and each case then sets the
        /// start point, direction and offset. Any exception is swallowed, and because the single
        /// Add comes last, a failure returns an empty list.
        /// </summary>
        private IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine, LayoutDirection layoutDirection)
        {
            XYZ start = null;
            XYZ direction = null;
            double offsetDistance = 0;
            double spacing = _layoutSettings.FixedMaximalDistance;
            int total = _layoutSettings.FixedNumberInteger;
            double layoutMove = _layoutSettings.SideOffset;
            double rotation = 0;
            var result = new List<DetailsLayout>();
            try
            {
                switch (layoutDirection)
                {
                    // With RelativeToLength, spacing becomes a fraction of the line length; for
                    // example, 0.25 on a 12-unit line gives a spacing of 3.
                    case LayoutDirection.Center:
                        if (_layoutSettings.LayoutRule == LayoutRule.RelativeToLength)
                            spacing = _layoutSettings.RelativeToLength * layoutLine.ApproximateLength;

                        direction = layoutLine.Direction;
                        rotation = _layoutSettings.StartLayoutRotate;
                        // total/2 is integer division. For total 4 and spacing 1, start is the
                        // projected gravity point minus 2 steps, and the next line adds half a
                        // step for even counts, giving −1.5, so points fall at −1.5, −0.5, 0.5 and
                        // 1.5. For total 3, start is −1 with no half step.
                        start = layoutLine.Project(_elementHostBase.GetGravityPoint()).XYZPoint -
                                total/2*spacing*direction;
                        start += (1 - total%2)*0.5*spacing*direction;
                        break;
                    case LayoutDirection.ArrayFaceCenter:
                    case LayoutDirection.ArrayLineCenter:
                        direction = layoutLine.Direction;
                        rotation = _layoutSettings.StartLayoutRotate;
                        start = layoutLine.GetCenter() - total/2*spacing*direction;
                        // Line-based rules always step back an extra half spacing, whatever the
                        // parity; with total 3 and spacing 1, start is 1.5 before the center
                        // instead of 1.
                        if(_rule is LineBasedRule)
                        {
                            start -= 0.5*spacing*direction;
                        }
                        else
                        {
                            start += (1 - total % 2) * 0.5 * spacing * direction;
                        }
                        break;
                    case LayoutDirection.Start:
                        direction = layoutLine.Direction;
                        rotation = _layoutSettings.StartLayoutRotate;
                        start = layoutLine.GetEndPoint(0);
                        offsetDistance = _layoutSettings.GetStartOffsetDistance(layoutLine);
                        if(_layoutSettings.LayoutRule == LayoutRule.FixedMaxDistance)
                        {
                            // With FixedMaxDistance, the count is however many spacings fit after
                            // the start offset, plus one. For a 10-unit line, offset 1 and spacing
                            // 2, the distance is 9, floor(4.5) is 4, and 5 points result.
                            total = (int)Math.Floor((layoutLine.GetEndPoint(0) + layoutLine.Direction * offsetDistance).DistanceTo(layoutLine.GetEndPoint(1)) / spacing) + 1;
                        }
                        break;
                    case LayoutDirection.End:
                        // Runs backwards from the end point and uses the end rotation and end
                        // offset, mirroring the Start case.
                        direction = -layoutLine.Direction;
                        rotation = _layoutSettings.EndLayoutRotate;
                        start = layoutLine.GetEndPoint(1);
                        offsetDistance = _layoutSettings.GetEndOffsetDistance(layoutLine);
                        if (_layoutSettings.LayoutRule == LayoutRule.FixedMaxDistance)
                        {
                            total = (int)Math.Floor((layoutLine.GetEndPoint(1) - layoutLine.Direction * offsetDistance).DistanceTo(layoutLine.GetEndPoint(0)) / spacing) + 1;
                        }
                        break;
                    case LayoutDirection.StartEnd:
                        // StartEnd is built from both ends at once and returns early, so the
                        // single-layout Add below is skipped.
                        result.AddRange(GetStartEndDetailLayout(_layoutSettings.LayoutRule, layoutLine, null,
                            total, spacing, layoutMove,
                            _layoutSettings.GetStartOffsetDistance(layoutLine),
                            _layoutSettings.GetEndOffsetDistance(layoutLine), true));
                        return result;
                }

                // Directions with no case here leave start and direction null when they reach the
                // constructor.
                result.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, start, direction, total, spacing, layoutMove, offsetDistance, rotation));
            }
            catch
            {
                // ignored
            }
            return result;
        }

        private IEnumerable<DetailsLayoutOnCurve> GetDetailLayoutsForCurve(Curve layoutCurve, LayoutDirection layoutDirection)
        {
            return Enumerable.Empty<DetailsLayoutOnCurve>();
        }

        /// <summary>
        /// Y-axis counterpart of GetDetailLayouts that builds the array positions. The rotation is
        /// always 0, and the side offset comes from the host's GetOldSideOffset. Start and End keep
        /// the configured count, without the FixedMaxDistance recount used for the X axis.
        /// </summary>
        private IEnumerable<DetailsLayout> GetDetailArrays(Line arrayLine, Line layoutLine, LayoutDirection arrayDirection)
        {
            XYZ start = null;
            XYZ direction = null;
            double offsetDistance = 0;
            double spacing = _arraySettings.YFixedMaximalDistance;
            int total = _arraySettings.YFixedNumberInteger;
            double layoutMove = _elementHostBase.GetOldSideOffset(_rule.XAxis.Location, _rule.YAxis.YSideOffset);
            
            
            var result = new List<DetailsLayout>();
            try
            {
                switch (arrayDirection)
                {
                    case LayoutDirection.Center:
                        if (_arraySettings.YLayoutRule == LayoutRule.RelativeToLength)
                            spacing = _arraySettings.RelativeToLength * arrayLine.ApproximateLength;

                        direction = arrayLine.Direction;
                        // Center uses the gravity point itself, not a projection onto the array
                        // line, with the same parity rule as the X-axis Center case.
                        start = _elementHostBase.GetGravityPoint() - total/2*spacing*direction;
                        start += (1 - total % 2) * 0.5 * spacing * direction;
                        break;
                    case LayoutDirection.ArrayFaceCenter:
                        direction = arrayLine.Direction;
                        // ArrayFaceCenter centers the array on the layout line's center.
                        start = layoutLine.GetCenter() - total/2*spacing*direction;
                        start += (1 - total % 2) * 0.5 * spacing * direction;
                        break;
                    case LayoutDirection.Start:
                        direction = arrayLine.Direction;
                        start = arrayLine.GetEndPoint(0);
                        offsetDistance = _arraySettings.YStartOffset;
                        break;
                    case LayoutDirection.End:
                        direction = -arrayLine.Direction;
                        start = arrayLine.GetEndPoint(1);
                        offsetDistance = _arraySettings.YEndOffset;
                        break;
                    case LayoutDirection.StartEnd:
                        // The array line is passed in the layoutLine slot, so inside
                        // GetStartEndDetailLayout the names are swapped relative to this method.
                        result.AddRange(GetStartEndDetailLayout(_arraySettings.YLayoutRule, arrayLine, layoutLine,
                            total, spacing, layoutMove, _arraySettings.YStartOffset, _arraySettings.YEndOffset, false));
                        return result;
                }

                result.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, start, direction, total, spacing, layoutMove,
                    offsetDistance, 0));
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Builds a layout between the two ends after trimming them by the start and end offsets.
        /// The isLayout flag tells X-axis calls from Y-axis calls, which matters only for
        /// OptimalSpacing. Rotations always come from the X-axis settings.
        /// </summary>
        private IEnumerable<DetailsLayout> GetStartEndDetailLayout(LayoutRule layoutRule, Line layoutLine, Line arrayLine, int total,
            double spacing, double layoutMove, double startOffset, double endOffset, bool isLayout)
        {
            XYZ start = layoutLine.GetEndPoint(0) + layoutLine.Direction * startOffset;
            XYZ end = layoutLine.GetEndPoint(1) - layoutLine.Direction * endOffset;
            Line line;
            // When the offsets meet, a 0.02-long line is built around the point, because
            // Line.CreateBound rejects zero-length and very short lines.
            if (start.IsAlmostEqualTo(end))
            {
                line = Line.CreateBound(start - layoutLine.Direction*0.01, end + layoutLine.Direction*0.01);
            }
            else
            {
                line = Line.CreateBound(start, end);
            }
            var result = new List<DetailsLayout>();
            switch (layoutRule)
            {
                case LayoutRule.FixedNumber:
                    // Points span the whole trimmed line: 4 points on 9 units gives spacing 3. A
                    // count of 0 or 1 uses the full length as the spacing.
                    double sp = total <= 1 ?  line.Length : line.Length / (total - 1);

                    result.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, start, end, total, sp, layoutMove, 0, 0,
                        _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));
                    break;
                case LayoutRule.OptimalSpacing:
                    if (isLayout)
                    {
                        // Two separate layouts, one from each end, each with its own offsets; they
                        // are built from the untrimmed line passed in.
                        result.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.Start));
                        result.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.End));
                    }
                    else
                    {
                        // Called with GetDetailArrays' own parameter order, and because of the
                        // swap described at its call site, the original array line and layout line
                        // are back in their first roles.
                        result.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.Start));
                        result.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.End));
                    }
                    break;
                case LayoutRule.MinimalSpacing:
                    // Spacing is treated as a maximum and shrunk to fit evenly: 10 units with
                    // spacing 3 gives 4 gaps of 2.5 and 5 points.
                    var count = (int)Math.Ceiling(line.Length / spacing);
                    double realSpacing = line.Length / count;
                    result.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, start, end, count + 1, realSpacing, layoutMove, 0, 0,
                        _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));
                    break;
                case LayoutRule.FixedMaxDistance:
                    // Spacing is kept exactly and any remainder is left at the end: 10 units with
                    // spacing 3 gives 4 points, with 1 unit left over.
                    var fixedTotal = (int)Math.Floor(line.Length / spacing) + 1;
                    result.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, start, end, fixedTotal, spacing, layoutMove, 0, 0,
                        _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Centers the array line on the layout line's center, lays out array positions along it,
        /// and returns one copy of the layout line for each position. A copy is moved along the
        /// array direction by that position's signed distance from the center, so positions at −1
        /// and +1 give two copies on either side of the original.
        /// </summary>
        private IEnumerable<Line> GetArrayedLayouts(Line layoutLine, Line arrayLine)
        {
            XYZ basePoint = layoutLine.GetCenter();
            XYZ arrayLineCenter = arrayLine.GetCenter();
            Line moveArrayLine = arrayLine.MoveLine(basePoint - arrayLineCenter);
            IEnumerable<PointDetailInsertion> layoutedPoints =
                DetailsLayout.LayoutPoints(GetDetailArrays(moveArrayLine, layoutLine, _arraySettings.YLayoutDirection).ToList());
            var lines = new List<Line>();
            foreach(PointDetailInsertion point in layoutedPoints)
            {
                lines.Add(layoutLine.MoveLine(basePoint.GetDistanceInVerctorWithSign(point.LayoutLocation, arrayLine.Direction)* arrayLine.Direction));
            }
            return lines;
        }

        private IEnumerable<PointDetailInsertion> GetArrayedPoints(PointDetailInsertion layoutedPoint, Line locationLine,
            Line arrayLine)
        {
            return GetArrayedPoints(new List<PointDetailInsertion> { layoutedPoint }, locationLine, arrayLine);
        }

        private IEnumerable<PointDetailInsertion> GetArrayedPoints(
            IEnumerable<PointDetailInsertion> layoutedPoints, Line locationLine, Line arrayLine)
        {
            return GetArrayedPoints(layoutedPoints, locationLine, arrayLine, 0);
        }

        /// <summary>
        /// Moves the layout line along its own direction by sideOffset, arrays the moved line, and
        /// translates a copy of every input point by the offset from the original line's start to
        /// each copy's start. Because the start is taken before the side shift, the move includes
        /// the side offset: with sideOffset 0.5 and an array step of 2, the vector is 0.5 along the
        /// layout plus 2 along the array.
        /// </summary>
        private IEnumerable<PointDetailInsertion> GetArrayedPoints(IEnumerable<PointDetailInsertion> layoutedPoints,
            Line layoutLine, Line arrayLine, double sideOffset)
        {
            XYZ startLayoutLine = layoutLine.GetEndPoint(0);
            //Move layout line to sideoffset
            Line moveSideOffset = layoutLine.MoveLine(sideOffset * layoutLine.Direction);
            IEnumerable<Line> arrayedLayouts = GetArrayedLayouts(moveSideOffset, arrayLine);
            var arrayedPoints = new List<PointDetailInsertion>();
            foreach (Line arrayedLayout in arrayedLayouts)
            {
                XYZ moveVector = arrayedLayout.GetEndPoint(0) - startLayoutLine;
                IEnumerable<PointDetailInsertion> movedPonits = layoutedPoints.Select(di =>
                {
                    // Each array position gets a new copy, so the input points are never moved
                    // themselves, and Translation records how far the copy was moved.
                    var detail = (PointDetailInsertion)di.GetCopy();
                    detail.SetLayoutLocation(di.LayoutLocation + moveVector);
                    detail.Translation = moveVector;
                    return detail;
                });
                arrayedPoints.AddRange(movedPonits);
            }
            return arrayedPoints;
        }

        /// <summary>
        /// Finds one connection for the whole host before laying out, unlike the per-point search,
        /// so every point shares the same element, transform and validator. No connection found
        /// means no points.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutWithConnection(Line layoutLine, Line arrayLine)
        {
            Tuple<Element, Transform, ICPlaceOnHostSideValidator> connectTuple =
                _intersectionsFinder.FindConnection();
            if(connectTuple == null)
                return Enumerable.Empty<PointDetailInsertion>();
            IEnumerable<PointDetailInsertion> points = ArrayLayoutPoints(layoutLine, arrayLine);
            points.ForEachExt(p =>
            {
                p.ConnectToElement = new ConnectionToElement(connectTuple.Item1, ElementConnectionType.Standard)
                {
                    Transform = connectTuple.Item2
                };
                p.PlaceOnHostSideValidator = connectTuple.Item3;
            });
            return points.Where(p => p.ConnectToElement.ConnectTo != null).Where(p =>
                p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, _elementHostBase, _connectionSettings,
                    _elementHostBase.LengthCurve?.Direction));

        }

        /// <summary>
        /// Each intersection with a surrounding element carries its own point and layout line, and
        /// that point alone is arrayed along the shared array line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutWithArroundIntersections(Line layoutLine, Line arrayLine)
        {
            IEnumerable<InsertInfo> intersections = _intersectionsFinder.FindIntersectionsWithArroundElements();
            var points = new List<PointDetailInsertion>();
            foreach (InsertInfo i in intersections)
            {
                points.AddRange(GetArrayedPoints(i.Insertion, i.LayoutLine, arrayLine));
            }
            return points;
        }

        /// <summary>
        /// Creates one point at each plane intersection, ordered by the tuple's fifth value
        /// ascending, with the start rotation and the intersected element as its connection.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayedIntersectionPoints(Line lengthLine, Line arrayLine)
        {
            IOrderedEnumerable<Tuple<XYZ, Element, Transform, ICPlaceOnHostSideValidator, double>> orderedIntersections = _intersectionsFinder.FindIntersectionsOnPlane().OrderBy(x => x.Item5);
            var layoutPoints = new List<PointDetailInsertion>();
            foreach (Tuple<XYZ, Element, Transform, ICPlaceOnHostSideValidator, double> i in orderedIntersections)
            {
                layoutPoints.Add(new PointDetailInsertion(i.Item1, _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists)
                {
                    Rotation = _layoutSettings.StartLayoutRotate,
                    ConnectToElement =
                        new ConnectionToElement(i.Item2, ElementConnectionType.ByHost) { Transform = i.Item3 },
                    PlaceOnHostSideValidator = i.Item4
                });
            }
            // Intersection types that are point based keep the raw intersection points; all others
            // are arrayed with the X-axis side offset and then filtered against the connected
            // element using the face searching direction.
            if(_connectionSettings.ConnectionType.IsConnectedByIntersectionPointBased())
            {
                return layoutPoints;
            }
            else
            {
                return GetArrayedPoints(layoutPoints, lengthLine, arrayLine, _layoutSettings.SideOffset).Where(p =>
                    p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation,
                        _elementHostBase.GetFaceSearchingDirection(_connectionSettings.ConnectionDirection),
                        _connectionSettings, _elementHostBase.LengthCurve?.Direction));
            }
        }

        /// <summary>
        /// Lays out the plain array only when at least one parallel element was found; every point
        /// is then tied to the first one found, with its transform. As an iterator, the finder runs
        /// only when the result is enumerated.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPointsWhereHasParallelConnected(Line layoutLine, Line arrayLine)
        {
            IEnumerable<Tuple<Element, Line,XYZ, Line, Transform>> parallelBelowOrAbove = _intersectionsFinder.FindParallelBelowOrAbove();
            if(parallelBelowOrAbove.Any())
            {
                foreach (var p in ArrayLayoutPoints(layoutLine, arrayLine))
                {
                    p.ConnectToElement = new ConnectionToElement(parallelBelowOrAbove.First().Item1, ElementConnectionType.ByHost)
                    {
                        Transform = parallelBelowOrAbove.First().Item5
                    };
                    yield return p;
                }
            }
        }

        /// <summary>
        /// Keeps the points laid out on a face line that pass face tests. It first finds points
        /// lying on a host face, then the points from which a short ray along the searching vector,
        /// up to the maximal searching distance, crosses no host face.
        /// </summary>
        private IEnumerable<PointDetailInsertion> GetPointsOnFace(Line lineOnFace,
            ConnectionDirection connectionDirection, Location searchingDirection)
        {
            
            IEnumerable<PointDetailInsertion> points = LayoutPoints(lineOnFace);
            IEnumerable<FaceAndTransfom> allFaces = _elementHostBase.AllFaces;
            XYZ searchingVector = _elementHostBase.GetFaceSearchingDirection(connectionDirection, searchingDirection) *
                                 _rule.ConnTypeSettings.MaximalSearchingDistance;
            List<XYZ> pointsOnIntersectingFaces =
                GetPointsOnFaces(allFaces, points.Select(di => di.LayoutLocation)).ToList();
            List<XYZ> pointsOnfaces =
                GetPointsOnFaces(allFaces, pointsOnIntersectingFaces, searchingVector).ToList();


            // Own-face and projection directions decide on the host faces alone.
            if(connectionDirection == ConnectionDirection.OwnFaceByIntersectingFace ||
               connectionDirection == ConnectionDirection.IntersectingFaceByProjection ||
               connectionDirection == ConnectionDirection.OwnFaceByProjection)
            {
                return points.Where(di => pointsOnfaces.Any(p => p == di.LayoutLocation));
            }
            if(connectionDirection == ConnectionDirection.IntersectingFaceByOppositeDirection)
            {
                // The opposite-direction mode reverses the ray only for the test against
                // surrounding elements; the host-face result above has already been computed.
                searchingVector = -searchingVector;
            }

            // Surrounding elements come from the host's bounding box, and their points go through
            // the same on-face and clear-ray tests.
            List<FaceAndTransfom> otherFaces = _elementHostBase.GetElementsInBoundingBox().GetFacesAndTransformAll();
            List<XYZ> otherFacePoints = GetPointsOnFaces(otherFaces, pointsOnIntersectingFaces).ToList();
            otherFacePoints = GetPointsOnFaces(otherFaces, otherFacePoints, searchingVector).ToList();
            if(connectionDirection == ConnectionDirection.IntersectingFaceByOppositeDirectionCross ||
               connectionDirection == ConnectionDirection.IntersectingFaceByProjectionCross)
            {
                return points.Where(di => otherFacePoints.Any(p => p == di.LayoutLocation));
            }


            var pointsOnOwnOtherFace = new List<XYZ>();
            pointsOnOwnOtherFace.AddRange(pointsOnfaces);
            pointsOnOwnOtherFace.AddRange(otherFacePoints);

            // With no point on a surrounding element, the combined list is just the host-face
            // result.
            if(otherFacePoints.Count == 0)
            {
                
                return points.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));
            }

            // Otherwise keeps points that occur more than once in the combined list, such as a
            // point that passed both the host test and the surrounding-element test.
            pointsOnOwnOtherFace = pointsOnOwnOtherFace.GroupBy(p => p).Where(p => p.Count() > 1).SelectMany(p => p).ToList();

            return points.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));
        }

        /// <summary>
        /// Collects every face of the element with its transform, passing true to the collector,
        /// and keeps the points that lie on any of them.
        /// </summary>
        private IEnumerable<XYZ> GetPointsOnFaces(Element element, IEnumerable<XYZ> points)
        {
            List<FaceAndTransfom> faces = element.GetFacesAndTransformAll(true);
            return GetPointsOnFaces(faces, points);
        }
        /// <summary>
        /// Keeps each point for which at least one face reports it lies on that face; with no
        /// faces, the result is empty.
        /// </summary>
        private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points)
        {
            var pointsOnFaces = new List<XYZ>();
            if(faces.Count() == 0)
                return pointsOnFaces;

            foreach(XYZ point in points)
            {
                if(faces.ToList().GetFacesOnPoint(point).Count > 0)
                {
                    pointsOnFaces.Add(point);
                }
            }
            return pointsOnFaces;
        }

        /// <summary>
        /// Keeps the points whose ray along searchingVector crosses no face. The ray starts 0.01
        /// along the vector, so the face a point already sits on does not count as a crossing.
        /// </summary>
        private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points,
            XYZ searchingVector)
        {
            var pointsOnFaces = new List<XYZ>();
            foreach (XYZ point in points)
            {
                Line line = Line.CreateBound(point + searchingVector.Normalize() * 0.01, point + searchingVector);
                if(!IsIntersectingFaces(faces, line))
                {
                    pointsOnFaces.Add(point);
                }
            }
            return pointsOnFaces;
        }

        /// <summary>
        /// For each face the line is not on the far side of, projects the line onto a plane through
        /// the face origin normal to direction. When the face contains the projection, the
        /// projected line is yielded once for every face in the list that it intersects, so the
        /// same line can appear several times.
        /// </summary>
        private IEnumerable<Line> GetLinesOnAboveFaces(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            XYZ lineCenter = line.GetCenter();
            foreach(FaceAndTransfom face in faces)
            {
                Plane projectionPlane = direction.NewPlane(face.GetOrigin());
                Line projectedLine = projectionPlane.LineProjectationOnPlane(line);
                // Only faces where the plane test does not report 1 for the line's center are
                // used.
                if(projectionPlane.PointSideOfPlane(lineCenter) != 1)
                {
                    if(face.Intersect(projectedLine) == SetComparisonResult.Subset)
                    {
                        foreach(FaceAndTransfom f in faces)
                        {
                            List<XYZ> intersections = f.GetIntersections(projectedLine);
                            if(intersections != null && intersections.Count > 0)
                            {
                                yield return projectedLine;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only an actual crossing counts: Disjoint means no contact, and Subset means the segment
        /// lies within the face, so neither one blocks.
        /// </summary>
        private bool IsIntersectingFaces(IEnumerable<FaceAndTransfom> faces,  Line line)
        {
            foreach (FaceAndTransfom face in faces)
            {
                switch(face.Intersect(line))
                {
                    case SetComparisonResult.Disjoint:
                        break;
                    case SetComparisonResult.Subset:
                        break;
                    default:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Connection ends are fetched only when the layout direction is ConnectionEnds, or the
        /// connection type is horizontal with an end direction (&amp;&amp; binds before ||).
        /// Otherwise the result is null, which the caller turns into no points.
        /// </summary>
        private IEnumerable<EndConnectionData> GetConnectionEndLayouts(XAxisSettings layoutSettings,
            ConnTypeSettings connectionSettings)
        {
            IEnumerable<EndConnectionData> ends =  null;

            if (layoutSettings.LayoutDirection == LayoutDirection.ConnectionEnds ||
                connectionSettings.ConnectionType.IsHorizontal() && connectionSettings.ConnectionDirection.IsEndConnection())
            {
                return _connectionFinder.GetConnectionEnds(connectionSettings.ConnectionDirection);
            }

            return ends;
        }
    }
}
