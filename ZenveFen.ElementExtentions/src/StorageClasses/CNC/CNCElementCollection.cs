using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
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
            if (log._lenghtenedLine == null)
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
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), BoxTolerance))
                .Cast<FamilyInstance>()
                .Where(x => x.Id != log.InstanceElement.Id);
            foreach (var member in members)
            {
                if (!(member.GetLocationCurveCurve() is Line memberLine) || !memberLine.IsBound)
                {
                    continue;
                }
                XYZ point = ConnectionPoint(logLine, memberLine, includeEndToEndOnSameLine);
                if (point == null)
                {
                    continue;
                }
                log.ConnectedElements.Add(new CNCElement(member, memberLine) { MemberType = memberType, PointOfInstance = point });
            }
            return log;
        }

        /// <summary>The unit the operations' distances are written in, as the commands were collected.</summary>
        protected DisplayUnitType _dutForExport = DisplayUnitType.DUT_MILLIMETERS;

        /// <summary>Takes a member with its connections into the frame's lists; a plain collection keeps none.</summary>
        public virtual void AddCalculatedMember(CNCElementType memberType, CNCElement member)
        {
        }

        /// <summary>
        /// Each member with the members of allMembers that it meets (their boxes touch, or, with
        /// IncludeEndToEndOnSameLineConnection, they lie end to end on its line) and the hosted
        /// elements that stand on it; each connected one with the point where it meets the member,
        /// how it meets it, and its own "CNC Command" as the operation it brings. The member then
        /// goes into the frame as memberType.
        /// </summary>
        public void CollectedConnectedMembersForFramingElements(List<FamilyInstance> hosted, List<CNCElement> allMembers, List<CNCElement> members,
            CNCElementType memberType = CNCElementType.CalculatedMapped)
        {
            var boxes = new Dictionary<ElementId, BoundingBoxXYZ>();
            BoundingBoxXYZ Box(FamilyInstance instance) =>
                boxes.TryGetValue(instance.Id, out var box) ? box : boxes[instance.Id] = instance.get_BoundingBox(null);
            foreach (var member in members)
            {
                member.ParentElement = member.ParentElement ?? ParentElement;
                member.ConnectedElements = new List<CNCElement>();
                if (member.CurveOfInstance is Line line)
                {
                    foreach (var other in allMembers.Where(x => x.InstanceElement.Id != member.InstanceElement.Id))
                    {
                        var connected = Connection(line, Box(member.InstanceElement), other.InstanceElement, other.CurveOfInstance as Line, Box(other.InstanceElement));
                        if (connected != null)
                        {
                            connected.MemberType = other.MemberType;
                            member.ConnectedElements.Add(connected);
                        }
                    }
                    foreach (var element in (hosted ?? new List<FamilyInstance>()).Where(x => x.Host?.Id == member.InstanceElement.Id))
                    {
                        var point = element.GetLocationPointPoint();
                        if (point != null)
                        {
                            member.ConnectedElements.Add(new CNCElement(element, element.GetLocationCurveCurve())
                            {
                                PointOfInstance = LineThrough(line).Project(point).XYZPoint,
                                TypeOfConnection = CncConnectionType.MIDDLE_TO_ENDPOINT,
                                ExternalCommandCode = ParameterValue(element, "CNC Command")
                            });
                        }
                    }
                }
                AddCalculatedMember(memberType, member);
            }
        }

        /// <summary>
        /// The logs, each with the members connected to it as CollectConnectedElementsForLog finds
        /// them and the operations they bring; each log then goes into the frame as memberType.
        /// </summary>
        public void CollectedConnectedMembersForFramingElements(List<CNCElement> members, CNCElementType memberType)
        {
            foreach (var member in members)
            {
                CollectConnectedElementsForLog(ParentElement, memberType, member, IncludeEndToEndOnSameLineConnection?.Invoke() ?? false);
                member.ConnectedElements?.ForEach(x => x.ExternalCommandCode = ParameterValue(x.InstanceElement, "CNC Command"));
                AddCalculatedMember(memberType, member);
            }
        }

        /// <summary>
        /// The other member connected to the member when their boxes touch: at the point of the
        /// member's line nearest to the other's, and how their ends meet (an end meets the other
        /// member when it lies in its box). Parallel members only end to end on one line, with
        /// IncludeEndToEndOnSameLineConnection.
        /// </summary>
        private CNCElement Connection(Line line, BoundingBoxXYZ box, FamilyInstance other, Line otherLine, BoundingBoxXYZ otherBox)
        {
            if (otherLine == null || box == null || otherBox == null || !BoxesMeet(box, otherBox))
            {
                return null;
            }
            XYZ point = ConnectionPoint(line, otherLine, IncludeEndToEndOnSameLineConnection?.Invoke() ?? false);
            if (point == null)
            {
                return null;
            }
            bool endInOther = EndInBox(line, otherBox);
            bool otherEndInMember = EndInBox(otherLine, box);
            return new CNCElement(other, otherLine)
            {
                PointOfInstance = point,
                TypeOfConnection = endInOther && otherEndInMember ? CncConnectionType.END_TO_END
                    : endInOther ? CncConnectionType.ENDPOINT_TO_MIDDLE
                    : otherEndInMember ? CncConnectionType.MIDDLE_TO_ENDPOINT
                    : CncConnectionType.MIDDLE_TO_MIDDLE,
                ExternalCommandCode = ParameterValue(other, "CNC Command")
            };
        }

        private const double BoxTolerance = 0.01;

        private static bool BoxesMeet(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            return new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), BoxTolerance);
        }

        private static bool EndInBox(Line line, BoundingBoxXYZ box)
        {
            var outline = new Outline(box.Min, box.Max);
            return outline.Contains(line.GetEndPoint(0), BoxTolerance) || outline.Contains(line.GetEndPoint(1), BoxTolerance);
        }

        /// <summary>
        /// The members' operations: at each connection, the operation the connected element brings,
        /// else the configured dimple (DimpleOrIndentOrHoleXy), at its distance from the member's
        /// (lengthened) start, in order along the member; a frame member's command line written in
        /// dut. With chamferEnds, a log is marked as needing the additional cut.
        /// </summary>
        public void CollectTrussFramingElementCommands<T>(List<T> members, DisplayUnitType dut, CNCElementType memberType = CNCElementType.Generic,
            bool chamferEnds = false) where T : CNCElement
        {
            _dutForExport = dut;
            var dimpleCode = GetCncCommandInfo?.Invoke(CncCommand.DimpleOrIndentOrHoleXy)?.CommandCode;
            foreach (var member in members)
            {
                member.RawCommandsAndDistances = new List<Tuple<double, string>>();
                if (member.CurveOfInstance is Line line)
                {
                    var start = line.GetEndPoint(0) - line.Direction * member.startLenght;
                    foreach (var connected in member.ConnectedElements.Where(x => x.PointOfInstance != null))
                    {
                        var code = string.IsNullOrWhiteSpace(connected.ExternalCommandCode) ? dimpleCode : connected.ExternalCommandCode;
                        if (!string.IsNullOrWhiteSpace(code))
                        {
                            member.RawCommandsAndDistances.Add(new Tuple<double, string>((connected.PointOfInstance - start).DotProduct(line.Direction), code));
                        }
                    }
                }
                member.RawCommandsAndDistances = member.RawCommandsAndDistances.OrderBy(x => x.Item1).ToList();
                if (member is WallFrameElement frameElement)
                {
                    frameElement.CommandsString = CommandsText(member);
                    frameElement.AdditionalCutNeeded = memberType == CNCElementType.Log && chamferEnds;
                }
            }
        }

        /// <summary>"code,distance," for each operation, the distance in the export unit without decimals.</summary>
        protected string CommandsText(CNCElement member)
        {
            return string.Concat((member.RawCommandsAndDistances ?? new List<Tuple<double, string>>()).Select(x => x.Item2 + "," + ToExportUnits(x.Item1) + ","));
        }

        private string ToExportUnits(double length)
        {
            return UnitUtils.ConvertFromInternalUnits(length, _dutForExport).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The members as the export's destination takes them: as files, a line a member with its
        /// sort mark, length and operations (appended for the single-file formats and Csv); as comments, its
        /// operations in its comments; else its count of screws.
        /// </summary>
        public void ExportData<T>(List<T> members, ref string filePath, string exportFolder, CncType cncType) where T : CNCElement
        {
            if (CncExportDestination == TypeOfCncExport.AsComment)
            {
                members.ForEach(x => x.InstanceElement.SetParameterValue("Comments", CommandsText(x)));
                return;
            }
            if (CncExportDestination == TypeOfCncExport.CalculateScrews)
            {
                ExportCalculateSrews(members);
                return;
            }
            // Csv: a frame's plates and studs (a truss's chords and webs) share one file, in the export's new folder.
            bool append = exportFileFormat == CncExportFileFormat.Append || exportFileFormat == CncExportFileFormat.csvAsciiCrLfSingleFile
                || exportFileFormat == CncExportFileFormat.Csv;
            using (var writer = new StreamWriter(filePath, append))
            {
                foreach (var member in members.Where(x => !string.IsNullOrWhiteSpace(x.FM_SortMark)))
                {
                    writer.WriteLine(member.FM_SortMark + "," + ToExportUnits(member.memberLenght) + "," + CommandsText(member).TrimEnd(','));
                }
            }
        }

        /// <summary>
        /// Each member's count of screws, its operations times ScrewCountCoeficient, into its
        /// parameter that the NumberOfScrews command names; nothing without that command.
        /// </summary>
        public void ExportCalculateSrews<T>(List<T> members) where T : CNCElement
        {
            var parameterName = GetCncCommandInfo?.Invoke(CncCommand.NumberOfScrews)?.CommandCode;
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                return;
            }
            foreach (var member in members)
            {
                member.InstanceElement.SetParameterValue(parameterName, (member.RawCommandsAndDistances?.Count ?? 0) * ScrewCountCoeficient);
            }
        }

        /// <summary>
        /// Where the other member meets the member's line: the point of the line nearest to it; a
        /// parallel one only end to end on the same line (its nearer end), and only with
        /// includeEndToEndOnSameLine, else null.
        /// </summary>
        private static XYZ ConnectionPoint(Line line, Line other, bool includeEndToEndOnSameLine)
        {
            if (!other.Direction.CrossProduct(line.Direction).IsZeroLength())
            {
                return NearestPointOnFirstLine(line, other);
            }
            if (!includeEndToEndOnSameLine || LineThrough(line).Distance(other.GetEndPoint(0)) >= 0.01)
            {
                return null;
            }
            var nearestEnd = new[] { other.GetEndPoint(0), other.GetEndPoint(1) }.OrderBy(x => line.Distance(x)).First();
            return LineThrough(line).Project(nearestEnd).XYZPoint;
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
