using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Trusses and their members.
    /// </summary>
    public static class TrussUtils
    {
        /// <summary>How close two member ends must be to meet in one node, in feet.</summary>
        private const double NodeTolerance = 0.001;

        /// <summary>
        /// The plane that holds the truss's location line and stands at right angles to the truss's
        /// own (vertical) plane: level for a level truss, so that a member's angle with it is its slope.
        /// </summary>
        public static Plane GetTrussLocationLinePlane(Truss truss)
        {
            Curve curve = truss.GetLocationCurveCurve();
            XYZ direction = curve.GetVectorOfCurve();
            XYZ normal = direction.CrossProduct(XYZ.BasisZ).CrossProduct(direction);
            if (normal.IsZeroLength()) normal = XYZ.BasisX;
            return Plane.CreateByNormalAndOrigin(normal, curve.GetEndPoint(0));
        }

        /// <summary>
        /// The members of the truss that stand on location lines: all of them; the chords that are
        /// not plumb; those that lie in the truss's own vertical plane; the ids of the chords; and
        /// those whose computed volume is zero.
        /// </summary>
        public static void GetTrussMembers(Truss truss, out List<FamilyInstance> members, out List<FamilyInstance> chordsNotVertical,
            out List<FamilyInstance> verticalMembers, out List<int> chordsIds, out List<FamilyInstance> zeroVolumeMembers)
        {
            members = new List<FamilyInstance>();
            chordsNotVertical = new List<FamilyInstance>();
            verticalMembers = new List<FamilyInstance>();
            chordsIds = new List<int>();
            zeroVolumeMembers = new List<FamilyInstance>();

            Curve trussCurve = truss.GetLocationCurveCurve();
            Plane trussPlane = Plane.CreateByNormalAndOrigin(trussCurve.GetVectorOfCurve().CrossProduct(XYZ.BasisZ), trussCurve.GetEndPoint(0));

            foreach (ElementId memberId in truss.Members)
            {
                FamilyInstance member = truss.Document.GetElement(memberId) as FamilyInstance;
                Line line = member.GetLocationCurveLine();
                if (line == null) continue;
                members.Add(member);

                if (IsTopChord(truss, member) || IsBottomChord(truss, member))
                {
                    chordsIds.Add(member.Id.IntegerValue);
                    if (!line.IsCurveVertical()) chordsNotVertical.Add(member);
                }

                if (line.GetEndPoint(0).IsPointOnPlane(trussPlane) && line.GetEndPoint(1).IsPointOnPlane(trussPlane))
                    verticalMembers.Add(member);

                Parameter volume = member.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED);
                if (volume != null && volume.AsDouble() == 0) zeroVolumeMembers.Add(member);
            }
        }

        /// <summary>
        /// The members of the truss whose geometry encloses a volume (the empty ones left out).
        /// </summary>
        public static List<FamilyInstance> GetAllNonEmptyTrussMembers(Truss truss)
        {
            return truss.Members.Select(id => truss.Document.GetElement(id)).OfType<FamilyInstance>()
                .Where(member => member.IsNonZeroVolume()).ToList();
        }

        /// <summary>
        /// The nodes of the members: each point where member ends meet (within 0.001 ft), with every
        /// member that ends there or runs through it. allMembers gets each member with its curve.
        /// </summary>
        public static List<AgaHub> CollectAllTrussJunctions(List<FamilyInstance> members, out List<FamilyInstanceCurve> allMembers, Plane plane)
        {
            allMembers = members.ExtractLocationCurvesForTrussMembers(plane);

            List<AgaHub> hubs = new List<AgaHub>();
            foreach (FamilyInstanceCurve member in allMembers)
            {
                for (int end = 0; end < 2; end++)
                {
                    XYZ point = member.CurveOfInstance.GetEndPoint(end);
                    if (!hubs.Any(h => h.Point.DistanceTo(point) < NodeTolerance))
                        hubs.Add(new AgaHub(point));
                }
            }
            foreach (AgaHub hub in hubs)
            {
                hub.ElementsInHub = allMembers
                    .Where(m => m.CurveOfInstance.Project(hub.Point).Distance < NodeTolerance)
                    .Select(m => (Element)m.InstanceElement)
                    .ToList();
            }
            return hubs;
        }

        /// <summary>
        /// Each member that stands on a location curve, with that curve.
        /// </summary>
        public static List<FamilyInstanceCurve> ExtractLocationCurvesForTrussMembers(this List<FamilyInstance> members, Plane plane)
        {
            return members
                .Where(m => m.GetLocationCurveCurve() != null)
                .Select(m => new FamilyInstanceCurve(m, m.GetLocationCurveCurve()))
                .ToList();
        }

        /// <summary>
        /// The selected trusses that are not metal trusses; when the selection holds none, those of
        /// the user's picks. Empty when the user cancels the pick.
        /// </summary>
        public static List<Element> GetOrPromptToSelectWoodTruss(UIDocument uiDocument)
        {
            List<Element> trusses = uiDocument.GetSelectionElements().Where(IsWoodTruss).ToList();
            if (trusses.Count > 0) return trusses;
            try
            {
                return uiDocument.Selection.PickObjects(ObjectType.Element, null)
                    .Select(reference => uiDocument.Document.GetElement(reference.ElementId))
                    .Where(IsWoodTruss)
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Element>();
            }
        }

        private static bool IsWoodTruss(Element element)
        {
            return element is Truss truss && !truss.TrussType.IsMetalTrussByMetalTrussParam();
        }

        /// <summary>
        /// The part the member plays in the truss; an element that is not one of its members is
        /// refused, as Revit does.
        /// </summary>
        public static TrussMemberType GetTrussMemberType(this Truss truss, FamilyInstance member)
        {
            return truss.GetTrussMemberInfo(member.Id).memberTypeKey;
        }

        public static bool IsTopChord(Truss truss, FamilyInstance member)
        {
            return truss.GetTrussMemberInfo(member.Id).memberTypeKey == TrussMemberType.TopChord;
        }

        public static bool IsBottomChord(Truss truss, FamilyInstance member)
        {
            return truss.GetTrussMemberInfo(member.Id).memberTypeKey == TrussMemberType.BottomChord;
        }

        /// <summary>
        /// The flange thickness (tf) of the chord's type; 0 for a type without one.
        /// </summary>
        public static double GetFlangeValue(FamilyInstance chord)
        {
            Parameter flange = chord.Symbol.LookupParameter("tf");
            return flange != null ? flange.AsDouble() : 0;
        }

        /// <summary>
        /// True when the truss type's "Metal Truss" yes/no parameter is set.
        /// </summary>
        public static bool IsMetalTrussByMetalTrussParam(this TrussType trussType)
        {
            Parameter metal = trussType?.LookupParameter("Metal Truss");
            return metal != null && metal.AsInteger() == 1;
        }

        /// <summary>
        /// The face-based family instances of the document that stand on a face of the host or of
        /// one of the members of ids (ids null: of the host alone).
        /// </summary>
        public static List<FamilyInstance> GetFaceBasedHostedElements(Document document, Element host, List<ElementId> ids)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.HostFace != null && x.Host != null && (x.Host.Id == host?.Id || (ids != null && ids.Contains(x.Host.Id))))
                .ToList();
        }
    }
}
