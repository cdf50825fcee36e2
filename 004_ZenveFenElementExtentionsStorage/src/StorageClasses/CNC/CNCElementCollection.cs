using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// A frame as a CNC export takes it: its host, the document, the export's settings and the
    /// commands that the configuration gives for each operation.
    /// </summary>
    public class CNCElementCollection
    {
        public Element ParentElement;

        public DocumentContainer _docHolder;

        public CncExportFileFormat exportFileFormat;

        /// <summary>The configured command for an operation; null when none is configured.</summary>
        public Func<CncCommand, CncCommandInfo> GetCncCommandInfo;

        /// <summary>The machine the export is for.</summary>
        public CncType CncExportType;

        public TypeOfCncExport CncExportDestination;

        /// <summary>How many screws a connection counts for.</summary>
        public double ScrewCountCoeficient = 1;

        /// <summary>Whether members meeting end to end on one line count as connected.</summary>
        public Func<bool> IncludeEndToEndOnSameLineConnection;

        /// <summary>The frame's up direction, against which members are labelled.</summary>
        public XYZ UpDirection = XYZ.BasisZ;

        protected Func<CNCElement, string, string> _elementIdentityFormater;

        protected Func<Element, string, string, string> _fileNameFormater;

        public CNCElementCollection()
        {
        }

        public CNCElementCollection(Element parentElement)
        {
            ParentElement = parentElement;
        }

        public CNCElementCollection(Element parentElement, Func<CNCElement, string, string> elementIdentityFormater, Func<Element, string, string, string> fileNameFormater)
            : this(parentElement)
        {
            _elementIdentityFormater = elementIdentityFormater;
            _fileNameFormater = fileNameFormater;
        }

        public string FM_SortMark => GetFM_SortMark(ParentElement);

        /// <summary>The export's machine as the members' "CNC Type" parameter names it.</summary>
        public string GetCncExportTypeAsString()
        {
            return CncExportType.ToString();
        }

        /// <summary>
        /// The direction in which the host's members are read, left to right: that of its location
        /// line; null for a host without one.
        /// </summary>
        public static XYZ GetLeftToRightVectorOfParentElement(Element parentElement)
        {
            return parentElement?.GetVectorOfElementLocationCurve();
        }

        /// <summary>
        /// The sort mark given to the element (its "FM SortMark"); with instanceOrType, its type's
        /// when the element itself has no such parameter.
        /// </summary>
        public static string GetFM_SortMark(Element element, bool instanceOrType = false)
        {
            return instanceOrType ? ParameterValue(element, "FM SortMark") : element.GetParameterValueString("FM SortMark");
        }

        public static string Get_FMSortMark(Element element)
        {
            return GetFM_SortMark(element);
        }

        /// <summary>The element's "CNC Part Name", instance or type.</summary>
        public static string GetCNCPartName(Element element)
        {
            return ParameterValue(element, "CNC Part Name");
        }

        /// <summary>The element's CNC part name; its id when it has none.</summary>
        public static string GetCNCPartNameOrId(Element element)
        {
            return OrId(GetCNCPartName(element), element);
        }

        /// <summary>The element's "CNC Part Number", instance or type.</summary>
        public static string GetCNCPartNumber(Element element)
        {
            return ParameterValue(element, "CNC Part Number");
        }

        /// <summary>The element's CNC part number; its id when it has none.</summary>
        public static string GetCNCPartNumberOrId(Element element)
        {
            return OrId(GetCNCPartNumber(element), element);
        }

        /// <summary>The element's mark; its id when it has none.</summary>
        public static string GetMarkOrId(Element element)
        {
            return OrId(element.GetMark(), element);
        }

        /// <summary>
        /// The member's label against the frame's left-to-right direction: "INVERTED" when its
        /// face points the frame's way (or the vectors can't be had), else "NORMAL"; the other one
        /// with isInverse.
        /// </summary>
        public string GetLabel(CNCElement member, XYZ leftToRightVector, bool isInverse)
        {
            bool inverted = true;
            try
            {
                var vecO = leftToRightVector.CrossProduct(UpDirection);
                var vecOfE = member.InstanceElement.GetVectorOfElementLocationLine().CrossProduct(member.InstanceElement.FacingOrientation).Negate();
                inverted = vecOfE.IsVectorsEqual(vecO);
            }
            catch
            {
            }
            return inverted != isInverse ? "INVERTED" : "NORMAL";
        }

        /// <summary>
        /// The log with its connected members: the structural framing members whose boxes meet
        /// the log's and that cross its line; with includeEndToEndOnSameLine also those that lie
        /// on its line, end to end with it. Each gets the member type and, as its point, the place
        /// on the log's lengthened line nearest to it. Members parallel to the log beside it (the
        /// logs above and below) are not connected.
        /// </summary>
        public static CNCElement CollectConnectedElementsForLog(Element frameHost, CNCElementType memberType, CNCElement log,
            bool includeEndToEndOnSameLine)
        {
            if (log?.InstanceElement == null)
            {
                return log;
            }
            if (log.LenghtenedLine == null)
            {
                log.CollectLengheningData(false, true);
            }
            var logLine = log.LenghtenedLine;
            var box = log.InstanceElement.get_BoundingBox(null);
            if (logLine == null || box == null)
            {
                return log;
            }
            log.ParentElement = log.ParentElement ?? frameHost;
            log.ConnectedElements = new List<CNCElement>();
            var members = new FilteredElementCollector(log.InstanceElement.Document)
                .OfClass(typeof(FamilyInstance))
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), 0.01))
                .Cast<FamilyInstance>()
                .Where(x => x.Id != log.InstanceElement.Id);
            foreach (var member in members)
            {
                if (!(member.GetLocationCurveCurve() is Line memberLine) || !memberLine.IsBound)
                {
                    continue;
                }
                XYZ point;
                if (memberLine.Direction.CrossProduct(logLine.Direction).IsZeroLength())
                {
                    bool onSameLine = LineThrough(logLine).Distance(memberLine.GetEndPoint(0)) < 0.01;
                    if (!includeEndToEndOnSameLine || !onSameLine)
                    {
                        continue;
                    }
                    var nearestEnd = new[] { memberLine.GetEndPoint(0), memberLine.GetEndPoint(1) }
                        .OrderBy(x => logLine.Distance(x)).First();
                    point = LineThrough(logLine).Project(nearestEnd).XYZPoint;
                }
                else
                {
                    point = NearestPointOnFirstLine(logLine, memberLine);
                }
                log.ConnectedElements.Add(new CNCElement(member, memberLine) { MemberType = memberType, PointOfInstance = point });
            }
            return log;
        }

        private static Line LineThrough(Line line)
        {
            return Line.CreateUnbound(line.GetEndPoint(0), line.Direction);
        }

        /// <summary>The point of the first (unbound) line nearest to the second, not parallel, line.</summary>
        private static XYZ NearestPointOnFirstLine(Line first, Line second)
        {
            XYZ u = first.Direction;
            XYZ v = second.Direction;
            XYZ w = first.GetEndPoint(0) - second.GetEndPoint(0);
            double b = u.DotProduct(v);
            double d = u.DotProduct(w);
            double e = v.DotProduct(w);
            double denominator = u.DotProduct(u) * v.DotProduct(v) - b * b;
            double s = (b * e - v.DotProduct(v) * d) / denominator;
            return first.GetEndPoint(0) + u * s;
        }

        private static string ParameterValue(Element element, string name)
        {
            var parameter = element.GetParameter_InstanceOrType(name);
            if (parameter == null)
            {
                return null;
            }
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        private static string OrId(string value, Element element)
        {
            return string.IsNullOrWhiteSpace(value) ? element.Id.IntegerValue.ToString() : value;
        }
    }
}
