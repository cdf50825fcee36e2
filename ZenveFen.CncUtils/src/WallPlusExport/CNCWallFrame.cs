/*
 * Gathers the structural framing family instances of a host (wall frames, a truss, a beam system,
 * or a plain element list), turns them into CNC elements and sorts them into stud, plate, log or
 * mapped member lists for CNC export. Static factory methods build an instance, set the inherited
 * document holder, and then call one of the collect methods. Collection reads beams from each
 * TotalFrame, removes duplicates, extracts location curves through CncElementUtils, and hands them
 * to AddCalculatedMember or to the base class's connected-member collection. For log walls,
 * connections are rechecked against parsed beam geometry. AllFrameMembes and the removal helpers
 * give the mapped list precedence over the per-role lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.ProgressBar;
using Ac.Mui;
using ZenveFen.Repository;


namespace ZenveFen.CncUtils.WallPlusExport
{
    /// <summary>
    /// Extends CNCElementCollection with per-role member lists; _docHolder and ParentElement are
    /// inherited, and _docHolder must be set before any collect method that looks up hosted
    /// elements or parses geometry.
    /// </summary>
    public class CNCWallFrame : CNCElementCollection
    {
        #region Fields
        /// <summary>
        /// Frames whose beams are collected. It is set only by the constructor that takes wall
        /// frames, so it is null for truss, beam system, schedule and element-list instances.
        /// CollectFrameMembers and CollectLogFrameMembers iterate it without a null check, so they
        /// need an instance built with wall frames.
        /// </summary>
        private   List<TotalFrame> _wallFrames;

        public List<TotalFrame> Frames
        {
            get { return _wallFrames; }
            set { _wallFrames = value; }
        }

        /// <summary>
        /// The element whose members are gathered; its runtime type (Truss, BeamSystem or anything
        /// else) picks the branch in CollectFrameMembersAll. When it is null, every collect method
        /// ends up adding nothing.
        /// </summary>
        public Element hostElement ;

        /// <summary>
        /// Passed to ExtractLocationCurvesForTrussMembers when curves are extracted. Only the
        /// wall-frames constructor assigns it, so it is null for every other construction path, and
        /// the log path passes null explicitly.
        /// </summary>
        private Func<List<CNCElement>, List<CNCElement>> _projectRotatedNotCenteredElementsOnFramePlane;


        public Transform T { get; set; }

        /// <summary>
        /// When _allFrameMembes is null or empty, each read builds a new list from Studs, Plates
        /// and Logs in that order, so adding to the result never changes the stored lists. For
        /// example, 3 studs, 2 plates and no mapped members give a fresh 5-item list. Once the
        /// mapped list has items, it is returned as is and the per-role lists are ignored.
        /// </summary>
        public List<WallFrameElement> AllFrameMembes
        {
            get
            {
                if (CollectionUtils.IsNullOrEmptyIList(_allFrameMembes))
                {
                    List<WallFrameElement> list = new List<WallFrameElement>();
                    if (Studs != null && Studs.Count > 0)
                    {
                        list.AddRange(Studs);
                    }
                    if (Plates != null && Plates.Count > 0)
                    {
                        list.AddRange(Plates);
                    }
                    if (Logs != null && Logs.Count > 0)
                    {
                        list.AddRange(Logs);
                    }
                    return
                        list;
                }
                else
                    return _allFrameMembes;
            }
            private set
            {
                _allFrameMembes = value;
            }
        }

        /// <summary>
        /// Filled by AddCalculatedMember according to the type argument. These are public fields
        /// and can be replaced by null from outside, which is why readers check them for null.
        /// </summary>
        public List<WallFrameElement> Studs = new List<WallFrameElement>();
        public List<WallFrameElement> Plates = new List<WallFrameElement>();
        public List<WallFrameElement> Logs = new List<WallFrameElement>();

        public List<WallFrameElement> TopPlates = new List<WallFrameElement>();

        public List<WallFrameElement> BottomPlates = new List<WallFrameElement>();

        public List<WallFrameElement> VerticalStuds = new List<WallFrameElement>();

        public List<WallFrameElement> HorizontalStuds = new List<WallFrameElement>();


        /// <summary>
        /// Receives CalculatedMapped members. Once non-empty, it takes precedence in both
        /// AllFrameMembes and RemoveFromFrameMembers.
        /// </summary>
        private List<WallFrameElement> _allFrameMembes = new List<WallFrameElement>();

        /// <summary>
        /// Created lazily on the first RecheckCollectedConnected call that has logs, and reused on
        /// later calls.
        /// </summary>
        private IBeamParserBase _beamGeometryParser;

        #endregion
        #region Constructors

        /// <summary>
        /// Leaves the host, frames, projection delegate and document holder unset.
        /// </summary>
        public CNCWallFrame() : base()
        {

        }


        /// <summary>
        /// Passes the wall only to the base constructor; hostElement stays null with this overload
        /// unless another constructor chains through it.
        /// </summary>
        public CNCWallFrame(Element wall, Func<CNCElement, string, string> elementIdentityFormater,
        Func<Element, string, string, string> fileNameFormater)
            : base(wall, elementIdentityFormater, fileNameFormater)
        {
        }
        /// <summary>
        /// Chains to the previous constructor, then stores the wall as host along with the frames.
        /// It builds a RotatedNotOnFrameCenterElementsHelper over the same wall and frames, whose
        /// projection method becomes the curve-projection delegate.
        /// </summary>
        public CNCWallFrame(Element wall, List<TotalFrame> wallFrames, Func<CNCElement, string, string> elementIdentityFormater,
        Func<Element, string, string, string> fileNameFormater)
            : this(wall, elementIdentityFormater, fileNameFormater)
        {
            hostElement = wall;
            _wallFrames = wallFrames;
            _projectRotatedNotCenteredElementsOnFramePlane = new RotatedNotOnFrameCenterElementsHelper(wall, wallFrames).ProjectRotatedNotCenteredElementsOnFramePlane;
        }


        /// <summary>
        /// Used by the truss, beam system, schedule view and element-list factories; the frames and
        /// projection delegate stay null.
        /// </summary>
        public CNCWallFrame(Element wall) : base(wall)
        {
            hostElement = wall;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Wraps the single frame in a one-item list and passes null formatters. _docHolder is
        /// assigned before collecting because hosted-element lookup reads
        /// _docHolder.CurrentProjectDocument; members are collected together with their
        /// connections.
        /// </summary>
        public static CNCWallFrame CreateGeneral(
            DocumentContainer docHolder,
            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame wallFrame
            )
        {

            CNCWallFrame cncWallFrame = new CNCWallFrame(
                frameHost.ParentHost,
                new List<TotalFrame>() { wallFrame },
                null,
                null);
            cncWallFrame._docHolder = docHolder;
            cncWallFrame.CollectFrameMembersAll();

            return cncWallFrame;
        }

        /// <summary>
        /// Same construction as CreateGeneral, but collection runs with collectConnected set to
        /// false, so members are only added to the mapped list. No hosted-element lookup or
        /// connection collection happens.
        /// </summary>
        public static CNCWallFrame CreateSimpleWithoutConnectedElements(
            DocumentContainer docHolder,
            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame wallFrame
            )
        {

            CNCWallFrame cncWallFrame = new CNCWallFrame(
                frameHost.ParentHost,
                new List<TotalFrame>() { wallFrame },
                null,
                null);
            cncWallFrame._docHolder = docHolder;
            cncWallFrame.CollectFrameMembersAll(false);

            return cncWallFrame;
        }
        /// <summary>
        /// The truss becomes the host, so CollectFrameMembersAll takes its truss branch. There are
        /// no wall frames and no projection delegate.
        /// </summary>
        public static CNCWallFrame CreateGeneralForTruss(DocumentContainer docHolder, Truss truss)
        {
            CNCWallFrame frame = new CNCWallFrame(
               truss)
            { _docHolder = docHolder };
            frame.CollectFrameMembersAll();
            return frame;
        }

        /// <summary>
        /// The view is stored as host, which matches neither the truss nor the beam-system branch
        /// and has no frames. Members come only from scheduleElements; Cast throws
        /// InvalidCastException if any element is not a FamilyInstance. Each extracted member is
        /// added as mapped, and no connections are collected.
        /// </summary>
        public static CNCWallFrame CreateGeneralForScheduleView(DocumentContainer docHolder, View activeView, List<Element> scheduleElements)
        {

            CNCWallFrame cncFrame = new CNCWallFrame(activeView);
            cncFrame._docHolder = docHolder;
            CncElementUtils.ExtractLocationCurvesForTrussMembers(scheduleElements.Cast<FamilyInstance>().ToList(), CNCElementType.NotDefined, null).ForEach(x =>
            {
                cncFrame.AddCalculatedMember(CNCElementType.CalculatedMapped, x);

            });
            return cncFrame;
        }
        /// <summary>
        /// The beam system becomes the host, so CollectFrameMembersAll reads its beams through
        /// BeamSystemUtils.
        /// </summary>
        public static CNCWallFrame CreateGeneralRafterBeamSystem(
           DocumentContainer docHolder,
           BeamSystem beamSystem
           )
        {
            CNCWallFrame cncWallFrame = new CNCWallFrame(beamSystem);

            cncWallFrame._docHolder = docHolder;
            cncWallFrame.CollectFrameMembersAll();

            return cncWallFrame;
        }

        /// <summary>
        /// Same as the single-frame CreateGeneral, but it takes several frames; their beams are
        /// merged in CollectFrameMembersAll.
        /// </summary>
        public static CNCWallFrame CreateGeneral(
            DocumentContainer docHolder,
            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            List<TotalFrame> wallFrames
            )
        {
            CNCWallFrame cncWallFrame = new CNCWallFrame(
                frameHost.ParentHost,
                wallFrames,
                null,
                null)
            {
                _docHolder = docHolder
            };
            cncWallFrame.CollectFrameMembersAll();

            return cncWallFrame;
        }
        /// <summary>
        /// The host is null and only the given elements are converted and added as mapped members,
        /// as in CreateGeneralForScheduleView. Non-FamilyInstance elements make Cast throw.
        /// </summary>
        public static CNCWallFrame CreateGeneralForElemets(DocumentContainer docHolder,  List<Element> scheduleElements)
        {

            CNCWallFrame cncFrame = new CNCWallFrame(null);
            cncFrame._docHolder = docHolder;
            CncElementUtils.ExtractLocationCurvesForTrussMembers(scheduleElements.Cast<FamilyInstance>().ToList(), CNCElementType.NotDefined, null).ForEach(x =>
            {
                cncFrame.AddCalculatedMember(CNCElementType.CalculatedMapped, x);

            });
            return cncFrame;
        }

        /// <summary>
        /// Classifies wall-frame beams as studs or plates from the type's "Usage" text and collects
        /// connected members for each role. Beams are first stripped of build-in-place instances
        /// and per-frame duplicates. Curves are extracted three times (all, studs, plates), and the
        /// role is copied onto the full list by element Id. Unclassified members whose CNC type
        /// differs from this export type are dropped. Hosted face-based elements are then used as
        /// context for each role's connection collection.
        /// </summary>
        public void CollectFrameMembers()
        {
            if (hostElement != null)
            {
                List<FamilyInstance> studMembers = new List<FamilyInstance>();
                List<FamilyInstance> plateMembers = new List<FamilyInstance>();
                List<FamilyInstance> frameMembers = new List<FamilyInstance>();



                foreach (TotalFrame wallFrame in _wallFrames)
                {
                    var allBeams = wallFrame.GetAllFrameBeams(hostElement.Document, true);
                    if (CollectionUtils.IsNullOrEmptyIList(allBeams) == false)
                    {
                        // Build-in-place beams are removed only in this method.
                        // CollectFrameMembersAll and CollectLogFrameMembers keep them.
                        allBeams.RemoveAll(BeamCreator.IsBuildInPlace);
                        allBeams = allBeams.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                        frameMembers.AddRange(allBeams);
                    }


                }

                #region
                // The match is case-insensitive and by substring, so "Top Plate" lowercases to
                // "top plate" and counts as a plate. A usage containing both words lands in both
                // lists.
                studMembers = frameMembers.FindAll(x => ParameterUtils.GetParameterValueString(x.Symbol, "Usage").ToLower().Contains("stud"));
                plateMembers = frameMembers.FindAll(x => ParameterUtils.GetParameterValueString(x.Symbol, "Usage").ToLower().Contains("plate"));

                List<CNCElement> memebersLocationCurvesAll = CncElementUtils.ExtractLocationCurvesForTrussMembers(frameMembers, CNCElementType.NotDefined, _projectRotatedNotCenteredElementsOnFramePlane);
                List<CNCElement> memebersLocationCurvesStuds = CncElementUtils.ExtractLocationCurvesForTrussMembers(studMembers, CNCElementType.CalculatedStud, _projectRotatedNotCenteredElementsOnFramePlane);
                List<CNCElement> memebersLocationCurvesPlates = CncElementUtils.ExtractLocationCurvesForTrussMembers(plateMembers, CNCElementType.CalculatedPlate, _projectRotatedNotCenteredElementsOnFramePlane);

                // The match is by element Id because each extraction call creates separate
                // CNCElement objects for the same instances. Each check scans the role list, so
                // classification costs roughly members times role members. In the loop below a
                // member in both lists becomes a stud.
                Predicate<CNCElement> isStud = (x) => { return memebersLocationCurvesStuds.Any(y => y.InstanceElement.Id == x.InstanceElement.Id); };
                Predicate<CNCElement> isPlate = (x) => { return memebersLocationCurvesPlates.Any(y => y.InstanceElement.Id == x.InstanceElement.Id); };
                memebersLocationCurvesAll.ForEach(x =>
                {
                    if (isStud(x))
                    {
                        x.MemberType = CNCElementType.CalculatedStud;
                    }
                    else if (isPlate(x))
                    {
                        x.MemberType = CNCElementType.CalculatedPlate;
                    }
                });
                // Only members left NotDefined are checked against the export type; classified
                // studs and plates stay whatever their CNC Type parameter says.
                memebersLocationCurvesAll.RemoveAll(x => x.MemberType == CNCElementType.NotDefined && ParameterUtils.GetParameterValueString(x.InstanceElement.Symbol, CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString());
                var hosted = GetHostetFaceBasedElements(memebersLocationCurvesAll);


                // Each role is processed separately, with the full member list and the filtered
                // hosted elements passed along as context.
                if (memebersLocationCurvesStuds != null && memebersLocationCurvesStuds.Count > 0)
                {
                    CollectedConnectedMembersForFramingElements(hosted, memebersLocationCurvesAll, memebersLocationCurvesStuds, CNCElementType.CalculatedStud);
                }
                if (memebersLocationCurvesPlates != null && memebersLocationCurvesPlates.Count > 0)
                {
                    CollectedConnectedMembersForFramingElements(hosted, memebersLocationCurvesAll, memebersLocationCurvesPlates, CNCElementType.CalculatedPlate);
                }
                #endregion
            }
        }
        /// <summary>
        /// Handles log walls. Members whose "Usage" is exactly "Log" (case-sensitive, unlike the
        /// stud and plate substring test) are extracted without the projection delegate and all
        /// marked as Log. Connected members are then collected for them and filtered by
        /// RecheckCollectedConnected. Build-in-place instances are not removed here.
        /// </summary>
        public void CollectLogFrameMembers()
        {
            if (this.hostElement != null)
            {
                List<FamilyInstance> logMembers=new List<FamilyInstance>();
                List<FamilyInstance> frameMembers = new List<FamilyInstance>();

                foreach (TotalFrame wallFrame in _wallFrames)
                {
                    var allBeams = wallFrame.GetAllFrameBeams( this.hostElement.Document, true);
                    if (CollectionUtils.IsNullOrEmptyIList(allBeams) == false)
                    {
                        frameMembers.AddRange(allBeams);
                    }
                }

                if (frameMembers != null && frameMembers.Count > 0)
                {
                    // Duplicates are removed once across all frames here, unlike
                    // CollectFrameMembers, which removes them per frame.
                    frameMembers = frameMembers.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                    #region
                    if (frameMembers != null && frameMembers.Count > 0)
                    {
                        logMembers = frameMembers.FindAll(x => ParameterUtils.GetParameterValueString(x.Symbol, "Usage") == "Log");
                        if (logMembers != null && logMembers.Count > 0)
                        {
                            List<CNCElement> memebersLocationCurvesAll =
                                    CncElementUtils.ExtractLocationCurvesForTrussMembers(logMembers,
                                       CNCElementType.NotDefined, null);

                            memebersLocationCurvesAll.ForEach(x =>
                            {
                                x.MemberType = CNCElementType.Log;
                            });
                            memebersLocationCurvesAll.RemoveAll(x => x.MemberType == CNCElementType.NotDefined && ParameterUtils.GetParameterValueString(x.InstanceElement.Symbol, CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString());

                            if (memebersLocationCurvesAll != null && memebersLocationCurvesAll.Count > 0)
                            {
                                memebersLocationCurvesAll.ForEach(
                                    (x) =>
                                    {
                                        x.CollectLengheningData(false, true);
                                    }
                                    );
                                // RecheckCollectedConnected works on the Logs list, so it only has
                                // an effect once log members have been added there.
                                CollectedConnectedMembersForFramingElements(memebersLocationCurvesAll, CNCElementType.Log);
                                RecheckCollectedConnected();
                            }

                        }
                    }


                    #endregion
                }
            }
        }

        /// <summary>
        /// Drops a log's connected element when no uncut line of the log intersects that element's
        /// side plane within the bounds of its perpendicular planes. Geometry is parsed with the
        /// identity transform and cached by Id integer value for this call only. For example, a log
        /// with 4 connected elements of which 1 misses loses that 1. A progress comment shows the
        /// 1-based index and count, and is cleared at the end.
        /// </summary>
        private void RecheckCollectedConnected()
        {
            if (!CollectionUtils.IsNullOrEmptyIList(Logs))
            {
                if (_beamGeometryParser == null)
                {
                    _beamGeometryParser = new BeamParserOnlyBoundigPlanesProvider().Construct(null);
                }
                // The cache means an element that is connected to several logs, or is itself a
                // log, is parsed only once per call.
                Dictionary<int, IParsedBeam> parsedBeams = new Dictionary<int, IParsedBeam>();
                int i = 1;
                foreach (var log in Logs)
                {
                    ProgressUtilities.SetComment(string.Format(Localization.GetString("messageAnalyzingCutsForLog"), i, Logs.Count),false);
                    if (log != null && !CollectionUtils.IsNullOrEmptyIList(log.ConnectedElements))
                    {
                        var filteredOutElements = new List<CNCElement>();
                        IParsedBeam logParser = null;

                        if (!parsedBeams.ContainsKey(log.InstanceElement.Id.IntegerValue))
                        {
                            logParser = _beamGeometryParser.Parse(log.InstanceElement, Transform.Identity);
                            parsedBeams.Add(log.InstanceElement.Id.IntegerValue, logParser);
                        }
                        else
                        {
                            logParser = parsedBeams[log.InstanceElement.Id.IntegerValue];
                        }


                        foreach (var cElement in log.ConnectedElements)
                        {
                            IParsedBeam cElementParser = null;

                            if (!parsedBeams.ContainsKey(cElement.InstanceElement.Id.IntegerValue))
                            {
                                cElementParser = _beamGeometryParser.Parse(cElement.InstanceElement, Transform.Identity);
                                parsedBeams.Add(cElement.InstanceElement.Id.IntegerValue, cElementParser);
                            }
                            else
                            {
                                cElementParser = parsedBeams[cElement.InstanceElement.Id.IntegerValue];
                            }

                            // An element is kept if any single uncut line of the log hits it; it
                            // is filtered out only when every line misses.
                            if (!logParser.BP.BeamUncutedLines.Any(l => cElementParser.BP.LineIntersectsSidePlaneInBoundsOfPerpendicularPlanes(this._docHolder.Doc, l, 0.3)))
                            {
                                filteredOutElements.Add(cElement);
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(filteredOutElements))
                        {
                            // Removal compares Id integer values, so every entry for the same
                            // instance is removed, not just the tested one.
                            log.ConnectedElements.RemoveAll(x => filteredOutElements.Any(f => f.InstanceElement.Id.IntegerValue == x.InstanceElement.Id.IntegerValue));
                        }
                    }
                    i++;
                }
                ProgressUtilities.SetComment(string.Empty, false);
            }
        }

        /// <summary>
        /// Collects valid member Ids and asks TrussUtils for face-based elements hosted on the host
        /// element in the current project document. If building the Id list throws (for example on
        /// a null list), null is passed on instead. CNC-type filtering is on by default;
        /// ConvertToCNCElementsAndCollectInfo turns it off.
        /// </summary>
        private List<FamilyInstance> GetHostetFaceBasedElements(List<CNCElement> memebersLocationCurvesAll, bool filterOuuByCNCType = true)
        {
            List<ElementId> ids = null;
            try
            {
                ids = memebersLocationCurvesAll.Where(m => m != null && m.InstanceElement != null && m.InstanceElement.Id != ElementId.InvalidElementId).Select(m => m.InstanceElement.Id).ToList();
            }
            catch
            {
                ids = null;
            }

            var hosted = TrussUtils.GetFaceBasedHostedElements(_docHolder.CurrentProjectDocument, this.hostElement, ids);
            if (filterOuuByCNCType)
            {
                FilterOutElementsWidthDifferentCNCType(hosted);
            }
            return hosted;
        }

        /// <summary>
        /// Keeps only hosted elements whose type CNC Type parameter equals this export type. A null
        /// list is left alone, and any exception is swallowed.
        /// </summary>
        private void FilterOutElementsWidthDifferentCNCType(List<FamilyInstance> hosted)
        {
            try
            {
                if (hosted != null)
                {
                    hosted.RemoveAll(x => ParameterUtils.GetParameterValueString(x.Symbol, CNC_Constanst.Parameter_CNC_Type) != GetCncExportTypeAsString());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps the member in a new WallFrameElement and routes it by the argument, not by
        /// member.MemberType. Any other type, such as NotDefined, is dropped silently.
        /// </summary>
        public override void AddCalculatedMember(CNCElementType trussMemberType, CNCElement member)
        {
            if (trussMemberType == CNCElementType.CalculatedPlate)
            {
                this.Plates.Add(new WallFrameElement(member));
            }
            else if (trussMemberType == CNCElementType.CalculatedStud)
            {
                this.Studs.Add(new WallFrameElement(member));
            }
            else if (trussMemberType == CNCElementType.Log)
            {
                this.Logs.Add(new WallFrameElement(member));
            }
            else if (trussMemberType == CNCElementType.CalculatedMapped)
            {
                this._allFrameMembes.Add(new WallFrameElement(member));
            }


        }
        /// <summary>
        /// Chooses the member source by host type: truss members, beam-system beams, or the beams
        /// of every wall frame. The wall-frame branch also adds elements linked to the wall and
        /// removes members flagged by either exclusion parameter. The list is then either only
        /// mapped (collectConnected false) or passed on for connection collection.
        /// </summary>
        public void CollectFrameMembersAll(bool collectConnected=true)
        {
            List<FamilyInstance> frameMembers = new List<FamilyInstance>();



            if (this.hostElement is Autodesk.Revit.DB.Structure.Truss)
            {
                frameMembers = TrussUtils.GetAllNonEmptyTrussMembers(this.hostElement as Truss);
            }
            else if (this.hostElement is BeamSystem)
            {
                frameMembers = BeamSystemUtils.GetAllBeams(this.hostElement as BeamSystem);
            }
            else if (hostElement != null && _wallFrames != null)
            {
                foreach (TotalFrame wallFrame in _wallFrames)
                {
                    var allBeams = wallFrame.GetAllFrameBeams(hostElement.Document, true);
                    if (CollectionUtils.IsNullOrEmptyIList(allBeams) == false)
                    {
                        allBeams = allBeams.Distinct(ElementComparer<FamilyInstance>.Instance).ToList();
                        // Duplicates are removed within each frame only, so a beam returned by two
                        // frames is added twice.
                        frameMembers.AddRange(allBeams);
                    }


                }
                try
                {
                    // Linked elements are looked up before the exclusion filters run and appended
                    // after them, so they are not checked against the exclusion parameters. Any
                    // exception in this block is swallowed, which can leave frameMembers filtered
                    // by only one parameter.
                    var linked = FrameAssemblyUtilities.GetLinkedToWall<FamilyInstance>(this.hostElement as HostObject, frameMembers.Cast<Element>().ToList(), frameMembers, Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming, false);
                    if (!CollectionUtils.IsNullOrEmptyIList(frameMembers))
                    {
                        frameMembers.RemoveAll(element=>ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(element, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
                        frameMembers.RemoveAll(element => ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(element, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));

                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(linked))
                    {
                        // Linked elements are added only when every one of them is a
                        // FamilyInstance; one other element type drops them all.
                        if (linked.All(x => x is FamilyInstance))
                        {
                            frameMembers.AddRange(linked.Cast<FamilyInstance>().ToList());
                        }
                    }
                }
                catch { }
               
            }
            // The truss and beam-system branches also reach here without the exclusion filters.
            if (!collectConnected)
            {
                ConvertToCNCElements(frameMembers);
            }
            else
            {
                ConvertToCNCElementsAndCollectInfo(frameMembers);
            }

        }

        /// <summary>
        /// Adds each extracted member as mapped, skipping entries without an instance or curve. The
        /// extracted data is copied into a new CNCElement that carries only this collection's
        /// ParentElement, the instance and the curve. Exceptions are swallowed, so members added
        /// before a failure remain.
        /// </summary>
        private void ConvertToCNCElements(List<FamilyInstance> allFrameElements)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(allFrameElements))
            {
                try
                {
                    List<CNCElement> memebersLocationCurvesAll =
                            CncElementUtils.ExtractLocationCurvesForTrussMembers(allFrameElements,
                                CNCElementType.NotDefined, this._projectRotatedNotCenteredElementsOnFramePlane);
                    foreach (var element in memebersLocationCurvesAll)
                    {
                        if (element != null && element.InstanceElement != null && element.CurveOfInstance != null)
                        {
                            var newElement = new CNCElement() { ParentElement = this.ParentElement, InstanceElement = element.InstanceElement, CurveOfInstance = element.CurveOfInstance };
                            AddCalculatedMember(CNCElementType.CalculatedMapped, newElement);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This Method only collect connections without creating additional treatments
        /// </summary>
        /// <param name="allFrameElements"></param>
        private void ConvertToCNCElementsAndCollectInfo(List<FamilyInstance> allFrameElements,bool collectConnected=true)
        {
            // Extracts curves for all members and then collects connections only for members whose
            // type has no "CNC Command" parameter. All members and the unfiltered hosted elements
            // are passed along as context, using the overload that takes no member type.
            if (!CollectionUtils.IsNullOrEmptyIList(allFrameElements))
            {
                List<CNCElement> memebersLocationCurvesAll =
                        CncElementUtils.ExtractLocationCurvesForTrussMembers(allFrameElements,
                            CNCElementType.NotDefined, this._projectRotatedNotCenteredElementsOnFramePlane);
                #region
                var uorCNCelemnts = memebersLocationCurvesAll.FindAll(x => ParameterUtils.GetParameter(x.InstanceElement.Symbol, "CNC Command") == null);

                // The false argument keeps hosted face-based elements regardless of their CNC Type
                // parameter.
                List<FamilyInstance> hosted = this.GetHostetFaceBasedElements(memebersLocationCurvesAll, false);
               
                this.CollectedConnectedMembersForFramingElements(hosted, memebersLocationCurvesAll, uorCNCelemnts);
                #endregion
            }

        }

        /// <summary>
        /// Works over AllFrameMembes, so it uses the mapped list when that has items and otherwise
        /// the union of studs, plates and logs.
        /// </summary>
        public XYZ GetFirstPointByDirection(XYZ dir)
        {
            return ElementGeometryBoundaryUtils.GetFirstPointByDirection(AllFrameMembes.Select(x => x.InstanceElement).ToList(), dir);
        }
        #endregion

        /// <summary>
        /// Removes members whose instance or type has the first exclusion parameter set to true;
        /// the lists affected follow the rule in RemoveFromFrameMembers.
        /// </summary>
        public void FilterOutBuildInPlaceElements()
        {
            // Acts on the stored lists behind AllFrameMembes.
            RemoveFromFrameMembers((element) =>
                    ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(
                        element.InstanceElement, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
        }

        /// <summary>
        /// Follows the same precedence as the AllFrameMembes getter. When the mapped list has
        /// items, only it is filtered and the method returns; otherwise Studs, Plates and Logs are
        /// each filtered. For example, with no mapped members and 3 studs of which 1 matches, 2
        /// studs remain.
        /// </summary>
        private void RemoveFromFrameMembers(Predicate<WallFrameElement> match)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(_allFrameMembes))
            {
                _allFrameMembes.RemoveAll(match);
                return;
            }
            if (Studs != null)
            {
                Studs.RemoveAll(match);
            }
            if (Plates != null)
            {
                Plates.RemoveAll(match);
            }
            if (Logs != null)
            {
                Logs.RemoveAll(match);
            }
        }

        /// <summary>
        /// Same as FilterOutBuildInPlaceElements, but tests the second exclusion parameter.
        /// </summary>
        public void FilterOutLinkToConnectElements()
        {
            RemoveFromFrameMembers((element) =>
                    ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(
                        element.InstanceElement, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));
        }
    }
}
