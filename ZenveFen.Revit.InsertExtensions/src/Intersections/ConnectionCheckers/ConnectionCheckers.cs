using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Model.Base;

namespace ZenveFen.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    /// <summary>
    /// The tolerances of the joins: how near an end a point counts as at that end (half the host's
    /// cross size), and the ends of a line that lie on another.
    /// </summary>
    internal static class JoinGeometry
    {
        public static double EndTolerance(ElementHost host)
        {
            return Math.Max(host.WidthCurve.Length, host.HeightCurve.Length) / 2 + 1e-6;
        }

        public static bool IsNearEnd(Line line, XYZ point, double tolerance)
        {
            return line.GetEndPoint(0).DistanceTo(point) <= tolerance || line.GetEndPoint(1).DistanceTo(point) <= tolerance;
        }

        /// <summary>
        /// The end of the other line that lies on the main line, or null.
        /// </summary>
        public static XYZ OtherEndOnMain(Line mainLine, Line otherLine)
        {
            return otherLine.GetEnds().FirstOrDefault(mainLine.IsPointInLine);
        }
    }

    /// <summary>
    /// The main element's end lies on the other element's line.
    /// </summary>
    public class EndConnectionChecker : IButtConnectionChecker
    {
        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host)
        {
            return otherLine.IsPointInLine(connectionPoint);
        }
    }

    /// <summary>
    /// A butt join of the wrapped kind at one end of the main element (0: start, 1: end).
    /// </summary>
    public class EndConnectionStartEndChecker : IButtConnectionChecker
    {
        private readonly IButtConnectionChecker _checker;
        private readonly int _endIndex;

        public EndConnectionStartEndChecker(IButtConnectionChecker checker, int endIndex)
        {
            _checker = checker;
            _endIndex = endIndex;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host)
        {
            return connectionPoint.IsAlmostEqualTo(mainLine.GetEndPoint(_endIndex)) &&
                   _checker.HasConnectionForUnjoined(mainLine, otherLine, connectionPoint, host);
        }
    }

    public class LButtStartEndChecker : EndConnectionStartEndChecker
    {
        public LButtStartEndChecker(IButtConnectionChecker checker, int endIndex) : base(checker, endIndex)
        {
        }
    }

    public class TButtStartEndChecker : EndConnectionStartEndChecker
    {
        public TButtStartEndChecker(IButtConnectionChecker checker, int endIndex) : base(checker, endIndex)
        {
        }
    }

    /// <summary>
    /// An L corner where the main element butts: its end lies on the other line at that line's end.
    /// </summary>
    public class LButtConnectionChecker : IButtConnectionChecker
    {
        private readonly IButtConnectionChecker _endConnection;
        private readonly ElementHost _host;

        public LButtConnectionChecker(IButtConnectionChecker endConnection, ElementHost host)
        {
            _endConnection = endConnection;
            _host = host;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host)
        {
            return _endConnection.HasConnectionForUnjoined(mainLine, otherLine, connectionPoint, host) &&
                   JoinGeometry.IsNearEnd(otherLine, connectionPoint, JoinGeometry.EndTolerance(_host));
        }
    }

    /// <summary>
    /// A T where the main element butts into the side of the other: an end join that is no L corner.
    /// </summary>
    public class TButtConnectionChecker : IButtConnectionChecker
    {
        private readonly IConnectionChecker _tConnection;
        private readonly IButtConnectionChecker _lButtConnection;
        private readonly IButtConnectionChecker _endConnection;

        public TButtConnectionChecker(IConnectionChecker tConnection, IButtConnectionChecker lButtConnection, IButtConnectionChecker endConnection)
        {
            _tConnection = tConnection;
            _lButtConnection = lButtConnection;
            _endConnection = endConnection;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host)
        {
            return _endConnection.HasConnectionForUnjoined(mainLine, otherLine, connectionPoint, host) &&
                   !_lButtConnection.HasConnectionForUnjoined(mainLine, otherLine, connectionPoint, host);
        }
    }

    /// <summary>
    /// For a point-based host: a T-butt join of an element that runs along the given direction.
    /// </summary>
    public class ColumnTButtConnectionChecker : IButtConnectionChecker
    {
        private readonly XYZ _direction;
        private readonly IButtConnectionChecker _checker;

        public ColumnTButtConnectionChecker(XYZ direction, IButtConnectionChecker checker)
        {
            _direction = direction;
            _checker = checker;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host)
        {
            return VectorUtils.AreParallel(otherLine.Direction, _direction) &&
                   _checker.HasConnectionForUnjoined(mainLine, otherLine, connectionPoint, host);
        }
    }

    /// <summary>
    /// An L corner where the other element butts: its end lies on the main line at the main line's end.
    /// </summary>
    public class LConnectionChecker : IConnectionChecker
    {
        private readonly IButtConnectionChecker _lButtConnection;
        private readonly IButtConnectionChecker _endConnection;
        private readonly ElementHost _host;

        public LConnectionChecker(IButtConnectionChecker lButtConnection, IButtConnectionChecker endConnection, ElementHost host)
        {
            _lButtConnection = lButtConnection;
            _endConnection = endConnection;
            _host = host;
        }

        public bool HasConnection(Line mainLine, Line otherLine)
        {
            XYZ end = JoinGeometry.OtherEndOnMain(mainLine, otherLine);
            return end != null && JoinGeometry.IsNearEnd(mainLine, end, JoinGeometry.EndTolerance(_host));
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other)
        {
            return HasConnection(mainLine, otherLine);
        }
    }

    /// <summary>
    /// An L join at one end of the main element (0: start, 1: end).
    /// </summary>
    public class EndConnectionLConnectionChecker : IConnectionChecker
    {
        private readonly IConnectionChecker _lConnection;
        private readonly int _endIndex;

        public EndConnectionLConnectionChecker(IConnectionChecker lConnection, int endIndex)
        {
            _lConnection = lConnection;
            _endIndex = endIndex;
        }

        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return _lConnection.HasConnection(mainLine, otherLine) &&
                   mainLine.CloserEndToPoint(JoinGeometry.OtherEndOnMain(mainLine, otherLine)) == _endIndex;
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other)
        {
            return HasConnection(mainLine, otherLine);
        }
    }

    /// <summary>
    /// For a point-based host: the other element's end lies anywhere on the main line.
    /// </summary>
    public class EndLConnectionChecker : IConnectionChecker
    {
        private readonly IButtConnectionChecker _endConnection;
        private readonly ElementHost _host;

        public EndLConnectionChecker(IButtConnectionChecker endConnection, ElementHost host)
        {
            _endConnection = endConnection;
            _host = host;
        }

        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return JoinGeometry.OtherEndOnMain(mainLine, otherLine) != null;
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other)
        {
            return HasConnection(mainLine, otherLine);
        }
    }

    /// <summary>
    /// A T where the other element butts into the side of the main one: an end of the other line on the
    /// main line that is no L corner.
    /// </summary>
    public class TConnectionChecker : IConnectionChecker
    {
        private readonly IConnectionChecker _lConnection;

        public TConnectionChecker(IConnectionChecker lConnection)
        {
            _lConnection = lConnection;
        }

        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return JoinGeometry.OtherEndOnMain(mainLine, otherLine) != null && !_lConnection.HasConnection(mainLine, otherLine);
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other)
        {
            return HasConnection(mainLine, otherLine);
        }
    }

    /// <summary>
    /// No join.
    /// </summary>
    public class EmptyConnectionChecker : IConnectionChecker
    {
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return false;
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other)
        {
            return false;
        }
    }
}
