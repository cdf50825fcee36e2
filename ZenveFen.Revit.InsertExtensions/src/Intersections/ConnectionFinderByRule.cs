/*
 * Finds the elements next to a host element that match one rule's connection settings, and reports
 * them either as end connections or as typed T/L connections. Both public searches follow the same
 * path. They gather nearby candidates, reduce each one to a straight location line, and then
 * decide whether it is joined to the main line or within the search gap. A chain of connection
 * checkers, built once in Initialize, then tests the pair. Results are built, shaped by the
 * injected direction provider and update callback, and finally passed through the injected filter
 * delegates, whose output is returned.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.MaterialUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.Models;
using ZenveFen.Revit.InsertExtensions.Intersections.ConnectionCheckers;
using ZenveFen.Revit.InsertExtensions.Model;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.InsertExtensions.Intersections
{
    /// <summary>
    /// Найти элемнты прилегающие к указанному 
    /// </summary>
    public partial class ConnectionFinderByRule : IConnectionFinder
    {
        /// <summary>
        /// These fields are assigned in the constructor and read by every search;
        /// _connectionSettings and _xAxisSettings are taken from the rule.
        /// </summary>
        private readonly ElementHost _elementHost;
        private readonly SDRule _rule;
        private readonly ConnTypeSettings _connectionSettings;
        private readonly XAxisSettings _xAxisSettings;
        /// <summary>
        /// These are the final filters for end-point and typed connections; whatever list they
        /// return replaces the collected results.
        /// </summary>
        private readonly Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> _onEndPointConnectionsFoundFilterConnections;
        private readonly Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> _onConnectionsFoundFilterConnections;
        private readonly IConnectionFinder _lFinder;
        /// <summary>
        /// Takes the main line, the other line, the main end point and the host, and returns a
        /// search direction; GetConnectedElements keeps the side normal when it returns null or
        /// throws.
        /// </summary>
        private readonly Func<Line, Line, XYZ, ElementHost, XYZ> _directionProvider;
        /// <summary>
        /// Receives the end results, side vectors grouped by main end index (0 or 1), and the
        /// host's searching directions, so other connections can adjust the end results.
        /// </summary>
        private readonly Action<IEnumerable<EndConnectionData>, Dictionary<int, List<VectorWithStart>>, HashSet<XYZ>> _updateConnectionDataByOtherConnections;
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        /// <summary>
        /// The checker chain, wired together in Initialize; several checkers wrap others, so
        /// construction order matters.
        /// </summary>
        private IButtConnectionChecker _endConnection;
        private IButtConnectionChecker _endConnectionStart;
        private IButtConnectionChecker _endConnectionEnd;
        private IButtConnectionChecker _tButtConnection;
        private IButtConnectionChecker _tButtStartConnection;
        private IButtConnectionChecker _tButtEndConnection;
        private IButtConnectionChecker _lButtConnection;
        private IButtConnectionChecker _lButtStartConnection;
        private IButtConnectionChecker _lButtEndConnection;
        private IConnectionChecker _tConnection;
        private IConnectionChecker _lConnection;
        private IConnectionChecker _lConnectionStart;
        private IConnectionChecker _lConnectionEnd;
        private IConnectionChecker _emptyConnection;
        private ZenveFen.Revit.InsertExtensions.Intersections.IntersectionFinders.EndConnectionFilter _endConnectionFilter;
        /// <summary>
        /// Null means no restriction; otherwise connection side normals must be parallel to this
        /// axis to be accepted.
        /// </summary>
        private XYZ _validConnectionVectorAnySide;


        /// <summary>
        /// The optional lFinder is consulted only by HasConnectionOnDirectionsOther.
        /// </summary>
        public ConnectionFinderByRule(ElementHost elementHost,
                                      SDRule rule,
                                      Func<Line, Line, XYZ, ElementHost, XYZ> directionProvider,
                                      Action<IEnumerable<EndConnectionData>, Dictionary<int, List<VectorWithStart>>, HashSet<XYZ>> updateConnectionDataByOtherConnections,
                                      Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> onEndPointConnectionsFoundFilterConnection,
                                      Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> onConnectionsFoundFilterConnection,
                                      IConnectionFinder lFinder = null)
        {
            _elementHost = elementHost;
            _rule = rule;
            _connectionSettings = rule.ConnTypeSettings;
            _xAxisSettings = rule.XAxis;
            _directionProvider = directionProvider;
            _updateConnectionDataByOtherConnections = updateConnectionDataByOtherConnections;
            _pointEqualityComparer = new ZenveFen.Revit.InsertExtensions.Common.EqualityComparers.PointEqualityComparer();
            // Initialize reads _elementHost and _xAxisSettings, so it must run after they are
            // assigned above.
            Initialize();
            _onEndPointConnectionsFoundFilterConnections = onEndPointConnectionsFoundFilterConnection;
            _onConnectionsFoundFilterConnections = onConnectionsFoundFilterConnection;
            _lFinder = lFinder;
            // This must run after _rule and _elementHost are set, because the method reads the
            // fields rather than its parameters.
            _validConnectionVectorAnySide = GetValidConnectionDirectionAnySide(_rule, _elementHost);
            // The filter receives this instance last, after every field it might read is assigned.
            _endConnectionFilter = new ZenveFen.Revit.InsertExtensions.Intersections.IntersectionFinders.EndConnectionFilter(this);
        }

        /// <summary>
        /// Picks one host axis that a connection side must be parallel to. End rules use the length
        /// axis, side rules the width axis, and any other rule the height axis. Hosts that are
        /// neither columns nor structural framing return null, which disables the check.
        /// </summary>
        private XYZ GetValidConnectionDirectionAnySide(SDRule rule, ElementHost elementHost)
        {
            if (elementHost is StrColumnHost || elementHost is StructuralFramingHost)
            {
                if (_rule.IsEndRule())
                {
                    return _elementHost.LengthCurve.Direction;
                }
                else if (_rule.IsSideRule())
                {
                    return _elementHost.WidthCurve.Direction;
                }
                else
                {
                    return _elementHost.HeightCurve.Direction;
                }
            }
            return null;
        }

        public IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connection)
        {
            // LtStartButt_LeftRightPoint and LtEndButt_LeftRightPoint reuse the L start and L end
            // checkers and are reported as LStart or LEnd; any other value throws.
            switch (connection)
            {
                case ConnectionDirection.TConnection:
                    {
                        return GetConnectedElements(_tConnection, ConnectionDirection.TConnection);
                    }

                case ConnectionDirection.LConnection:
                    {
                        return GetConnectedElements(_lConnection, ConnectionDirection.LConnection);
                    }

                case ConnectionDirection.LStart:
                case ConnectionDirection.LtStartButt_LeftRightPoint:
                    {
                        return GetConnectedElements(_lConnectionStart, ConnectionDirection.LStart);
                    }

                case ConnectionDirection.LEnd:
                case ConnectionDirection.LtEndButt_LeftRightPoint:
                    {
                        return GetConnectedElements(_lConnectionEnd, ConnectionDirection.LEnd);
                    }

                default:
                    {
                        throw new InvalidOperationException("Invalid connection value " + connection.ToString());
                    }
            }
        }

        private Line GetMainElementLocationLineForConnectionAnalysis()
        {
            return GetMainElementLocationLineForConnectionAnalysis(_elementHost);
        }

        /// <summary>
        /// Columns are analysed along their height curve, so connections are found along the
        /// vertical axis; all other hosts use their location line.
        /// </summary>
        public static Line GetMainElementLocationLineForConnectionAnalysis(ElementHost mainElement)
        {
            if (mainElement is StrColumnHost)
            {
                return mainElement.HeightCurve;
            }
            else
            {
                return mainElement.GetLocationLine();
            }
        }

        /// <summary>
        /// Returns true at the first direction that yields at least one end connection; an empty
        /// array gives false.
        /// </summary>
        public bool HasConnectionOnDirections(params ConnectionDirection[] connectionDirections)
        {
            return connectionDirections.Any(connectionDirection => GetConnectionEnds(connectionDirection).Any());
        }

        /// <summary>
        /// Uses the separate finder when one was supplied, otherwise this finder's own T/L search;
        /// any exception from either path is swallowed and reported as false.
        /// </summary>
        public bool HasConnectionOnDirectionsOther(params ConnectionDirection[] connectionDirections)
        {
            try
            {
                if (_lFinder != null)
                {
                    return connectionDirections.Any(connectionDirection => _lFinder.GetConnectedElements(connectionDirection).Any());
                }
                else
                {
                    return HasTOrLConnections(connectionDirections);
                }
            }
            catch
            { }

            return false;
        }

        public bool HasTOrLConnections(ConnectionDirection[] connectionDirections)
        {
            return connectionDirections.Any(connectionDirection => GetConnectedElements(connectionDirection).Any());
        }

        /// <summary>
        /// For each candidate element this either accepts a line whose end lies on the main line,
        /// or extends a nearby perpendicular line up to the main line. It then asks the checker,
        /// records the contact point, the main end nearest to it and a search direction, and
        /// filters the list through the injected delegate.
        /// </summary>
        public IEnumerable<ConnectionData> GetConnectedElements(IConnectionChecker connectionChecker, ConnectionDirection connectionType)
        {
            Line mainElementLocationLine = GetMainElementLocationLineForConnectionAnalysis();

            var result          = new List<ConnectionData>();

            foreach (Element around in GetAroundElements(_connectionSettings))
            {
                Line locationLine = GetElementLocationLine(around);

                // Non-line curves and elements without a host yield null and are skipped.
                if (locationLine == null)
                {
                    continue;
                }

                {
                    // This branch is also taken when both ends lie on the main line, because
                    // IsLinesJoined reports collinear overlap as not joined; such a line has zero
                    // distance and is skipped below.
                    if (IsLinesJoined(mainElementLocationLine, locationLine) == false)
                    {
                        double minimalDistance = GetDistance(mainElementLocationLine, locationLine);

                        // A zero gap covers lines that cross or overlap the main line without
                        // ending on it. Otherwise the gap must be within the search distance.
                        // Example: with the main line from (0,0,0) to (10,0,0) and a line from
                        // (5,2,0) to (5,6,0), the gap is 2.
                        if (DoubleUtilities.IsDoublesEqual(minimalDistance, 0) || minimalDistance > _connectionSettings.MaximalSearchingDistance)
                            continue;
                        ;

                        // применяется для точек прилегающих перпендикулярно к основной, т.е. элемент не пересекается с основным, но находится в диапазоне указанного поиска
                        locationLine = LengthenLineForConnection(locationLine, mainElementLocationLine);
                        if (locationLine == null)
                            continue; // проверка линии не выходящей за пределы опорной

                    }

                    // The unjoined check is used for both cases, because a joined line already
                    // touches the main line and an unjoined one has just been extended to touch
                    // it.
                    if (connectionChecker.HasConnectionUnjoined(mainElementLocationLine, locationLine, around))
                    {
                        // Extends the main line toward the other line if needed, so the side test
                        // sees the two lines meet; if no extension applies, the original line is
                        // used.
                        Line mainElementLocationLineLengthened = LengthenLineForConnection(mainElementLocationLine, locationLine) ?? mainElementLocationLine;
                        VectorWithStart connectionDirection = GetSideOfConnection(mainElementLocationLineLengthened, locationLine, _elementHost);

                        // connectedEnd is 0 or 1, the main end nearest the projected contact
                        // point.
                        int connectedEnd = mainElementLocationLine.GetCurveEndIndexCloserToPoint(connectionDirection.Start);
                        XYZ searchDirection = connectionDirection.Direction;
                        try
                        {
                            // The provider may refine the direction; a null result or an exception
                            // leaves the side normal in place.
                            var directionCalculationResults = _directionProvider(mainElementLocationLine, locationLine, mainElementLocationLine.GetEndPoint(connectedEnd), _elementHost);
                            if (directionCalculationResults != null)
                            {
                                searchDirection = directionCalculationResults;
                            }
                        }
                        catch
                        { }

                        if (IsConnectionDirectionAllowed(connectionDirection))
                        {
                            var connectionData = new ConnectionData()
                            {
                                Point = connectionDirection.Start,
                                ConnectToElementId = around.Id.IntegerValue,
                                ConnectionDirection = _elementHost.GetLocationSearch(searchDirection, null, null),
                                ConnectedEndIndex = connectedEnd,
                                ConnectedEndIndexForWritingStartEnd = connectedEnd,
                                OtherConnectedElementEndIndex = locationLine.GetCurveEndIndexCloserToPoint(connectionDirection.Start),
                                ConnectionType = connectionType
                            };

                            // Butt connections keep the main end index for start/end writing and
                            // drop the other element's end index; other types do the reverse, so
                            // only one of the two indices is meaningful.
                            if (connectionType.IsButtConnection())
                            {
                                connectionData.OtherConnectedElementEndIndex = -1;
                            }
                            else
                            {
                                connectionData.ConnectedEndIndexForWritingStartEnd = -1;
                            }

                            //storing location of related elements endpoints to define suitability for variants (angle in end join for example). 
                            var endPointIndex = locationLine.GetCurveEndIndexCloserToPoint(connectionDirection.Start);
                            // (endPointIndex + 1) % 2 selects the far end (0 gives 1, 1 gives 0),
                            // so the vector runs from the contact along the connected element.
                            connectionData.ConnectedElementDirectionFromConnection = VectorUtils.GetVector(locationLine.GetEndPoint(endPointIndex), locationLine.GetEndPoint((endPointIndex + 1) % 2));
                            connectionData.DirectionFromIntersectionToConnectedElementByMainElementVectors = connectionDirection.Direction;

                            result.Add(connectionData);
                        }
                    }
                }
            }

            result = _onConnectionsFoundFilterConnections(result, _connectionSettings);

            return result;
        }

        /// <summary>
        /// A side normal passes when no axis is set or when it is parallel to the host axis chosen
        /// by the rule.
        /// </summary>
        private bool IsConnectionDirectionAllowed(VectorWithStart connectionDirection)
        {
            if (_validConnectionVectorAnySide == null)
            {
                return true;
            }
            else
            {
                return VectorUtils.AreParallel(connectionDirection.Direction, _validConnectionVectorAnySide);
            }
        }

        /// <summary>
        /// Tests both main ends against each nearby element. The butt checker produces
        /// EndConnectionData directly. The other checker only records side vectors per main end,
        /// and these are handed to the update callback before the final filter. Parallel elements
        /// are ignored unless allowParallel is true.
        /// </summary>
        public IEnumerable<EndConnectionData> GetConnectionEnds(IButtConnectionChecker buttConnectionChecker, IConnectionChecker otherConnectionChecker, bool allowParallel = false)
        {
            Line mainElementLocationLine = GetMainElementLocationLineForConnectionAnalysis();
            IEnumerable<int> mainEnds = new[] { 0, 1 };

            IEnumerable<Element> aroundElements = GetAroundElements(_connectionSettings);

            var connectionDatas = new Dictionary<int, List<VectorWithStart>>();

            var result = new List<EndConnectionData>();

            foreach (Element around in aroundElements)
            {
                Line locationLine = GetElementLocationLine(around);

                if (locationLine == null)
                {
                    continue;
                }

                {
                    Line mainElementLocationLineLengthened = mainElementLocationLine;
                    // The arguments are reversed compared with GetConnectedElements: here a join
                    // means exactly one main end lies on the other element's line.
                    bool isJoined = IsLinesJoined(locationLine, mainElementLocationLine);

                    if (isJoined == false)
                    {
                        double distance = GetDistance(mainElementLocationLine, locationLine);
                        // Unlike GetConnectedElements, a zero gap is not skipped here.
                        if (distance > _connectionSettings.MaximalSearchingDistance)
                            continue;
                        ;

                        // применяется для точек прилегающих перпендикулярно к основной, т.е. элемент не пересекается с основным, но находится в диапазоне указанного поиска
                        mainElementLocationLineLengthened = LengthenLineForConnection(mainElementLocationLine, locationLine) ?? LineUtils.LengthenLine(mainElementLocationLine, distance, distance);
                    }

                    // The parallel test uses the lengthened line, but its direction is the same as
                    // the original.
                    if (allowParallel == false && mainElementLocationLineLengthened.IsLinesParallel(locationLine))
                        continue;

                    foreach (int mainEnd in mainEnds)
                    {
                        {
                            XYZ connectionPointChecked = mainElementLocationLineLengthened.GetEndPoint(mainEnd);
                            // The checker is asked about each end of the lengthened main line, so
                            // an end that was extended to reach a nearby element can still count
                            // as a butt.
                            if (buttConnectionChecker.HasConnectionForUnjoined(mainElementLocationLineLengthened, locationLine, connectionPointChecked, _elementHost))
                            {
                                // The provider call is not guarded here, so an exception from it
                                // leaves this method.
                                result.Add(GetEndConnectionData(mainEnd, around.Id.IntegerValue, _directionProvider(mainElementLocationLineLengthened, locationLine, connectionPointChecked, _elementHost), mainElementLocationLineLengthened));
                            }
                        }

                        // Joined elements keep their own line; unjoined ones are extended to the
                        // main line, and a null result skips the side check for this end.
                        Line aroundElementLocationLineLengthened = isJoined ? locationLine : LengthenLineForConnection(locationLine, mainElementLocationLineLengthened);
                        if (aroundElementLocationLineLengthened != null)
                        {
                            if (isJoined ? otherConnectionChecker.HasConnection(mainElementLocationLine, locationLine) : otherConnectionChecker.HasConnectionUnjoined(mainElementLocationLine, aroundElementLocationLineLengthened, around))
                            {
                                // The contact is the other element's end lying on the main line;
                                // if end 0 is not on it, end 1 is assumed.
                                XYZ connectionPoint = mainElementLocationLineLengthened.IsPointInLine(aroundElementLocationLineLengthened.GetEndPoint(0)) ? aroundElementLocationLineLengthened.GetEndPoint(0) : aroundElementLocationLineLengthened.GetEndPoint(1);
                                int connectedCurveEnd = mainElementLocationLine.CloserEndToPoint(connectionPoint);

                                // The other-checker test gives the same answer for both main ends,
                                // so this match stores each element's side vector only once, under
                                // the end it actually touches.
                                if (connectedCurveEnd == mainEnd)
                                {
                                    if (!connectionDatas.ContainsKey(connectedCurveEnd))
                                    {
                                        connectionDatas.Add(connectedCurveEnd, new List<VectorWithStart>());
                                    }

                                    connectionDatas[connectedCurveEnd].Add(GetSideOfConnection(mainElementLocationLineLengthened, aroundElementLocationLineLengthened, _elementHost));
                                }
                            }
                        }
                    }
                }
            }

            // The host's searching directions are de-duplicated with the point comparer before
            // they reach the callback.
            HashSet<XYZ> searchingDirections = _elementHost.GetSearchingDirections(_xAxisSettings.Location).ToHashSetExt(_pointEqualityComparer);
            _updateConnectionDataByOtherConnections(result, connectionDatas, searchingDirections);

            result = _onEndPointConnectionsFoundFilterConnections(result, _connectionSettings);

            return result;
        }

        /// <summary>
        /// Returns a copy of lineToLengthen extended to where its infinite line crosses the
        /// infinite line of otherLine. It returns null when the bounded line already reaches
        /// otherLine's infinite line, or when the infinite lines do not meet, such as parallel or
        /// skew lines. Example: (5,2,0)-(5,6,0) against the X axis is extended to reach (5,0,0).
        /// </summary>
        private Line LengthenLineForConnection(Line lineToLengthen, Line otherLine)
        {
            Line lengthenedOtherLine = Line.CreateUnbound(otherLine.Origin, otherLine.Direction);
            Line lengthenedLine = Line.CreateUnbound(lineToLengthen.Origin, lineToLengthen.Direction);
            //Если исходная линия уже пересекается с другой линией - прерываем
            if (lineToLengthen.GetLinesIntersectionPoint(lengthenedOtherLine) != null)
            {
                return null;
            }

            XYZ intersectionPoint = lengthenedLine.GetLinesIntersectionPoint(lengthenedOtherLine);
            if (intersectionPoint == null)
            {
                return null;
            }
            return lineToLengthen.LengthenLineToPoint(intersectionPoint);
        }


        /// <summary>
        /// Only a line with exactly one end on the main line counts as joined, as in a T or L
        /// meeting; both ends on it means collinear overlap and returns false.
        /// </summary>
        private bool IsLinesJoined(Line mainLine, Line connectedLine)
        {
            // точки соединенного элемента
            XYZ joinCandidate0 = connectedLine.GetEndPoint(0);
            XYZ joinCandidate1 = connectedLine.GetEndPoint(1);

            bool isJoined_0 = mainLine.IsPointInLine(joinCandidate0);
            bool isJoined_1 = mainLine.IsPointInLine(joinCandidate1);

            if (isJoined_0 && isJoined_1)
            {
                return false; // all joined, parallels
            }
            else if (isJoined_0 || isJoined_1)
            {
                return true; // has connection
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Curve-located elements give their curve only when it is a Line, and null otherwise;
        /// other elements go through their host, and null is returned when no host is found.
        /// </summary>
        public static Line GetElementLocationLine(Element element)
        {
            if (element.Location is LocationCurve)
            {
                // MEP
                return element.Location as LocationCurve is LocationCurve ? (element.Location as LocationCurve).Curve as Line : null;
            }
            else
            {
                ElementHost aroundHost = ElementHost.GetObjectHost(element, false);

                if (aroundHost == null)
                {
                    return null;
                }
                else
                {
                    return aroundHost.GetLocationLine();
                }
            }
        }

        /// <summary>
        /// Projects both ends of the other line onto the main line and takes the smaller distance
        /// from the other line to those projections. A line that ends on or crosses the main line
        /// gives 0.
        /// </summary>
        private double GetDistance(Line mainLine, Line line)
        {
            XYZ endPoint1Projection = ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(0));
            XYZ endPoint2Projection = ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(1));

            return Math.Min(line.Distance(endPoint1Projection), line.Distance(endPoint2Projection));
        }

        /// <summary>
        /// Builds the side direction at the point where the other line meets the host. The touching
        /// end is projected onto the host length curve. A probe line runs from that point, nudged
        /// 1% toward the host centre, to the other line's far end, and the host returns the side
        /// plane it faces. The result is that plane's normal, starting at the projected point.
        /// </summary>
        private VectorWithStart GetSideOfConnection(Line mainLine, Line otherLine, ElementHost elementHost)
        {
            // If end 0 is not on the main line, end 1 is taken as the touching end; basePointIndex
            // is the other end (0 gives 1, 1 gives 0).
            int otherPointIndex = mainLine.IsPointInLine(otherLine.GetEndPoint(0)) ? 0 : 1;
            int basePointIndex = -otherPointIndex + 1;

            XYZ project = ProjectionUtils.GetPointProjected(elementHost.LengthCurve, otherLine.GetEndPoint(otherPointIndex));

            Line beLine = Line.CreateBound(project + (elementHost.Center - project) * 0.01
                                           , otherLine.GetEndPoint(basePointIndex));

            return new VectorWithStart(elementHost.GetSidePlane(beLine).Normal, project);
        }

        private IEnumerable<Element> GetAroundElements(ConnTypeSettings settings)
        {
            // Candidates come from the host's neighbourhood search by category and search
            // distance, and are then filtered by IntersectionsFinder against the settings.
            IEnumerable<Element> aroundElements = IntersectionsFinder.GetAroundElements(_elementHost.GetAroundElements(settings.Category, settings.MaximalSearchingDistance), _elementHost.Element.Document, settings);

            // For parts, the main element is cast to Part, so this branch expects a Part host. It
            // keeps only unsplit, non-excluded parts whose material equals the main part's
            // material.
            if (settings.Category == BuiltInCategory.OST_Parts)
            {
                Material mainMaterial = (_elementHost.Element as Part).GetPartMaterial();

                aroundElements = aroundElements.Where(x =>
                    !(x as Part).IsPartSplitted()
                    && !(x as Part).IsPartExcluded()
                    && mainMaterial.IsMaterialsEqual((x as Part).GetPartMaterial()));
            }


            // Structural framing hosts ignore neighbours with zero volume.
            if (_elementHost is StructuralFramingHost)
            {
                return aroundElements.Where(x => x.IsNonZeroVolume());
            }
            else
            {
                return aroundElements;
            }
        }

        /// <summary>
        /// End 0 maps to Backward and end 1 to Forward; the direction to the connected element is
        /// the negation of the curve vector taken from that end.
        /// </summary>
        private EndConnectionData GetEndConnectionData(int connectedEnd, int connectToElement, XYZ searchDirection, Line mainElementLocationLineForConnectionAnalysis)
        {
            return new EndConnectionData()
            {
                ConnectToElementId = connectToElement,
                SearchingDirection = searchDirection,
                ConnectedEndIndex = connectedEnd,
                ConnectionEnd = connectedEnd == 0 ? LayoutDirection.Backward : LayoutDirection.Forward,
                DirectionFromIntersectionToConnectedElement = mainElementLocationLineForConnectionAnalysis.GetVectorOfCurveFromEndPoint(connectedEnd).Negate()
            };
        }

        #region initialization

        /// <summary>
        /// Builds the checker chain from the basic end checker upward. The L-butt checker wraps the
        /// end checker, the L checker wraps both, and the T and T-butt checkers wrap these in turn.
        /// The start and end variants bind a wrapped checker to main end index 0 or 1.
        /// </summary>
        private void Initialize()
        {
            _endConnection = new EndConnectionChecker();
            _endConnectionStart = new EndConnectionStartEndChecker(_endConnection, 0);
            _endConnectionEnd = new EndConnectionStartEndChecker(_endConnection, 1);

            _lButtConnection = new LButtConnectionChecker(_endConnection, _elementHost);
            _lButtStartConnection = new LButtStartEndChecker(_lButtConnection, 0);
            _lButtEndConnection = new LButtStartEndChecker(_lButtConnection, 1);
            _lConnection = new LConnectionChecker(_lButtConnection, _endConnection, _elementHost);
            _lConnectionStart = new EndConnectionLConnectionChecker(_lConnection, 0);
            _lConnectionEnd = new EndConnectionLConnectionChecker(_lConnection, 1);

            // The T checker wraps the L checker built just above, so this line must follow it.
            _tConnection = new TConnectionChecker(_lConnection);

            _tButtConnection = new TButtConnectionChecker(_tConnection, _lButtConnection, _endConnection);
            _tButtStartConnection = new TButtStartEndChecker(_tButtConnection, 0);
            _tButtEndConnection = new TButtStartEndChecker(_tButtConnection, 1);

            _emptyConnection = new EmptyConnectionChecker();

            // Point-based hosts that are not columns replace the L checker and wrap the T-butt
            // checkers with the dimension line direction; each wrapper wraps its own T-butt
            // checker.
            if (_elementHost is PointBasedHost && _elementHost is StrColumnHost == false)
            {
                XYZ direction = _elementHost.GetDimensionLine(_xAxisSettings.Location).Direction;
                // Only _lConnection is replaced here; _lConnectionStart, _lConnectionEnd and
                // _tConnection keep the LConnectionChecker they were built with earlier.
                _lConnection = new EndLConnectionChecker(_endConnection, _elementHost);

                _tButtConnection = new ColumnTButtConnectionChecker(direction, _tButtConnection);
                _tButtStartConnection = new ColumnTButtConnectionChecker(direction, _tButtStartConnection);
                _tButtEndConnection = new ColumnTButtConnectionChecker(direction, _tButtEndConnection);
            }
        }

        #endregion
    }
}
