using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// Cuts layout and array lines down to the zone of a connected element: the part of the line that the
    /// element's width or height line spans.
    /// </summary>
    public class LayoutAndArrayLinesLimiter
    {
        private readonly Document _doc;

        public LayoutAndArrayLinesLimiter(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Connections whose element spans no part of the layout line are left out.
        /// </summary>
        public List<ConnectionDataAndLines> LimitLayoutToConnectedWidthZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines)
        {
            return LimitLayout(connections, lines, h => h.WidthCurve);
        }

        public List<ConnectionDataAndLines> LimitLayoutToConnectedHeightZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines)
        {
            return LimitLayout(connections, lines, h => h.HeightCurve);
        }

        /// <summary>
        /// Null when the connected element's height spans no part of the array line.
        /// </summary>
        public Line LimitArrayLineToConnectedHeightZone(Line arrayLine, ConnectionData connection)
        {
            var host = GetConnectedHost(connection);
            return host == null ? null : Limit(arrayLine, host.HeightCurve);
        }

        /// <summary>
        /// The array line, turned to start at its end nearer the connection point.
        /// </summary>
        public Line ReverseArrayLineToBeFromConnectedElement(Line arrayLine, ConnectionData connection)
        {
            if (arrayLine.GetEndPoint(1).DistanceTo(connection.Point) < arrayLine.GetEndPoint(0).DistanceTo(connection.Point))
            {
                return Line.CreateBound(arrayLine.GetEndPoint(1), arrayLine.GetEndPoint(0));
            }

            return arrayLine;
        }

        private List<ConnectionDataAndLines> LimitLayout(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines,
            Func<ElementHost, Line> zone)
        {
            var result = new List<ConnectionDataAndLines>();
            foreach (var connection in connections)
            {
                var host = GetConnectedHost(connection);
                var layoutLine = host == null ? null : Limit(lines.LayoutLine, zone(host));
                if (layoutLine != null)
                {
                    result.Add(new ConnectionDataAndLines(connection, new LayoutAndArrayLines(layoutLine, lines.ArrayLine)));
                }
            }

            return result;
        }

        private ElementHost GetConnectedHost(ConnectionData connection)
        {
            var element = _doc.GetElement(new ElementId(connection.ConnectToElementId));
            return element == null ? null : ElementHost.GetObjectHost(element);
        }

        /// <summary>
        /// The part of the line between the projections of the zone line's ends onto it, or null.
        /// </summary>
        private static Line Limit(Line line, Line zone)
        {
            if (line == null || zone == null)
            {
                return null;
            }

            XYZ start = line.GetEndPoint(0);
            double t0 = (zone.GetEndPoint(0) - start).DotProduct(line.Direction);
            double t1 = (zone.GetEndPoint(1) - start).DotProduct(line.Direction);
            double from = Math.Max(0, Math.Min(t0, t1));
            double to = Math.Min(line.Length, Math.Max(t0, t1));
            if (to - from < 1e-6)
            {
                return null;
            }

            return Line.CreateBound(start + line.Direction * from, start + line.Direction * to);
        }
    }
}
