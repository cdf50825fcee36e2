using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using Ac.ProgressBar;
using ZenveFen.BimCore.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Base for detail updaters: holds the frame, datum plane and settings, plus the placement
    /// machinery that subclasses reach through the overridable Cut methods and the InsertDetails*
    /// helpers.
    /// </summary>
    public class DetailsUpdaterBase
    {
        #region Fields
        /// <summary>
        /// Frame whose segments, settings and directions are read throughout the class; the
        /// constructor sets it once.
        /// </summary>
        protected TotalFrame totalWallFrame;
        /// <summary>
        /// Direction along the frame from start to end, taken from CommonWallFrameInfo in the
        /// constructor. IsValidInsertPoint falls back to it when no left vector is given, slope and
        /// rotation checks compare against it, and it is the Rotate90 axis for details on studs.
        /// </summary>
        protected XYZ FrameStartToEndDirection;

        /// <summary>
        /// Settings that drive every cut: which members to process, insert locations, offsets and
        /// validity filters. Each assignment passes the new object to
        /// OffsetFromTypeUtils.FixOpenClosed. CreateUpdateHolesInner temporarily changes its
        /// OffsetFrom during a run, so the object acts as shared state and not as a snapshot.
        /// </summary>
        public VerticalHolesInfo VertHoleSettings
        {
            get
            {
                return _vertHoleSettings;
            }

            set
            {
                _vertHoleSettings = value;
                OffsetFromTypeUtils.FixOpenClosed(_vertHoleSettings);
            }
        }

        /// <summary>
        /// Document in which details are created; the constructor takes it from the frame host.
        /// </summary>
        protected Document doc;

        /// <summary>
        /// Up direction used by PickFaceForInsert when no search direction is supplied and as the
        /// Rotate90 axis. It starts as the global Z axis, unlike FrameBottomToTopDirection, which
        /// comes from the datum plane.
        /// </summary>
        protected XYZ frameBottomToTopDirection = XYZ.BasisZ;

        /// <summary>
        /// Support member found by the latest CalculateInsertPoint call. It is cleared at the start
        /// of each call and set only once the non-centre checks pass. AddToCreatedDictionary reads
        /// it to file the detail under that member, so the two calls must stay paired for each
        /// detail.
        /// </summary>
        protected VirtualBeam verticalBeamTEMP;

        /// <summary>
        /// When true, CalculateInsertPoint skips its wood-tool validity checks: the support/face
        /// joint test and the centre-mode end checks.
        /// </summary>
        private bool IsHoles { get; set; }
        /// <summary>
        /// Frame plane used to offset points along the layer surface, to push points back onto the
        /// plane, and to supply rotation vectors for arc hosts.
        /// </summary>
        protected FrameDatumPlane datumPlane;

        /// <summary>
        /// Direction that detail facings must point toward: the datum plane normal, negated for
        /// SSET hosts. Edge placements push the insert point against it, and InsertHole hands it to
        /// the rotation step.
        /// </summary>
        protected XYZ FacingOfDetailsMustPointTo = XYZ.Zero;

        /// <summary>
        /// Bottom-to-top direction of the datum plane; IsValidForTopBottomCut uses it to build the
        /// plane in which an arc host's slope is measured.
        /// </summary>
        protected XYZ FrameBottomToTopDirection = XYZ.Zero;

        List<VerticalHoleInstance> holes;

        /// <summary>
        /// Frame host; the constructor takes its Document, and InsertHole stores its UniqueId on
        /// each created detail.
        /// </summary>
        private FramingHost _frameHost;
        private VerticalHolesInfo _vertHoleSettings;
        /// <summary>
        /// Maps each host member to the details placed on it. AddToCreatedDictionary matches
        /// existing keys by Id, and CopyParameters copies text-group parameters from each key to
        /// its details.
        /// </summary>
        protected Dictionary<Element, List<Element>> createdBeamsAndHosts = new Dictionary<Element, List<Element>>();

        /// <summary>
        /// Maps each supporting vertical member to the details placed against it; CopyParameters
        /// copies material-group parameters from each key to those details.
        /// </summary>
        protected Dictionary<Element, List<Element>> createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

        private bool useOnlyThenSupportIsCrossedTotalyByHost = true;
        #endregion

        /// <summary>
        /// Records of the created details, appended by InsertHole and walked at the end of
        /// CreateUpdateHolesInner. It must be assigned before cutting, because InsertHole adds to
        /// it without creating it.
        /// </summary>
        public List<VerticalHoleInstance> Holes
        {
            get
            {
                return holes;
            }

            set
            {
                holes = value;
            }
        }

        /// <summary>
        /// Passed to VertHoleSettings.IsAnythingToCut, so a run started by the separate add-details
        /// command can change what counts as work.
        /// </summary>
        bool _isRunningFromSeparateAddDetailsCommand;
        /// <summary>
        /// Captures the frame, plane and host, and derives the working directions from them. The
        /// facing target starts as the datum normal and is negated when the global host type is
        /// SSET; edge pushes and detail rotation rely on that sign. frameHost must not be null,
        /// since its Document is read here.
        /// </summary>
        public DetailsUpdaterBase(FrameDatumPlane datumPlane, TotalFrame totalWallFrame, FramingHost frameHost, bool isHoles, bool isRunningFromSeparateAddDetailsCommand)
        {
            _frameHost = frameHost;
            this.datumPlane = datumPlane;
            IsHoles = isHoles;
            doc = frameHost.Document;
            FacingOfDetailsMustPointTo = datumPlane.Normal;
            FrameBottomToTopDirection = datumPlane.BottomToTop;
            FrameStartToEndDirection = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.SSET)
            {
                FacingOfDetailsMustPointTo = FacingOfDetailsMustPointTo.Negate();
            }

            this.totalWallFrame = totalWallFrame;
            _isRunningFromSeparateAddDetailsCommand = isRunningFromSeparateAddDetailsCommand;
        }

        #region ParameterCopier
        /// <summary>
        /// Copies parameters from hosts and vertical members onto the details recorded for them.
        /// Call it after the cuts have filled both dictionaries; a failure on one key skips that
        /// key's remaining details but not the other keys.
        /// </summary>
        protected void CopyParameters(BuiltInParameterGroup pg = BuiltInParameterGroup.PG_TEXT)
        {
            try
            {
                // Host details receive PG_TEXT parameters; the inner try confines a failure to one
                // host's list.
                foreach (var item in createdBeamsAndHosts)
                {
                    try
                    {
                        foreach (var beam in item.Value)
                        {
                            ParameterCopier.CopyParametersFromConnectsToInsertedElement(item.Key, beam, BuiltInParameterGroup.PG_TEXT, true, true);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }

            try
            {
                // Vertical member details receive PG_MATERIALS parameters, with the same per-key
                // isolation.
                foreach (var item in createdBeamsAndVertical)
                {
                    try
                    {
                        foreach (var beam in item.Value)
                        {
                            ParameterCopier.CopyParametersFromConnectsToInsertedElement(item.Key, beam, BuiltInParameterGroup.PG_MATERIALS, true, true);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Cut Holes
        /// <summary>
        /// Entry point for a cut run. It returns without work when the settings report nothing to
        /// cut, or when a visible progress bar was cancelled. Otherwise it models the frame, takes
        /// its gross calculated outer profile and runs the Cut methods in a fixed order. It then
        /// calls CutHole for each recorded hole that has a beam, pairing that beam with the host
        /// segment's beam. Every failure is swallowed.
        /// </summary>
        protected void CreateUpdateHolesInner(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater)
        {
            try
            {
                // Set when FromLeftAndRight is split into two passes, so the finally block knows
                // it must restore the setting.
                bool IsMirroredFromLeftFacedToRight = false;
                if (VertHoleSettings.IsAnythingToCut(_isRunningFromSeparateAddDetailsCommand))
                {
                    // Symbol of the detail family to place; every Cut call in this run uses this
                    // same symbol.
                    FamilySymbol framingSymbol = VertHoleSettings.GetFramingSymbol(doc, wallsProfile);

                    // The user can cancel here, before any geometry is built; this method makes no
                    // further cancellation check once the cuts start.
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return;

                    bool previousValue = false;

                    // Nogging options handed to the frame model, with all three crossing flags
                    // switched on.
                    var noggingInfo = new NoggingInfo()
                    {
                        CrossDiagonalCrippleStuds = true,
                        CrossTopBottomToStud = true,
                        CrossVerticalCrippleStuds = true,
                    };
                    // Positional flags for the frame model, held in named locals so the
                    // constructor call is readable: build the profile, compute taper, top cover
                    // and detail extensions, and leave span framing off.
                    bool buildProfile = true;
                    bool calculateTaper = true;
                    bool isSpanFramingEnabled = false;
                    bool calculateTopCover = true;
                    bool calculateDetailsExtensions = true;
                    // The frame model is built for each run from the current frame and profile
                    // plane, so the intersections reflect the present geometry.
                    var totalFrameModel = new FrameAsCurveModel(
                            noggingInfo,
                            doc,
                            totalWallFrame,
                            wallsProfile.ProfilePlane,
                            framingUpdater._frameManager,
                            framingUpdater,
                            previousValue,
                            buildProfile,
                            calculateTaper,
                            isSpanFramingEnabled,
                            calculateTopCover,
                            calculateDetailsExtensions);

                    // Requests the gross profile without updating build parts; the Cut methods
                    // read all their intersections from this object.
                    bool updateBuildPart = false;
                    bool takeGrossProfile = true;
                    CalculatedOutterProfile calculated = totalFrameModel.GetCalculated(takeGrossProfile, true, updateBuildPart);

                    // The start-to-end direction serves as the left/right reference vector for
                    // every Cut call.
                    XYZ vecOfLeft = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                    try
                    {
                        // The offset code has no handling for FromLeftAndRight. It is turned into
                        // a FromLeft pass followed by a FromRight pass over the same profile, so
                        // each qualifying intersection can get a detail on both sides.
                        if (VertHoleSettings.OffsetFrom == OffsetFromType.FromLeftAndRight)
                        {
                            VertHoleSettings.OffsetFrom = OffsetFromType.FromLeft;
                            IsMirroredFromLeftFacedToRight = true;
                        }

                        // This pass has its own try, so a failure still lets the mirrored pass
                        // run. Because the nine cuts share one try, a failure stops the remaining
                        // cuts of the pass.
                        try
                        {
                            CutTop(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutTopCover(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutBottom(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutBottomPad(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutNogging(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutHorAdditional(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutSill(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutHeader(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft, StudType.HeaderStud);
                            CutHeader(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft, StudType.TopSupportHeaderStud);
                        }
                        catch
                        {

                        }

                        // Second pass with the right-hand offset. The cut methods see the changed
                        // OffsetFrom through the shared settings object.
                        if (IsMirroredFromLeftFacedToRight)
                        {
                            VertHoleSettings.OffsetFrom = OffsetFromType.FromRight;

                            CutTop(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutTopCover(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutBottom(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutBottomPad(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutNogging(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutHorAdditional(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutSill(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft);
                            CutHeader(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft, StudType.HeaderStud);
                            CutHeader(doc, totalWallFrame, framingSymbol, calculated, vecOfLeft, StudType.TopSupportHeaderStud);
                        }
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // Restores the caller's setting even when a pass threw. VertHoleSettings
                        // is shared, so later runs would otherwise see FromRight.
                        if (IsMirroredFromLeftFacedToRight)
                        {
                            VertHoleSettings.OffsetFrom = OffsetFromType.FromLeftAndRight;
                        }
                    }

                    // Holes are cut only after all details exist. Each record pairs the host
                    // segment's beam with the first beam of the created segment, and records
                    // without such a beam are skipped.
                    foreach (var item in Holes)
                    {
                        try
                        {
                            // For records made by InsertHole, the created segment wraps the single
                            // framing beam built from the detail.
                            FamilyInstance beam = item.CreatedSegment.GetAllBeams(doc).FirstOrDefault();
                            if (beam != null)
                            {
                                try
                                {
                                    CutHole(doc, item.HostSegment.SegmentBeam, beam);
                                }
                                catch
                                {

                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
            #endregion
        }

        /// <summary>
        /// Computes where a detail goes on hostBeam for one vertical intersection, or returns null
        /// to skip it. For left/right offsets it measures the support member's opposite faces, or
        /// uses its location line or axis, to get a reference point on the host. It may then run
        /// the wood-tool joint test and shifts the point by VertHoleSettings.Offset toward the
        /// requested side. For centre offsets it uses the midpoint to the next intersection
        /// instead. Edge placements are then pushed to the host edge, top justification is applied,
        /// and faceForInsert may be replaced.
        /// </summary>
        protected XYZ CalculateInsertPoint(TotalFrame totalWallFrame, XYZ frameStartToEndDir, List<Tuple<XYZ, CurveAndVerticalSegment>> topSeg, Tuple<XYZ, CurveAndVerticalSegment> intersect, int nextToIndex, FamilyInstance hostBeam, Document doc, InsertLocation insertLocation, ref FaceAndTransfom faceForInsert, VirtualBeam supportBeam, out TwoBoundingPlanesOfElement boundary, OffsetFromType offsetTypeLeftRightOrCenter, XYZ faceSearchDirection, StudType hostStudType = StudType.INVALID)
        {

            // Stays null unless faces are found on both sides of the support;
            // IsBeamLcIntersectingFaceFlane then skips its boundary step.
            boundary = null;

            // Cleared first, so a rejected or failing call cannot leave the previous support
            // member for AddToCreatedDictionary.
            verticalBeamTEMP = null;
            try
            {
                // Left, right and open/closed offsets all take the face-measuring path; only the
                // centre offset skips it.
                bool isNotFromCenter = offsetTypeLeftRightOrCenter != OffsetFromType.FromCenter;

                // The reference starts as the raw intersection point. The centre case, and any
                // failure in the face search, keep this value.
                var temp = intersect.Item1;

                if (isNotFromCenter)
                {
                    if (supportBeam != null)
                    {
                        // The support's facing orientation and its opposite identify the two faces
                        // that bound the member across its width.
                        XYZ dir2 = FaceUtils.GetFacingOrientation(supportBeam.Beam);
                        XYZ dirNegated1 = dir2.Negate();
                        FaceAndTransfom x1 = null;
                        FaceAndTransfom x2 = null;
                        XYZ xyzPlanarFaceNormal1 = null;
                        XYZ originOfFace1 = null;
                        XYZ _xyzPlanarFaceNormal1 = null;
                        XYZ _originOfFace1 = null;
                        var intersectingPlannarFacesForFind = new List<FaceAndTransfom>();
                        var intersectingPlannarFacesForFindNegate = new List<FaceAndTransfom>();
                        // Set when no bounding faces were found but the support has an axis line.
                        // This lets the method fall back to a location-line reference instead of
                        // returning null.
                        bool considerIntersectionByAxisforBeam = false;
                        try
                        {
                            bool considerNestedElements = true;
                            // With nested elements enabled, faces come from the support's
                            // sub-components. Only planar faces that the host's location curve
                            // crosses count, split by whether their normal matches the facing or
                            // its opposite.
                            if (VertHoleSettings.UseNestedElements)
                            {
                                List<Element> subElements = new List<Element>();
                                SubComponentsUtils.GetAllSubcomonents(supportBeam.Beam, ref subElements);

                                Options opt = new Options()
                                {
                                    ComputeReferences = true,
                                };
                                if (subElements.Any())
                                {
                                    // A copy of the host's location curve serves as the probe that
                                    // the nested faces must cross.
                                    var nestedSheatingLC = hostBeam.GetLocationCurveCurveAsCopy();

                                    var allFaces = subElements
                                            .SelectMany(nestedElement =>
                                            {
                                                return nestedElement.GetFacesAll(opt, true);
                                            })
                                            .Where(faceAndTransfom =>
                                            {
                                                return faceAndTransfom.Face is PlanarFace;
                                            }).ToList();

                                    GetIntersectedFaces(allFaces, dir2, dirNegated1, nestedSheatingLC, out intersectingPlannarFacesForFind, out intersectingPlannarFacesForFindNegate, doc);
                                    if (!intersectingPlannarFacesForFind.Any() && !intersectingPlannarFacesForFindNegate.Any())
                                    {
                                        // Top covers and bottom pads can miss the nested faces
                                        // along the host's own line. The probe is therefore
                                        // shifted one unit along the face search direction, then
                                        // one unit the other way, and searched again.
                                        if (hostStudType == StudType.TopCover || hostStudType == StudType.BottomPad)
                                        {
                                            var translatedSheathingLC = nestedSheatingLC.CreateTransformed(Transform.CreateTranslation(faceSearchDirection * 1));
                                            GetIntersectedFaces(allFaces, dir2, dirNegated1, translatedSheathingLC, out intersectingPlannarFacesForFind, out intersectingPlannarFacesForFindNegate, doc);
                                            if (!intersectingPlannarFacesForFind.Any() && !intersectingPlannarFacesForFindNegate.Any())
                                            {
                                                translatedSheathingLC = nestedSheatingLC.CreateTransformed(Transform.CreateTranslation(faceSearchDirection.Negate() * 1));
                                                GetIntersectedFaces(allFaces, dir2, dirNegated1, translatedSheathingLC, out intersectingPlannarFacesForFind, out intersectingPlannarFacesForFindNegate, doc);
                                            }
                                        }
                                    }
                                }
                                // With no face found, the search falls back to lines of the
                                // support whose graphics style name contains "Axis". A support
                                // with neither faces nor such a line yields null.
                                if (!intersectingPlannarFacesForFind.Any() && !intersectingPlannarFacesForFindNegate.Any())
                                {
                                    considerIntersectionByAxisforBeam = supportBeam.Beam.GetLinesAll(true).Where(l => l.GraphicsStyleId != ElementId.InvalidElementId).Where(x => CollectorUtils.GetElement(doc, x.GraphicsStyleId)?.Name.Contains("Axis") ?? false).Any();
                                    if (!considerIntersectionByAxisforBeam)
                                    {
                                        return null;
                                    }
                                }
                            }
                            else
                            {
                                // Without nested elements, the faces come from the support
                                // instance itself, with no crossing test. Sorting ascending by
                                // area makes Last pick the largest face on each side.
                                var allFaces = FaceUtils.GetFacesAll(supportBeam.Beam, out var t, true);


                                var topFaces = FindPlannarFacesByDirection(doc, ref dir2, t, allFaces, false);
                                var bottomFaces = FindPlannarFacesByDirection(doc, ref dirNegated1, t, allFaces, false);

                                intersectingPlannarFacesForFind = topFaces.OrderBy(x => x.Area).Select(x => new FaceAndTransfom(x, t)).ToList();
                                intersectingPlannarFacesForFindNegate = bottomFaces.OrderBy(x => x.Area).Select(x => new FaceAndTransfom(x, t)).ToList();
                            }

                            // When both sides are found, the largest face of each becomes the
                            // boundary pair in model coordinates. Later steps measure from the
                            // facing-side face, except that FromLeft in web-face mode uses the
                            // opposite side.
                            if (intersectingPlannarFacesForFind.Any() && intersectingPlannarFacesForFindNegate.Any())
                            {
                                x1 = intersectingPlannarFacesForFind.Last();
                                x2 = intersectingPlannarFacesForFindNegate.Last();

                                GetFaceNormalAndOriginInModelCoordinates(x1.T, x1.Face as PlanarFace, out xyzPlanarFaceNormal1, out originOfFace1);
                                GetFaceNormalAndOriginInModelCoordinates(x2.T, x2.Face as PlanarFace, out _xyzPlanarFaceNormal1, out _originOfFace1);

                                boundary = new TwoBoundingPlanesOfElement(new PlannarFaceData(xyzPlanarFaceNormal1, originOfFace1), new PlannarFaceData(_xyzPlanarFaceNormal1, _originOfFace1));
                            }
                            else if (intersectingPlannarFacesForFind.Any())
                            {
                                x1 = intersectingPlannarFacesForFind.Last();
                                GetFaceNormalAndOriginInModelCoordinates(x1.T, x1.Face as PlanarFace, out xyzPlanarFaceNormal1, out originOfFace1);
                            }
                            else if (intersectingPlannarFacesForFindNegate.Any())
                            {
                                x2 = intersectingPlannarFacesForFindNegate.Last();
                                GetFaceNormalAndOriginInModelCoordinates(x2.T, x2.Face as PlanarFace, out _xyzPlanarFaceNormal1, out _originOfFace1);
                            }
                            else if (!considerIntersectionByAxisforBeam)
                            {
                                return null;
                            }
                        }
                        catch
                        {
                        }

                        // Location-line mode and the axis fallback ignore faces. The reference is
                        // where a plane through the support's start point, normal to the frame
                        // direction, crosses the host's location curve.
                        if (VertHoleSettings.OffsetFromLocationLine || considerIntersectionByAxisforBeam)
                        {
                            temp = GetIntersectionPointOnFaceByLine(hostBeam, frameStartToEndDir, supportBeam.GetStartPoint());
                        }
                        else if (x1 != null)
                        {
                            // Web-face mode intersects the host's location curve with the plane of
                            // a support face: the opposite-side face for FromLeft, the facing-side
                            // face otherwise.
                            if (VertHoleSettings.ConnectToWebFaces)
                            {
                                if (VectorUtils.IsVectorPointingToSide(xyzPlanarFaceNormal1, frameStartToEndDir))
                                {
                                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                    {
                                        // FromLeft measures from the largest face on the opposite
                                        // side instead of the facing side.
                                        x1 = intersectingPlannarFacesForFindNegate.Last();
                                        GetFaceNormalAndOriginInModelCoordinates(x1.T, x1.Face as PlanarFace, out xyzPlanarFaceNormal1, out originOfFace1);

                                        temp = GetIntersectionPointOnFace(hostBeam, xyzPlanarFaceNormal1, originOfFace1);
                                    }
                                    else
                                    {
                                        temp = GetIntersectionPointOnFace(hostBeam, xyzPlanarFaceNormal1, originOfFace1);
                                    }
                                }
                                else
                                {
                                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                    {
                                        x1 = intersectingPlannarFacesForFindNegate.Last();
                                        GetFaceNormalAndOriginInModelCoordinates(x1.T, x1.Face as PlanarFace, out xyzPlanarFaceNormal1, out originOfFace1);

                                        temp = GetIntersectionPointOnFace(hostBeam, xyzPlanarFaceNormal1, originOfFace1);
                                    }
                                    else
                                    {
                                        temp = GetIntersectionPointOnFace(hostBeam, xyzPlanarFaceNormal1, originOfFace1);
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the reference starts on the plane of the facing-side
                                // face. It may then be moved across the support's width, depending
                                // on which way that face points and on the offset side.
                                XYZ tempPt = GetIntersectionPointOnFace(hostBeam, xyzPlanarFaceNormal1, originOfFace1);

                                // For each face this computes the minimum angle between the
                                // support's location vector and the frame direction, using 1000 if
                                // that fails. After sorting it keeps the largest value below
                                // 0.33π, or 0 when none qualifies. For example, a support leaning
                                // 0.5 rad from the frame direction gives 0.5, while one at π/2
                                // gives 0.
                                var ang = intersectingPlannarFacesForFind.Select(a =>
                                    {
                                        try
                                        {
                                            var faceAng = AngleUtils.GetMinAngle(supportBeam.GetVectorOfLocationCurve(), FrameStartToEndDirection);
                                            return faceAng;
                                        }
                                        catch
                                        {
                                            return 1000;
                                        }
                                    }).OrderBy(y => y).LastOrDefault(z => z < (System.Math.PI * 0.33));

                                // Same computation over the opposite-side faces; an empty side
                                // yields an empty sequence, and so 0.
                                var angForNegatedFaces = intersectingPlannarFacesForFindNegate.Select(a =>
                                   {
                                       try
                                       {
                                           var faceAng = AngleUtils.GetMinAngle(supportBeam.GetVectorOfLocationCurve(), FrameStartToEndDirection);
                                           return faceAng;
                                       }
                                       catch
                                       {
                                           return 1000;
                                       }
                                   }).OrderBy(y => y).LastOrDefault(z => z < (System.Math.PI * 0.33));


                                // When the facing-side normal points along the frame direction,
                                // FromLeft moves the point back by the support's GetB value,
                                // divided by the cosine of the angle unless the angle is
                                // perpendicular; the other sides keep the face point. Example:
                                // GetB 0.1 with an angle of 0.5 rad gives a shift of 0.1 / 0.8776,
                                // about 0.114.
                                if (VectorUtils.IsVectorPointingToSide(xyzPlanarFaceNormal1, frameStartToEndDir))
                                {
                                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                    {
                                        // BEAM TO BEAM
                                        if (AngleUtils.IsAnglePerpendicular(angForNegatedFaces))
                                        {
                                            temp = datumPlane.OffsetPointOnLayerSurface(tempPt, frameStartToEndDir.Negate(), supportBeam.GetB());
                                        }
                                        else
                                        {
                                            temp = datumPlane.OffsetPointOnLayerSurface(tempPt, frameStartToEndDir.Negate(), supportBeam.GetB() / System.Math.Cos(angForNegatedFaces));
                                        }
                                    }
                                    else
                                    {
                                        // BEAM TO BEAM
                                        temp = tempPt;
                                    }
                                }
                                else
                                {
                                    // When the facing-side normal points against the frame
                                    // direction, the case above is mirrored: FromLeft keeps the
                                    // face point, and the other sides move forward by GetB or GetB
                                    // / cos(ang). With ang at 0 the divisor is 1, so the shift
                                    // equals GetB.
                                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                    {
                                        // BEAM TO BEAM
                                        temp = tempPt;
                                    }
                                    else
                                    {
                                        // BEAM TO BEAM
                                        if (AngleUtils.IsAnglePerpendicular(ang))
                                        {
                                            temp = datumPlane.OffsetPointOnLayerSurface(tempPt, frameStartToEndDir, supportBeam.GetB());
                                        }
                                        else
                                        {
                                            temp = datumPlane.OffsetPointOnLayerSurface(tempPt, frameStartToEndDir, supportBeam.GetB() / System.Math.Cos(ang));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        // Wood-tool runs outside hole mode reject placements that fail
                        // IsBeamLcIntersectingFaceFlane here. If the test throws, the placement is
                        // kept.
                        if (!IsHoles && GLOBAL_STATE.IsWoodTool() && !IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, temp, insertLocation, hostStudType))
                        {
                            return null;
                        }
                    }
                    catch
                    {

                    }

                    // Recorded only after every non-centre rejection has passed.
                    verticalBeamTEMP = supportBeam;
                }

                // Applies the configured offset along the layer surface: toward the frame's end
                // for right and centre, reversed for FromLeft. Example: an Offset of 0.05 moves
                // the reference 0.05 in that direction. In the centre case the result is replaced
                // below.
                XYZ retVal = datumPlane.OffsetPointOnLayerSurface(temp, frameStartToEndDir, VertHoleSettings.Offset);

                if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                {
                    retVal = datumPlane.OffsetPointOnLayerSurface(temp, frameStartToEndDir.Negate(), VertHoleSettings.Offset);
                }

                // The centre test reads VertHoleSettings.OffsetFrom, not the
                // offsetTypeLeftRightOrCenter argument.
                if (VertHoleSettings.OffsetFrom == OffsetFromType.FromCenter)
                {
                    try
                    {
                        // Finds the stud members at this intersection and at the neighbouring one.
                        // In wood-tool runs outside hole mode, each one is checked where the
                        // insert face's plane meets its location curve. The placement is rejected
                        // when VectorUtils.GetVector gives almost equal vectors from both curve
                        // ends to that point.
                        FamilyInstance beamLeft = GetVerticalBeam(frameStartToEndDir, intersect, doc);

                        if (nextToIndex < topSeg.Count)
                        {
                            FamilyInstance beamRight = GetVerticalBeam(frameStartToEndDir, topSeg[nextToIndex], doc);

                            if (!IsHoles && GLOBAL_STATE.IsWoodTool())
                            {
                                var faceNormal = DetailsUpdaterUtils.GetNormal(faceForInsert.Face as PlanarFace, faceForInsert.T);

                                var faceOrigin = (faceForInsert.Face as PlanarFace).Origin;
                                if (faceForInsert.T != null)
                                {
                                    faceOrigin = faceForInsert.T.OfPoint(faceOrigin);
                                }
                                var locationCurveLeft = beamLeft.GetLocationCurveCurveAsCopy();
                                var intersectionPointLeft = GetIntersectionPointOnFaceByLine(faceNormal, faceOrigin, locationCurveLeft);

                                if (intersectionPointLeft != null)
                                {
                                    var f1 = locationCurveLeft.GetEndPoint(0);
                                    var f2 = locationCurveLeft.GetEndPoint(1);
                                    var v1 = VectorUtils.GetVector(f1, intersectionPointLeft);
                                    var v2 = VectorUtils.GetVector(f2, intersectionPointLeft);
                                    if (v1.IsAlmostEqualTo(v2))
                                    {
                                        return null;
                                    }
                                }
                                var locationCurveRight = beamRight.GetLocationCurveCurveAsCopy();
                                var intersectionPointRight = GetIntersectionPointOnFaceByLine(faceNormal, faceOrigin, locationCurveRight);

                                if (intersectionPointRight != null)
                                {
                                    var f1 = locationCurveRight.GetEndPoint(0);
                                    var f2 = locationCurveRight.GetEndPoint(1);
                                    var v1 = VectorUtils.GetVector(f1, intersectionPointRight);
                                    var v2 = VectorUtils.GetVector(f2, intersectionPointRight);
                                    if (v1.IsAlmostEqualTo(v2))
                                    {
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    // The detail sits at the midpoint of the two intersection points, pushed onto
                    // the datum plane. Example: intersections at 0 and 0.6 along the frame give
                    // 0.3. When nextToIndex is at or past the end of topSeg, there is no second
                    // point and the result is null.
                    if (nextToIndex < topSeg.Count)
                    {
                        retVal = datumPlane.PushPointsOnPlane(PointUtils.GetMiddlePoint(intersect.Item1, topSeg[nextToIndex].Item1));
                    }
                    else
                    {
                        return null;
                    }
                }

                // Edge placements move the point half a host section size toward the relevant
                // edge: against the facing target by default, toward it for front edges. GetB is
                // halved when the host's facing orientation is parallel to that push direction,
                // GetH otherwise; for example, GetB 0.15 gives a shift of 0.075.
                var pushToEdgeVec = FacingOfDetailsMustPointTo.Negate();

                if (InsertLocationUtils.IsLocationOnEdge(insertLocation))
                {
                    pushToEdgeVec = FacingOfDetailsMustPointTo.Negate();
                    if (InsertLocationUtils.IsLocationOnFrontEdge(insertLocation))
                    {
                        pushToEdgeVec = pushToEdgeVec.Negate();
                    }

                    if (VectorUtils.IsVectorsEqualAnySide(hostBeam.GetFacingOrientation(), pushToEdgeVec))
                    {
                        retVal = datumPlane.OffsetPointOnLayerSurface(retVal, pushToEdgeVec, hostBeam.GetB() / 2);
                    }
                    else
                    {
                        retVal = datumPlane.OffsetPointOnLayerSurface(retVal, pushToEdgeVec, hostBeam.GetH() / 2);
                    }
                }

                // Top justification and the face recalculation run last, so they act on the final
                // offset point.
                retVal = MoveInsertPointIfTopJustigication(hostBeam, supportBeam, retVal);

                // For edge placements the insert face may change here, so callers must use
                // faceForInsert only after this call returns.
                IfOnEdgeRecalculateFace(doc, insertLocation, ref faceForInsert, hostBeam, retVal, faceSearchDirection, pushToEdgeVec);

                return retVal;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Splits planar faces into those whose normal matches searchDirection and those whose
        /// normal matches facingNeagted, keeping only faces the curve actually crosses. Before each
        /// test the curve is moved into the face's local coordinates by the inverse of its
        /// transform. A null intersection result counts as no crossing, and faces with any other
        /// normal are dropped.
        /// </summary>
        static void GetIntersectedFaces(List<FaceAndTransfom> allNestedPlannarFaces, XYZ searchDirection, XYZ facingNeagted, Curve lcLine, out List<FaceAndTransfom> facesByFacing, out List<FaceAndTransfom> facesByFacingNegated, Document doc)
        {
            var topFaces = allNestedPlannarFaces.FindAll(faceAndTransform =>
            {
                return searchDirection.IsVectorsEqual(faceAndTransform.GetNormal());
            }).ToList();
            var bottomFaces = allNestedPlannarFaces.FindAll(faceAndTransform =>
            {
                return facingNeagted.IsVectorsEqual(faceAndTransform.GetNormal());
            }).ToList();
            topFaces = topFaces.FindAll(faceAndTransfom =>
            {
                var intersections = IntersectionUtils.FindIntersectionMethod(lcLine.CreateTransformed(faceAndTransfom.T.Inverse), faceAndTransfom.Face);

                if (intersections == null)
                {
                    return false;
                }

                return intersections.Any();
            });
            bottomFaces = bottomFaces.FindAll(faceAndTransfom =>
            {
                var intersections = IntersectionUtils.FindIntersectionMethod(lcLine.CreateTransformed(faceAndTransfom.T.Inverse), faceAndTransfom.Face);

                if (intersections == null)
                {
                    return false;
                }
                return intersections.Any();
            });

            facesByFacing = topFaces;
            facesByFacingNegated = bottomFaces;
        }

        /// <summary>
        /// For edge placements, replaces faceForInsert with the largest host face, facing
        /// faceSearchDirection, that an unbound line through the insert point along that direction
        /// hits. If nothing is hit, or anything throws, the original face is kept.
        /// </summary>
        protected static void IfOnEdgeRecalculateFace(Document doc, InsertLocation insertLocation, ref FaceAndTransfom faceForInsert, FamilyInstance hostBeam, XYZ insertPoint, XYZ faceSearchDirection, XYZ pushToEdgeVec)
        {
            try
            {
                if (InsertLocationUtils.IsLocationOnEdge(insertLocation) && insertPoint != null)
                {
                    var allFaces = FaceUtils.GetFacesAll(hostBeam, out var t, true);
                    var searchDirection = faceSearchDirection;
                    var searchableFaces = FindPlannarFacesByDirection(doc, ref searchDirection, t, allFaces, false);
                    // The start point is nudged 0.001 against the push vector, back from the edge
                    // the point was pushed to.
                    var intersectLine = insertPoint + pushToEdgeVec.Negate() * 0.001;

                    // Sorting ascending by area makes LastOrDefault pick the largest hit face, or
                    // null when no face is hit.
                    var m = IntersectionUtils.GetIntersectingFaces(LineUtils.NewLineUnbound(intersectLine, searchDirection), searchableFaces.Cast<Face>().ToList()).OrderBy(x => x.Item1.Area).LastOrDefault();

                    if (m != null)
                    {
                        faceForInsert = new FaceAndTransfom(m.Item1 as PlanarFace, t);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Under the global top-justification flag, moves the point against the datum normal by
        /// half a section height. The height is the host's GetH, or the support's when
        /// detailsOnStud is set and a support exists; for example, GetH 0.3 moves the point 0.15.
        /// Without the flag the point is returned unchanged.
        /// </summary>
        public XYZ MoveInsertPointIfTopJustigication(FamilyInstance hostBeam, VirtualBeam supportBeam, XYZ insertPoint, bool detailsOnStud = false)
        {
            if (HostObjectProfileInLayer.IS_TOP_JUSTIFICATION)
            {
                var negateZ = datumPlane.Normal.Negate();

                if (detailsOnStud)
                {
                    if (supportBeam == null)
                    {
                        insertPoint = insertPoint + negateZ * hostBeam.GetH() / 2;
                    }
                    else
                    {
                        insertPoint = insertPoint + negateZ * supportBeam.GetH() / 2;
                    }
                }
                else
                {
                    insertPoint = insertPoint + negateZ * hostBeam.GetH() / 2;
                }
            }

            return insertPoint;
        }
        /// <summary>
        /// Decides whether the support member and the host actually meet where the detail would go,
        /// and whether the settings allow that kind of joint. Top covers and bottom pads pass at
        /// once. The geometry steps run in order and later ones can overturn earlier ones;
        /// afterwards, one of three settings flags must allow the joint type found. Any exception
        /// makes the method return true.
        /// </summary>
        public bool IsBeamLcIntersectingFaceFlane(
            VirtualBeam supportBeam,
            FaceAndTransfom faceForInsert,
            FamilyInstance hostBeam,
            TwoBoundingPlanesOfElement boundary,
            XYZ insertPoint,
            InsertLocation insertLocation,
            StudType hostStudType = StudType.INVALID)
        {
            try
            {
                if (hostStudType == StudType.TopCover || hostStudType == StudType.BottomPad)
                {
                    return true;
                }
                // Valid until a step below rejects it.
                var isValid = true;

                // The insert face's normal and origin in model coordinates define the plane used
                // by the first step.
                var faceNormal = DetailsUpdaterUtils.GetNormal(faceForInsert.Face as PlanarFace, faceForInsert.T);

                var faceOrigin = (faceForInsert.Face as PlanarFace).Origin;
                if (faceForInsert.T != null)
                {
                    faceOrigin = faceForInsert.T.OfPoint(faceOrigin);
                }

                var supportBeamLc = supportBeam.LocationCurve;
                var supportBeamLcStart = supportBeamLc.GetEndPoint(0);
                var supportBeamLcEnd = supportBeamLc.GetEndPoint(1);
                // First step: find where the support's location curve meets the face plane. If
                // GetVector gives almost equal vectors from both ends of the support to that
                // point, the placement is invalid.
                var intersectionPointOfLcToFace = GetIntersectionPointOnFaceByLine(faceNormal, faceOrigin, supportBeamLc);

                if (intersectionPointOfLcToFace != null)
                {
                    var f2 = supportBeamLcStart;
                    var f3 = supportBeamLcEnd;
                    var v2 = VectorUtils.GetVector(f2, intersectionPointOfLcToFace);
                    var v3 = VectorUtils.GetVector(f3, intersectionPointOfLcToFace);
                    if (v2.IsAlmostEqualTo(v3))
                    {
                        isValid = false;
                    }
                }

                // Copy of the host curve, used by the on-curve steps and by the later distance
                // checks.
                var hostBeamLc = hostBeam.GetLocationCurveCurveAsCopy();
                var hostBeamLcStartPoint = hostBeamLc.GetEndPoint(0);
                var hostBeamLcEndPoint = hostBeamLc.GetEndPoint(1);
                // Second step, for a support that ends on the host's location curve: the direction
                // from that end along the support must point to the side of the face normal. This
                // overwrites the result of the first step.
                var isPointOnCurveStart = hostBeamLc.IsPointOnCurve(supportBeamLcStart);
                var isPointOnCurveEnd = hostBeamLc.IsPointOnCurve(supportBeamLcEnd);
                var isPointOnCurve = isPointOnCurveStart || isPointOnCurveEnd;

                if (isPointOnCurve)
                {
                    XYZ dir = null;
                    if (isPointOnCurveStart)
                    {
                        dir = VectorUtils.GetVector(supportBeamLcStart, supportBeamLcEnd);
                    }
                    else if (isPointOnCurveEnd)
                    {
                        dir = VectorUtils.GetVector(supportBeamLcEnd, supportBeamLcStart);
                    }

                    if (dir.IsVectorPointingToSide(faceNormal))
                    {
                        isValid = true;
                    }
                    else
                    {
                        isValid = false;
                    }

                    // Details on studs that allow both sides of the connection are valid
                    // regardless of direction.
                    if (VertHoleSettings.StudsType == StudType.DetailsOnStud && VertHoleSettings.AllowBothSidesOfConnection)
                    {
                        isValid = true;
                    }

                    // Direction-based rejections are lifted in three cases: side-face placements
                    // where the support runs perpendicular to the face normal; bottom or header
                    // studs placed at the bottom; and top, sill or top-support header studs placed
                    // at the top.
                    if (!isValid)
                    {
                        if (InsertLocationUtils.IsLocationOnSideFaces(insertLocation))
                        {
                            if (faceNormal.IsVectorsPerpendicular(dir))
                            {
                                isValid = true;
                            }
                        }

                        if (hostStudType == StudType.BottomStud || hostStudType == StudType.HeaderStud)
                        {
                            if (InsertLocationUtils.IsLocationBottom(insertLocation))
                            {
                                isValid = true;
                            }
                        }
                        if (hostStudType == StudType.TopStud || hostStudType == StudType.SillStud || hostStudType == StudType.TopSupportHeaderStud)
                        {
                            if (InsertLocationUtils.IsLocationTop(insertLocation))
                            {
                                isValid = true;
                            }
                        }
                    }
                }

                // Third step, for a host that ends on the support's curve: dir runs from that end
                // into the host.
                var startOnSupport = supportBeamLc.IsPointOnCurve(hostBeamLcStartPoint);
                var endOnSupport = supportBeamLc.IsPointOnCurve(hostBeamLcEndPoint);
                var hostEndOnSupport = startOnSupport || endOnSupport;

                if (hostEndOnSupport)
                {
                    XYZ dir = null;
                    if (startOnSupport)
                    {
                        dir = VectorUtils.GetVector(hostBeamLcStartPoint, hostBeamLcEndPoint);
                    }
                    else if (endOnSupport)
                    {
                        dir = VectorUtils.GetVector(hostBeamLcEndPoint, hostBeamLcStartPoint);
                    }

                    // This step needs both bounding faces of the support; without them it is
                    // skipped.
                    if (boundary != null)
                    {
                        try
                        {
                            PlannarFaceData pln = null;
                            // Picks the boundary face whose normal opposes dir, otherwise the
                            // second side. A 20-unit line through the insert point along dir is
                            // then intersected with that face's plane.
                            if ((dir.DotProduct(boundary.Side1.Normal)) < 0)
                            {
                                pln = boundary.Side1;
                            }
                            else
                            {
                                pln = boundary.Side2;
                            }

                            var i_point = GetIntersectionPointOnFaceByLine(pln.Normal, pln.Origin, LineUtils.NewLineBound(insertPoint + dir.Negate() * 10, insertPoint + dir * 10));

                            if (i_point != null)
                            {
                                var dir2 = VectorUtils.GetVector(i_point, insertPoint);
                                // When the vector from that intersection to the insert point
                                // differs from dir, the detail is rejected, unless BeamCreator
                                // reports the matching host end as lengthened to extend.
                                if (!dir2.IsAlmostEqualTo(dir))
                                {
                                    if (!BeamCreator.IsBeamEndLengthenedToExtend(hostBeam, startOnSupport ? 0 : 1))
                                    {
                                        isValid = false;
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                }

                if (!isValid)
                {
                    return false;
                }

                // Joint-type gate. The flag takes UseOnlyThenSupportIsCrossedTotalyByHost when
                // that joint type applies. While it is still not true, it takes
                // UseOnlyThenJoistIsCrossingHost when that applies, then UseOnlyThenLConnection
                // when the support and host end on each other. If it ends not true, the method
                // returns false.
                var useOnlyThenSupportIsCrossedTotalyByHost = false;


                var allow = AllowUseOnlyThenSupportIsCrossedTotalyByHost(totalWallFrame, supportBeam, hostBeamLc, hostBeamLcStartPoint, hostBeamLcEndPoint, supportBeamLcStart);
                if (allow)
                {
                    useOnlyThenSupportIsCrossedTotalyByHost = VertHoleSettings.UseOnlyThenSupportIsCrossedTotalyByHost;
                }

                if (useOnlyThenSupportIsCrossedTotalyByHost != true)
                {
                    // A null projection inside this call throws, and the surrounding catch then
                    // returns true.
                    var allow2 = AllowUseOnlyThenJoistIsCrossingHost(totalWallFrame, hostBeam, supportBeamLc, supportBeamLcStart, supportBeamLcEnd, hostBeamLcStartPoint);
                    if (allow2)
                    {
                        useOnlyThenSupportIsCrossedTotalyByHost = VertHoleSettings.UseOnlyThenJoistIsCrossingHost;
                    }
                }

                if (useOnlyThenSupportIsCrossedTotalyByHost != true)
                {
                    if (hostEndOnSupport && isPointOnCurve)
                    {
                        useOnlyThenSupportIsCrossedTotalyByHost = VertHoleSettings.UseOnlyThenLConnection;
                    }
                }

                if (useOnlyThenSupportIsCrossedTotalyByHost != true)
                {
                    return false;
                }

            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Allows the crossing-support rule when the support's start, projected onto the host's
        /// location curve, lies more than half the support's GetB value from the nearer host end.
        /// The threshold is lowered by 0.003 when ConsiderJoinsInOnElementBoundsAsCrossing is set,
        /// and raised by 0.003 otherwise. Example: GetB 0.2 gives 0.097 or 0.103, so a distance of
        /// 0.1 passes only with the setting on.
        /// </summary>
        private static bool AllowUseOnlyThenSupportIsCrossedTotalyByHost(
            TotalFrame totalWallFrame,
            VirtualBeam supportBeam,
            Curve hostBeamLc,
            XYZ hostStart,
            XYZ hostEnd,
            XYZ supportStart)

        {
            var distance = GetDistanceFromIntersection(supportBeam, hostBeamLc, hostStart, hostEnd, supportStart);

            var dist = supportBeam.GetB() * 0.5;
            if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.ConsiderJoinsInOnElementBoundsAsCrossing)
            {
                dist -= (3.0 / 1000.0);
            }
            else
            {
                dist += (3.0 / 1000.0);
            }

            if (distance <= dist)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Projects the support's start onto the host curve, using the plane through that point
        /// normal to the support's facing orientation, and returns the distance to the nearer host
        /// end. A missing intersection returns 0, which fails the threshold check above whenever
        /// the threshold is positive.
        /// </summary>
        private static double GetDistanceFromIntersection(VirtualBeam supportBeam, Curve hostBeamLc, XYZ hostStart, XYZ hostEnd, XYZ supportStart)
        {
            var supportStartProjection = GetIntersectionPointOnFaceByLine(supportBeam.GetFacingOrientation(), supportStart, hostBeamLc);

            if (supportStartProjection == null)
            {
                return 0;
            }

            var dist1 = supportStartProjection.DistanceTo(hostStart);
            var dist2 = supportStartProjection.DistanceTo(hostEnd);

            var distance = DoubleUtilities.GetMin(new[] { dist1, dist2 });

            return distance;
        }

        /// <summary>
        /// The same rule seen from the host. The host's start is projected onto the support's
        /// curve, and the distance to the nearer support end must exceed a quarter of the host's
        /// GetB value, adjusted by 0.003 as above. Example: GetB 0.2 gives 0.05, then 0.047 or
        /// 0.053.
        /// </summary>
        public static bool AllowUseOnlyThenJoistIsCrossingHost(
            TotalFrame totalWallFrame,
            FamilyInstance hostBeam,
            Curve supportBeamLc,
            XYZ supportStart,
            XYZ supportEnd,
            XYZ hostStart)
        {
            var supportStartProjection = GetIntersectionPointOnFaceByLine(hostBeam.GetFacingOrientation(), hostStart, supportBeamLc);

            var dist1 = supportStartProjection.DistanceTo(supportStart);
            var dist2 = supportStartProjection.DistanceTo(supportEnd);

            var distance = DoubleUtilities.GetMin(new[] { dist1, dist2 });

            var dist = FramingBeamUtils.GetB(hostBeam) / 4;
            if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.ConsiderJoinsInOnElementBoundsAsCrossing)
            {
                dist -= (3.0 / 1000.0);
            }
            else
            {
                dist += (3.0 / 1000.0);
            }

            if (distance <= dist)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overload that returns its argument unchanged.
        /// </summary>
        public static bool AllowUseOnlyThenJoistIsCrossingHost(bool isHostIntersectingSupportWithEnd)
        {
            if (!isHostIntersectingSupportWithEnd)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts a face's normal and origin to model coordinates; with a null transform the
        /// origin is used as read. On an exception the outputs keep whatever was assigned before
        /// it, starting from null.
        /// </summary>
        public static void GetFaceNormalAndOriginInModelCoordinates(Transform t, PlanarFace biggestFace, out XYZ normalOfFace, out XYZ originOfFace)
        {
            normalOfFace = null;
            originOfFace = null;

            try
            {
                normalOfFace = DetailsUpdaterUtils.GetNormal(biggestFace, t);
                originOfFace = biggestFace.Origin;
                if (t != null)
                {
                    originOfFace = t.OfPoint(originOfFace);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Chooses the stud member at an intersection. With one beam it returns that beam; with
        /// several, the last beam whose facing orientation is parallel to the frame direction in
        /// either sense, otherwise the first beam. An empty segment returns null.
        /// </summary>
        public static FamilyInstance GetVerticalBeam(XYZ frameStartToEndDir, Tuple<XYZ, CurveAndVerticalSegment> intersect, Document doc)
        {
            var frameStartToEndDirNegated = frameStartToEndDir.Negate();

            var listOfBeams = intersect.Item2.Seg.GetAllBeams(doc);
            FamilyInstance beamLeft = null;
            if (listOfBeams.Count == 1)
            {
                beamLeft = listOfBeams[0];
            }
            if (listOfBeams.Count > 1)
            {
                try
                {
                    // Last throws when no beam matches; the catch then lets the fallback below
                    // choose the first beam.
                    beamLeft = listOfBeams.Last(x => x.GetFacingOrientation().IsAlmostEqualTo(frameStartToEndDir) || x.GetFacingOrientation().IsAlmostEqualTo(frameStartToEndDirNegated));
                }
                catch
                {
                }
            }
            if (beamLeft == null && listOfBeams.Count > 0)
            {
                beamLeft = listOfBeams[0];
            }

            return beamLeft;
        }

        /// <summary>
        /// Returns planar faces whose normal, from DetailsUpdaterUtils.GetNormal with the flag
        /// false, is almost equal to the search direction. With useNegatedVector it also accepts
        /// faces whose normal from the flag-true call equals the opposite direction. When a
        /// transform exists, the ref argument is rewritten into the instance's local coordinates,
        /// so callers see it changed. Failures return an empty list.
        /// </summary>
        public static List<PlanarFace> FindPlannarFacesByDirection(Document doc, ref XYZ searchDirection, Transform t, List<Face> allFaces, bool useNegatedVector = true)
        {
            var pFaces = new List<PlanarFace>();
            try
            {
                if (t != null)
                {
                    searchDirection = t.Inverse.OfVector(searchDirection);
                }

                var searchDirectionTMP = searchDirection;
                var searchDirectionNegate = searchDirection.Negate();
                if (useNegatedVector)
                {
                    pFaces = allFaces
                               .Where(face => { return face is PlanarFace; })
                               .Select(face => { return new { face, plannarFace = face as PlanarFace }; })
                               .Where(a => { return DetailsUpdaterUtils.GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP) || DetailsUpdaterUtils.GetNormal(a.plannarFace, t, true).IsAlmostEqualTo(searchDirectionNegate); })
                               .Select(a => { return a.plannarFace; }).ToList();
                }
                else
                {
                    pFaces = allFaces
                              .Where(face => { return face is PlanarFace; })
                              .Select(face => { return new { face, plannarFace = face as PlanarFace }; })
                              .Where(a => { return DetailsUpdaterUtils.GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP); })
                              .Select(a => { return a.plannarFace; }).ToList();
                }
            }
            catch
            {
            }
            return pFaces;
        }

        /// <summary>
        /// Files a created detail under its host and, when CalculateInsertPoint recorded one, under
        /// the support member. Existing keys are found by element Id, so a host fetched again as a
        /// different object still shares one list. Passing add as false records nothing, because
        /// the early return leaves the method before the second block.
        /// </summary>
        protected void AddToCreatedDictionary(Element detail, FamilyInstance topBeam, bool add = true)
        {
            try
            {
                if (!add)
                {
                    return;
                }

                Element added = null;
                try
                {
                    // Lookup by Id; the try keeps a bad key from stopping the record.
                    added = createdBeamsAndHosts.Keys.FirstOrDefault(x => x.Id == topBeam.Id);
                }
                catch
                {
                }

                if (added != null)
                {
                    createdBeamsAndHosts[added].Add(detail);
                }
                else
                {
                    createdBeamsAndHosts.Add(topBeam, new List<Element>() { detail });
                }
            }
            catch
            {
            }

            try
            {
                // The support member comes from the value set by the latest CalculateInsertPoint
                // call.
                if (verticalBeamTEMP != null)
                {
                    Element added2 = null;
                    try
                    {
                        added2 = createdBeamsAndVertical.Keys.FirstOrDefault(x => x.Id == verticalBeamTEMP.Beam.Id);
                    }
                    catch
                    {
                    }

                    if (added2 != null)
                    {
                        createdBeamsAndVertical[added2].Add(detail);
                    }
                    else
                    {
                        createdBeamsAndVertical.Add(verticalBeamTEMP.Beam, new List<Element>() { detail });
                    }
                }
            }
            catch
            {
            }
        }

        public static void CutHole(Document doc, FamilyInstance topBeam, FamilyInstance newBeam)
        {
        }

        /// <summary>
        /// Places details on noggings where vertical members cross them. Each intersection goes
        /// through the common pipeline: pick a face at the intersection point, then resolve the
        /// support member and its left/right direction. Next come the support, minimum-distance and
        /// openings checks, then the point is computed, checked for spacing against Offset,
        /// projected onto the face and validated against the face's extent and the joint rules.
        /// Only then is the detail inserted and recorded. A failure at one intersection skips only
        /// that intersection.
        /// </summary>
        public virtual void CutNogging(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ vecOfLeft)
        {
            if (VertHoleSettings.CutNogging)
            {
                // Nogging intersections come from the calculated profile, taken over all nogging
                // segments of the frame.
                var noggs = totalWallFrame.GetAllNoggingSegments();
                var CutDatas = calculated.GetNoggingsIntersections(noggs);

                foreach (var item in CutDatas)
                {
                    if (item.Item2.Count > 0)
                    {
                        var topBeam = item.Item1
                            .GetAllBeams(doc)
                            .FirstOrDefault();
                        if (topBeam != null)
                        {
                            for (int i = 0; i < item.Item2.Count; i++)
                            {
                                XYZ faceSearchDirection;
                                // The face search uses the nogging insert location and the
                                // intersection point; with a null search direction,
                                // PickFaceForInsert starts from bottom-to-top.
                                var faceForInsert = PickFaceForInsert(topBeam,
                                    VertHoleSettings.NoggingInsertLocation,
                                    totalWallFrame.CommonWallFrameInfo.FrameV,
                                    null,
                                    item.Item2[i].Item1,
                                    out faceSearchDirection);

                                if (faceForInsert != null)
                                {
                                    try
                                    {

                                        var intersect1 = item.Item2[i];
                                        // Support for this intersection; the frame direction
                                        // breaks ties between several beams.
                                        var supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect1, doc));
                                        if (!IsSupportStudValid(supportBeam))
                                        {
                                            continue;
                                        }
                                        // nextIndex is the neighbour on the offset side and
                                        // nextIndexOnOppositeSide the other neighbour; the
                                        // openings test indexes item.Item2 with both.
                                        var nextIndex = GetNextIndex(i, item.Item2.Count, supportBeam, vecOfLeft, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide);
                                        var isValidMinDistance = IsValidMinDistance(intersect1.Item1, item.Item2, nextIndex, VertHoleSettings);
                                        if (isValidMinDistance && IsValidCrossOpenings(intersect1.Item2, item.Item2[nextIndex].Item2, item.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            var retVal = CalculateInsertPoint(totalWallFrame,
                                                  vecOfLeft,
                                                  item.Item2,
                                                intersect1,
                                                nextIndex,
                                                topBeam,
                                                doc,
                                                VertHoleSettings.NoggingInsertLocation,
                                                ref faceForInsert,
                                                supportBeam,
                                                out boundary,
                                                virtualLeftRightDirection,
                                                faceSearchDirection);

                                            // The spacing check runs after the point is computed
                                            // but before projection and insertion.
                                            var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, item.Item2, i, virtualLeftRightDirection);
                                            if (isValidDistanceLength)
                                            {
                                                // Projection has to follow CalculateInsertPoint,
                                                // because that call may replace faceForInsert for
                                                // edge placements.
                                                retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, VertHoleSettings.NoggingInsertLocation);
                                                var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, topBeam, VertHoleSettings.NoggingInsertLocation);
                                                var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam, boundary, retVal, VertHoleSettings.NoggingInsertLocation);
                                                if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                                {
                                                    AddToCreatedDictionary(
                                                                    InsertHole(
                                                                        doc,
                                                                        totalWallFrame,
                                                                        framingSymbol,
                                                                        item.Item1.UID,
                                                                        topBeam,
                                                                        faceForInsert,
                                                                        intersect1,
                                                                        retVal,
                                                                        vecOfLeft,
                                                                        virtualLeftRightDirection,
                                                                        supportBeam,
                                                                        false,
                                                                        InsertLocation.None),
                                                                    topBeam);
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Header variant of the pipeline for the given header stud type. It requires
        /// IncludeOpenings as well as IsSetToCut, filters hosts by slope with
        /// IsValidForTopBottomCut, and makes no support-stud side check.
        /// </summary>
        public virtual void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ vecOfLeft, StudType headerStudType)
        {
            if (VertHoleSettings.IsSetToCut(headerStudType))
            {
                if (VertHoleSettings.IncludeOpenings)
                {
                    var headerInsertLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);
                    // Open-face and top placements are treated as edge placements when the profile
                    // gathers header intersections.
                    var isOnEdge = headerInsertLocation == InsertLocation.OpenFace || InsertLocationUtils.IsLocationTop(headerInsertLocation);

                    var topSeg = calculated.GetHeaderIntersections(totalWallFrame, doc, headerStudType, isOnEdge);
                    foreach (var item in topSeg)
                    {
                        if (item.Item2.Count > 0)
                        {
                            var topBeam = item.Item1;
                            if (topBeam != null)
                            {
                                if (IsValidForTopBottomCut(topBeam, VertHoleSettings))
                                {
                                    for (int i = 0; i < item.Item2.Count; i++)
                                    {
                                        try
                                        {
                                            XYZ faceSearchDirection;
                                            var faceForInsert = PickFaceForInsert(topBeam,
                                                headerInsertLocation,
                                                totalWallFrame.CommonWallFrameInfo.FrameV,
                                                null,
                                                item.Item2[i].Item1,
                                                out faceSearchDirection);
                                            if (faceForInsert == null)
                                            {
                                                continue;
                                            }

                                            var intersect1 = item.Item2[i];
                                            var supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect1, doc));
                                            OffsetFromType virtualLeftRightDirection;
                                            int nextIndexOnOppositeSide;
                                            var nextIndex = GetNextIndex(i, item.Item2.Count, supportBeam, vecOfLeft, out virtualLeftRightDirection, out nextIndexOnOppositeSide);
                                            if (!IsValidMinDistance(intersect1.Item1, item.Item2, nextIndex, VertHoleSettings))
                                            {
                                                continue;
                                            }

                                            if (IsValidCrossOpenings(intersect1.Item2, item.Item2[nextIndex].Item2, item.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                                            {
                                                TwoBoundingPlanesOfElement boundary;
                                                var retVal = CalculateInsertPoint(totalWallFrame,
                                                    vecOfLeft,
                                                    item.Item2,
                                                    intersect1,
                                                    nextIndex,
                                                    item.Item1,
                                                    doc,
                                                    headerInsertLocation,
                                                    ref faceForInsert,
                                                    supportBeam,
                                                    out boundary,
                                                    virtualLeftRightDirection,
                                                    faceSearchDirection);

                                                var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, item.Item2, i, virtualLeftRightDirection);
                                                if (isValidDistanceLength)
                                                {
                                                    retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, headerInsertLocation);
                                                    var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, topBeam, headerInsertLocation);
                                                    var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam, boundary, retVal, headerInsertLocation);
                                                    if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                                    {
                                                        AddToCreatedDictionary(InsertHole(doc,
                                                                totalWallFrame,
                                                                framingSymbol,
                                                                item.Item1.UniqueId,
                                                               topBeam,
                                                                faceForInsert,
                                                                intersect1,
                                                                retVal,
                                                                vecOfLeft,
                                                                virtualLeftRightDirection,
                                                                supportBeam,
                                                                false,
                                                                InsertLocation.None),
                                                            topBeam);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variant for additional horizontal members. The outer try means a failure outside the
        /// per-intersection loop ends the whole pass, and no support-stud side check is made.
        /// </summary>
        public virtual void CutHorAdditional(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ vecOfLeft)
        {
            try
            {
                if (VertHoleSettings.CutAdditionalHor)
                {
                    // Intersections of additional horizontal members, each keyed by a pair whose
                    // first item is the host beam.
                    var additionals = calculated.GetAddhorIntersections(totalWallFrame, doc);

                    foreach (var item in additionals)
                    {
                        if (item.Item2.Count > 0)
                        {
                            var topBeam = item.Item1.Item1;
                            if (topBeam != null)
                            {
                                for (int i = 0; i < item.Item2.Count; i++)
                                {
                                    try
                                    {
                                        XYZ faceSearchDirection;
                                        var faceForInsert = PickFaceForInsert(topBeam,
                                            VertHoleSettings.AdditionalHorInsertLocation,
                                            totalWallFrame.CommonWallFrameInfo.FrameV,
                                            null,
                                            item.Item2[i].Item1,
                                            out faceSearchDirection);
                                        if (faceForInsert == null)
                                        {
                                            continue;
                                        }
                                        var intersect1 = item.Item2[i];
                                        var supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect1, doc));
                                        OffsetFromType virtualLeftRightDirection;
                                        int nextIndexOnOppositeSide;
                                        var nextIndex = GetNextIndex(i, item.Item2.Count, supportBeam, vecOfLeft, out virtualLeftRightDirection, out nextIndexOnOppositeSide);

                                        if (!IsValidMinDistance(intersect1.Item1, item.Item2, nextIndex, VertHoleSettings))
                                        {
                                            continue;
                                        }

                                        if (IsValidCrossOpenings(intersect1.Item2, item.Item2[nextIndex].Item2, item.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            var retVal = CalculateInsertPoint(totalWallFrame,
                                                vecOfLeft,
                                                item.Item2,
                                                intersect1,
                                                nextIndex,
                                                item.Item1.Item1,
                                                doc,
                                                VertHoleSettings.AdditionalHorInsertLocation,
                                                ref faceForInsert,
                                                supportBeam,
                                                out boundary,
                                                virtualLeftRightDirection,
                                                faceSearchDirection);

                                            var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, item.Item2, i, virtualLeftRightDirection);
                                            if (isValidDistanceLength)
                                            {
                                                retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, VertHoleSettings.AdditionalHorInsertLocation);
                                                var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, topBeam, VertHoleSettings.AdditionalHorInsertLocation);
                                                var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam, boundary, retVal, VertHoleSettings.AdditionalHorInsertLocation);
                                                if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                                {
                                                    AddToCreatedDictionary(InsertHole(
                                                            doc,
                                                            totalWallFrame,
                                                            framingSymbol,
                                                            item.Item1.Item1.UniqueId,
                                                            topBeam,
                                                            faceForInsert,
                                                            intersect1,
                                                            retVal,
                                                            vecOfLeft,
                                                            virtualLeftRightDirection,
                                                            supportBeam,
                                                            false,
                                                            InsertLocation.None),
                                                        topBeam);
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #region OTHER METHODS
        /// <summary>
        /// Checks that the point falls within the insert face's extent along the frame direction. A
        /// copy nudged 0.03 toward the offset side must still produce a projection onto the face;
        /// that projection serves only as a null check. The face's edge endpoints then define a
        /// span along vecOfLeft, and the original point's projection must lie on it. Null points,
        /// empty edge lists and exceptions all give false.
        /// </summary>
        protected bool IsValidInsertPoint(XYZ insertPoint,
            FaceAndTransfom faceForInsert,
            OffsetFromType offsetTypeLeftRightOrCenter,
            VirtualBeam supportBeam,
            FamilyInstance hostBeam,
            InsertLocation insertLocation,
            XYZ vecOfLeft = null)
        {
            try
            {
                if (insertPoint != null)
                {
                    // Defaults to the frame's start-to-end direction.
                    if (vecOfLeft == null)
                    {
                        vecOfLeft = this.FrameStartToEndDirection;
                    }

                    XYZ pushDet = null;
                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                    {
                        pushDet = insertPoint + vecOfLeft.Negate() * 0.03;
                    }
                    else
                    {
                        pushDet = insertPoint + vecOfLeft * 0.03;
                    }

                    var retVal = ProjectInsertPointOnHostFace(faceForInsert, pushDet, supportBeam, insertLocation);
                    if (retVal != null)
                    {
                        // Endpoints of all face edges, as lines in model coordinates; edges that
                        // cannot give endpoints are skipped.
                        List<Edge> edges = faceForInsert.Face.GetEdges();

                        List<Line> linesEdges = EdgeUtils.GetEdgesAsLines(doc, edges, faceForInsert.T);

                        List<XYZ> ends = new List<XYZ>();

                        foreach (var cuRve in linesEdges)
                        {
                            try
                            {
                                ends.Add(cuRve.GetEndPoint(0));
                                ends.Add(cuRve.GetEndPoint(1));
                            }
                            catch
                            {

                            }
                        }

                        // Sorting by direction puts the extreme edge points first and last. The
                        // far one is projected onto the line through the first, so the span runs
                        // exactly along vecOfLeft.
                        XYZ_ByDirectionComparer c2 = new XYZ_ByDirectionComparer(vecOfLeft);
                        ends.Sort(c2);

                        var start = ends.First();
                        var end = ends.Last();

                        Line locationCurveLineBig = null;
                        if (locationCurveLineBig == null)
                        {
                            locationCurveLineBig = LineUtils.NewLineUnbound(start, vecOfLeft);
                        }

                        end = ProjectionUtils.GetPointProjected(locationCurveLineBig, end);
                        var pointProjected = ProjectionUtils.GetPointProjected(locationCurveLineBig, insertPoint);
                        var lnL = LineUtils.NewLineBound(start, end);

                        // The point passes only when its projection lies on that span.
                        if (lnL.IsPointOnCurve(pointProjected))
                        {
                            return true;
                        }


                    }
                }
            }
            catch
            {

            }

            return false;
        }
        /// <summary>
        /// Returns the index of the neighbouring intersection on the offset side and, through
        /// nextIndexOnOppositeSide, the one on the other side. Open/closed-face offsets are first
        /// resolved to left or right from the support's closed-face normal. A normal along
        /// leftDirection maps closed to right and open to left; otherwise the mapping is reversed.
        /// </summary>
        protected int GetNextIndex(int i, int totalCountOfIntersections, VirtualBeam supportBeam, XYZ leftDirection, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide, StudType studType = StudType.INVALID)
        {
            int output = i + 1;
            nextIndexOnOppositeSide = output;
            virtualLeftRightDirection = VertHoleSettings.OffsetFrom;

            if (OffsetFromTypeUtils.IsOpenClosedFace(virtualLeftRightDirection))
            {
                var closedFaceNormal = BeamOpenClosedFaceUtils.GetBeamClosedFaceNormal(supportBeam.Beam);
                if (closedFaceNormal.DotProduct(leftDirection) > 0)
                {
                    if (virtualLeftRightDirection == OffsetFromType.FromClosedFace)
                    {
                        virtualLeftRightDirection = OffsetFromType.FromRight;
                    }
                    else
                    {
                        virtualLeftRightDirection = OffsetFromType.FromLeft;
                    }
                }
                else
                {
                    if (virtualLeftRightDirection == OffsetFromType.FromClosedFace)
                    {
                        virtualLeftRightDirection = OffsetFromType.FromLeft;
                    }
                    else
                    {
                        virtualLeftRightDirection = OffsetFromType.FromRight;
                    }
                }
            }
            var type = virtualLeftRightDirection;

            bool isDetailFromStud = studType == StudType.DetailsOnStud;

            // Left looks backward except at the first point, where it looks forward. Example with
            // 3 points: i 0 gives 1 and i 2 gives 1; nextIndexOnOppositeSide stays i + 1 and is
            // clamped below.
            if (type == OffsetFromType.FromLeft)
            {
                if (i == 0)
                {
                    output = 1;
                }
                else
                {
                    output = i - 1;
                }
            }
            else
            {
                // Right and centre look forward and turn back at the last point, where centre
                // gives -1 because no following point exists. Example with 3 points and i 2: right
                // gives 1 with opposite 3, clamped to 2, while centre gives -1.
                output = i + 1;
                nextIndexOnOppositeSide = i - 1;
                if (output == totalCountOfIntersections)
                {
                    output = i - 1;
                    nextIndexOnOppositeSide = i + 1;
                    if (output == -1)
                    {
                        output = 0;
                    }

                    if (type == OffsetFromType.FromCenter)
                    {
                        output = -1;
                    }
                }
            }

            // A single intersection points at itself; for example, FromLeft with i 0 and one point
            // ends at 0.
            if (output == 1 && totalCountOfIntersections == 1)
            {
                output = 0;
            }

            // Clamps the opposite index into range so callers can index with it; with one point it
            // becomes 0.
            if (nextIndexOnOppositeSide >= totalCountOfIntersections)
            {
                nextIndexOnOppositeSide = totalCountOfIntersections - 1;
            }

            if (nextIndexOnOppositeSide < 0)
            {
                nextIndexOnOppositeSide = 0;
            }
            return output;
        }

        /// <summary>
        /// Chooses the host face a detail is placed on and reports the direction used to find it.
        /// The direction starts at bottom-to-top and is reversed for bottom placements, or taken
        /// from the open/closed face rule. It is then snapped to the host's facing orientation on
        /// the same side, and replaced by the frame normal or its opposite for external or internal
        /// flange faces. Nested sub-component faces are tried first, then the host's own largest
        /// face with that normal.
        /// </summary>
        protected FaceAndTransfom PickFaceForInsert(
             FamilyInstance hostBeam,
             InsertLocation insertLocation,
             FrameVectorBase fv,
             XYZ searchDirection,
             XYZ intersectionPoint,
             out XYZ faceSearchDirection)
        {
            // The reported direction holds the caller's value until it is recomputed below.
            faceSearchDirection = searchDirection;

            if (searchDirection == null)
            {
                // получаем направление поиска грани - считаем, что оно направлено вверх(к верху стены)
                searchDirection = frameBottomToTopDirection;
            }

            // Bottom placements search downward.
            if (insertLocation == InsertLocation.Bottom)
            {
                searchDirection = searchDirection.Negate();
            }

            // Open/closed face placements take the normal of the required face from the host
            // instead.
            if (InsertLocationUtils.IsLocationClosedOpenFace(insertLocation))
            {
                searchDirection = BeamOpenClosedFaceUtils.GetBeamNeededFaceNormal(hostBeam, insertLocation);
            }

            // Snapping to the host's facing orientation keeps only the side of the earlier choice.
            searchDirection = GetSearchDirection(hostBeam, searchDirection);

            // Flange placements override everything above with the frame normal: outward for
            // external, inward for internal.
            if (insertLocation == InsertLocation.ExternalFlangeFace)
            {
                searchDirection = fv.Normal;
            }

            if (insertLocation == InsertLocation.InternalFlangeFace)
            {
                searchDirection = fv.Normal.Negate();
            }

            // Captured before the fallback search, because FindPlannarFacesByDirection rewrites
            // its ref argument into local coordinates.
            faceSearchDirection = searchDirection;
            var considerNestedElements = true;
            // Details on studs search nested parts only when UseNestedElements is on; every other
            // stud type tries them first.
            if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
            {
                considerNestedElements = VertHoleSettings.UseNestedElements;
            }
            if (considerNestedElements)
            {
                List<Element> subElements = new List<Element>();
                SubComponentsUtils.GetAllSubcomonents(hostBeam, ref subElements);

                Options opt = new Options()
                {
                    ComputeReferences = true,
                };
                if (subElements.Any())
                {
                    // A nested face qualifies when its normal equals the search direction and an
                    // unbound line through the intersection point along that direction crosses it;
                    // the largest qualifying face wins.
                    var searchLine = LineUtils.NewLineUnbound(intersectionPoint, searchDirection);
                    var allFaces = subElements
                        .SelectMany(nestedElement =>
                        {
                            return nestedElement.GetFacesAll(opt, true);
                        })
                        .Where(faceAndTransfom =>
                        {
                            return faceAndTransfom.Face is PlanarFace;
                        }).ToList();
                    var first = allFaces
                        .FindAll(faceAndTransform =>
                        {
                            return searchDirection.IsVectorsEqual(faceAndTransform.GetNormal());
                        })
                        .ToList();

                    var result = first
                            .Where(faceAndTransfom =>
                            {
                                var intersections = IntersectionUtils.FindIntersectionMethod(searchLine.CreateTransformed(faceAndTransfom.T.Inverse), faceAndTransfom.Face);

                                if (intersections == null)
                                {
                                    return false;
                                }

                                return intersections.Any();
                            }).ToList().OrderBy(x => x.Face.Area).LastOrDefault();
                    if (result != null)
                    {
                        return result;
                    }
                }
                // Details on studs do not fall back to the host's own faces.
                if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                {
                    return null;
                }
            }




            PlanarFace pFaces = null;
            Transform t = null;

            try
            {
                // Fallback: the host's own planar faces with that normal, taking the largest by
                // area; null when there are none.
                var allFaces = FaceUtils.GetFacesAll(hostBeam, out t, true, false);

                var pFacesTemp = FindPlannarFacesByDirection(doc, ref searchDirection, t, allFaces, false);

                if (pFacesTemp.Count > 0)
                {
                    pFaces = pFacesTemp.OrderBy(x => x.Area).Last();
                }
            }
            catch
            {

            }

            if (pFaces != null)
            {
                return new FaceAndTransfom(pFaces, t);
            }

            return null;
        }

        /// <summary>
        /// Intersects the host's location curve with the plane through originOfFace normal to
        /// normalOfFace, the same computation as the static overload that takes a beam.
        /// </summary>
        protected XYZ GetIntersectionPointOnFace(FamilyInstance hostBeam, XYZ normalOfFace, XYZ originOfFace)
        {
            var plane = PlaneUtils.NewPlane(normalOfFace, originOfFace);

            var runningBeamLc = hostBeam.GetLocationCurveCurveAsCopy();
            XYZ intersectCenter = IntersectionUtils.CurvePlaneIntersection(runningBeamLc, plane, originOfFace, true);

            return intersectCenter;
        }
        public static XYZ GetIntersectionPointOnFaceByLine(FamilyInstance hostBeam, XYZ normalOfFace, XYZ originOfFace)
        {
            var runningBeamLc = hostBeam.GetLocationCurveCurveAsCopy();
            return GetIntersectionPointOnFaceByLine(normalOfFace, originOfFace, runningBeamLc);
        }

        /// <summary>
        /// Plane/curve intersection helper shared by the validity tests and the projections; the
        /// utility's result, possibly null, is returned as is.
        /// </summary>
        static XYZ GetIntersectionPointOnFaceByLine(XYZ normalOfFace, XYZ originOfFace, Curve lcLine)
        {
            var plane = PlaneUtils.NewPlane(normalOfFace, originOfFace);

            XYZ intersectCenter = IntersectionUtils.CurvePlaneIntersection(lcLine, plane, originOfFace, true);

            return intersectCenter;
        }

        /// <summary>
        /// Creates one detail instance on the face at the insert point and configures it. After a
        /// regeneration it is rotated to line up with the host, and a VerticalHoleInstance linking
        /// detail, host segment and stud segment is appended to Holes. Left/right insert parameters
        /// are set from the offset side, the work plane is flipped when the settings ask for it,
        /// and stud info tied to the frame host is stored. A null point returns null; a later
        /// failure still returns the instance created so far.
        /// </summary>
        protected Element InsertHole(Document doc,
            TotalFrame totalWallFrame,
            FamilySymbol framingSymbol,
            string hostSegmentUID,
            FamilyInstance topBeam,
            FaceAndTransfom faceForInsert,
            Tuple<XYZ, CurveAndVerticalSegment> intersect,
            XYZ insertPoint,
            XYZ _frameStartToEndDir,
            OffsetFromType offsetTypeLeftRightOrCenter,
            VirtualBeam supportBeam,
            bool isDetailFromStud = true,
            InsertLocation insertLocation = InsertLocation.None)
        {
            FamilyInstance detail = null;
            try
            {
                if (insertPoint != null)
                {
                    // Face normal in model coordinates; FromLeft families without the left
                    // parameter are turned about it.
                    var detailNormal = DetailsUpdaterUtils.GetNormal(faceForInsert.Face as PlanarFace, faceForInsert.T);

                    var locationPoint = XYZ.Zero;

                    detail = ZenveFen.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, faceForInsert.Face, insertPoint, locationPoint, framingSymbol);

                    if (detail != null)
                    {
                        // Regenerates so the new instance's orientation values are current before
                        // the rotation reads them.
                        doc.RegenerateDocument();
                        var rotateTopToBottomStraight = XYZ.Zero; // для straight trimble - где профиль направлен по оси Z симулируем поворот горизонтальности, чтобы нормали к граням +-45, вниз вверх

                        // Top or bottom plates not rotated by slope use the frame's left-to-right
                        // vector as the rotation target instead of the host's hand orientation.
                        if (IsTopBottomPlateAndNotRotateBySlope(totalWallFrame, hostSegmentUID))
                        {
                            rotateTopToBottomStraight = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                        }
                        RotateDetailToZeroPositionOnBeam(detail, FacingOfDetailsMustPointTo, topBeam, rotateTopToBottomStraight);

                        #region CREATE HOLE
                        // Record used later by CreateUpdateHolesInner: the created segment wraps
                        // the detail, and the host and start stud segments come from the
                        // intersection.
                        var hole = new VerticalHoleInstance();
                        hole.CreatedSegment = new FrameSegment(null);
                        hole.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                        hole.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();

                        hole.CreatedSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(detail));

                        hole.HostedOn = VerticalHoleHostType.Top;
                        hole.HostSegment = new LineBeamAndSegmentUID(topBeam.GetLocationCurveCurveAsCopy() as Line, hostSegmentUID, topBeam);
                        hole.StartStudSegment = new LineBeamAndSegmentUID(intersect.Item2.C as Line, intersect.Item2.Seg.UID, intersect.Item2.Seg.GetAllBeams(doc).FirstOrDefault(), StudType.INVALID);
                        hole.EndStudSegment = null;

                        Holes.Add(hole);
                        #endregion

                        #region OFFSET AND FROM LEFT
                        // For details on studs, a top location forces the right side and a bottom
                        // location the left side. The callers in this class pass
                        // InsertLocation.None, so their side is kept.
                        if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                        {
                            if (insertLocation == InsertLocation.Top)
                            {
                                offsetTypeLeftRightOrCenter = OffsetFromType.FromRight;
                            }
                            else if (insertLocation == InsertLocation.Bottom)
                            {
                                offsetTypeLeftRightOrCenter = OffsetFromType.FromLeft;
                            }
                        }

                        // Left side: the left parameter is set. A family without that parameter is
                        // instead turned half a turn about the axis through the insert point along
                        // the face normal.
                        if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                        {
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                            if (!detail.HasParameter(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT))
                            {
                                var angle = System.Math.PI;
                                Line axis = LineUtils.NewLineUnbound(insertPoint, detailNormal);
                                ElementTransformUtils.RotateElement(detail.Document, detail.Id, axis, angle);
                                if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                                {
                                    doc.RegenerateDocument();
                                }

                            }
                        }
                        else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
                        {
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                        }
                        else
                        {
                            // Centre: neither side parameter is set.
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                            detail.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                        }
                        #endregion

                        try
                        {
                            // FlipWorkPlane is honoured only by instances that allow it.
                            if (_vertHoleSettings != null)
                            {
                                if (_vertHoleSettings.FlipWorkPlane)
                                {
                                    if (detail.CanFlipWorkPlane)
                                    {
                                        detail.IsWorkPlaneFlipped = true;
                                    }
                                }
                            }
                        }
                        catch
                        { }

                        // Stores stud data referencing the frame host's UniqueId on the detail.
                        StudInfo.PersistOn(detail, _frameHost.UniqueId, "");
                    }
                }
            }
            catch
            {
            }

            return detail;
        }

        /// <summary>
        /// True when the id names a bottom profile segment of a frame not rotated by bottom slope,
        /// or else a top profile segment of a frame not rotated by top slope; false for anything
        /// else or a null frame.
        /// </summary>
        private bool IsTopBottomPlateAndNotRotateBySlope(TotalFrame frame, string hostSegmentUID)
        {
            if (frame != null)
            {
                var botSegment = frame.SearchBottomProfileSegment(hostSegmentUID);
                if (botSegment != null)
                {
                    return !frame.IsBottomRotateBySlope();
                }

                var topSegment = frame.SearchTopProfileSegment(hostSegmentUID);
                if (topSegment != null)
                {
                    return !frame.IsTopRotateBySlope();
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the detail about the axis hand × facing until its hand orientation matches a
        /// target. The target is the host's hand, or on an arc host the datum plane's rotate vector
        /// at the detail point, or the external vector flipped to the host hand's side. Whether the
        /// detail's hand is first reversed depends on the host's section rotation and host type. A
        /// second turn then applies the Rotate180 and Rotate90 settings.
        /// </summary>
        private void RotateDetailToZeroPositionOnBeam(FamilyInstance detail, XYZ FacingOfDetailsMustPointTo, FamilyInstance hostBeam, XYZ externalRotateVector)
        {
            try
            {
                // The host's facing orientation is the reference for deciding whether the detail's
                // hand must be reversed.
                var hostBeamFo = FaceUtils.GetFacingOrientation(hostBeam);
                var hostBeamHand = hostBeam.HandOrientation;

                // Arc hosts have no single hand direction, so the datum plane supplies one at the
                // detail's location.
                var curveOfHostBeam = hostBeam.GetLocationCurveCurve() as Arc;

                if (curveOfHostBeam != null)//для оболочки
                {
                    hostBeamHand = datumPlane.GetRotateVector(detail.GetLocationPointPoint());
                }

                // A non-zero external vector replaces the target, signed to stay on the host
                // hand's side.
                if (!PointUtils.IsTwoPointsEqual(externalRotateVector, XYZ.Zero))
                {
                    if (externalRotateVector.IsVectorPointingToSide(hostBeamHand))
                    {
                        hostBeamHand = externalRotateVector;
                    }
                    else
                    {
                        hostBeamHand = externalRotateVector.Negate();
                    }
                }

                var detailsFacingOrientation = detail.FacingOrientation;
                var detailsHandOrientation = detail.HandOrientation;

                // Rotation axis shared by both turns.
                var orientationCrossHand = detailsHandOrientation.CrossProduct(detailsFacingOrientation);

                bool withDetailsFlipFacing = false;
                var hostRotation = BeamCreator.GetSectionRotation(hostBeam);
                bool anyTrue = false;

                // Non-SSET hosts reverse the hand at section rotation 0 when the axis equals the
                // host facing, and at rotation π when its opposite does. SSET hosts apply the same
                // tests at -π/2 and π/2; for details on studs at other rotations, the test depends
                // on whether the host faces along the frame direction.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.SSET)
                {
                    if (DoubleUtilities.IsDoublesEqual(hostRotation, 0))//почему то не работает проверка rot == pi/2
                    {
                        if (orientationCrossHand.IsVectorsEqual(hostBeamFo))
                        {
                            anyTrue = true;
                            withDetailsFlipFacing = true;
                        }
                    }
                    else if (DoubleUtilities.IsDoublesEqual(hostRotation, System.Math.PI))
                    {
                        if (orientationCrossHand.Negate().IsVectorsEqual(hostBeamFo))
                        {
                            anyTrue = true;
                            withDetailsFlipFacing = true;
                        }
                    }
                }
                else
                {
                    if (DoubleUtilities.IsDoublesEqual(hostRotation, -System.Math.PI / 2))
                    {
                        if (orientationCrossHand.IsVectorsEqual(hostBeamFo))
                        {
                            anyTrue = true;
                            withDetailsFlipFacing = true;
                        }
                    }
                    else if (DoubleUtilities.IsDoublesEqual(hostRotation, System.Math.PI / 2))
                    {
                        if (orientationCrossHand.Negate().IsVectorsEqual(hostBeamFo))
                        {
                            anyTrue = true;
                            withDetailsFlipFacing = true;
                        }
                    }
                    else if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                    {
                        if (VectorUtils.IsVectorPointingToSide(hostBeamFo, FrameStartToEndDirection))
                        {
                            if (orientationCrossHand.Negate().IsVectorsEqual(hostBeamFo))
                            {
                                anyTrue = true;
                                withDetailsFlipFacing = true;
                            }
                        }
                        else
                        {
                            if (orientationCrossHand.IsVectorsEqual(hostBeamFo))
                            {
                                anyTrue = true;
                                withDetailsFlipFacing = true;
                            }
                        }
                    }
                }

                // The detail's hand, reversed when the checks above asked for it, is what gets
                // turned onto the target.
                var normalOfDetail = detail.HandOrientation;

                if (withDetailsFlipFacing)
                {
                    normalOfDetail = detail.HandOrientation.Negate();
                }

                // With the global flip-hand option, the reversal is done by flipping the instance
                // itself, after which its actual hand orientation is used.
                if (GLOBAL_SETTINGS.DETAILS_FLIP_HAND && withDetailsFlipFacing && detail.CanFlipHand)
                {
                    if (detail.flipHand())
                    {
                        doc.RegenerateDocument();
                    }
                    normalOfDetail = detail.HandOrientation;

                }

                // AngleOnPlaneTo measures in [0, 2π) about the axis. Tiny angles, and angles
                // almost equal to 2π, are treated as already aligned and skip the rotation.
                var ang = normalOfDetail.AngleOnPlaneTo(hostBeamHand, orientationCrossHand);

                if (ang > 0.001 && !DoubleUtilities.IsDoublesEqual(ang, Math.PI * 2))
                {
                    // Rotating about an unbound axis through the detail's location point keeps
                    // that point fixed.
                    Line axis = LineUtils.NewLineUnbound(detail.GetLocationPointPoint(), orientationCrossHand);
                    ElementTransformUtils.RotateElement(detail.Document, detail.Id, axis, ang);
                    if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                    {
                        doc.RegenerateDocument();
                    }
                }

                // rotate additional
                normalOfDetail = detail.HandOrientation;

                // Rotate180 asks for a half turn from the aligned hand. Rotate90 replaces the
                // target with its cross product with the bottom-to-top direction, or with the
                // start-to-end direction for details on studs. With neither setting the angle is 0
                // and no turn is made.
                if (VertHoleSettings.Rotate180)
                {
                    normalOfDetail = normalOfDetail.Negate();
                }

                if (VertHoleSettings.Rotate90)
                {
                    var bottomToTopOrStart = frameBottomToTopDirection;
                    if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                    {
                        bottomToTopOrStart = FrameStartToEndDirection;
                    }

                    normalOfDetail = normalOfDetail.CrossProduct(bottomToTopOrStart);
                }

                ang = detail.HandOrientation.AngleOnPlaneTo(normalOfDetail, orientationCrossHand);

                if (ang > 0.001 && !DoubleUtilities.IsDoublesEqual(ang, Math.PI * 2))
                {
                    Line axis = LineUtils.NewLineUnbound(detail.GetLocationPointPoint(), orientationCrossHand);
                    ElementTransformUtils.RotateElement(detail.Document, detail.Id, axis, ang);
                    if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                    {
                        doc.RegenerateDocument();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Flips a beam whose facing points directly away from the given direction; beams that
        /// cannot flip, or that face any other way, are left alone.
        /// </summary>
        public static void FlipFacingToDirection(FamilyInstance newBeam, XYZ flipFacingToDirection)
        {
            try
            {
                if (newBeam != null && newBeam.CanFlipFacing)
                {
                    if (FaceUtils.GetFacingOrientation(newBeam).Negate().IsVectorsEqual(flipFacingToDirection))
                    {
                        newBeam.flipFacing();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies only when openings are excluded. A detail is rejected when its segment shares
        /// openings with the next one; with a zero offset from the location line, also when it
        /// shares them with the opposite neighbour. Otherwise, and on any exception, the detail
        /// passes.
        /// </summary>
        protected bool IsValidCrossOpenings(CurveAndVerticalSegment curveAndVerticalSegment,
            CurveAndVerticalSegment nextCurveAndVerticalSegment,
            CurveAndVerticalSegment nextOppositeCurveAndVerticalSegment,
            VerticalHolesInfo verticalHolesInfo)
        {
            try
            {
                if (!verticalHolesInfo.IncludeOpenings)
                {
                    if (curveAndVerticalSegment.IsEqualOpenings(nextCurveAndVerticalSegment))
                    {
                        return false;
                    }

                    if (nextOppositeCurveAndVerticalSegment != null)
                    {
                        if (verticalHolesInfo.OffsetFromLocationLine && DoubleUtilities.IsDoublesEqual(verticalHolesInfo.Offset, 0))
                        {
                            if (curveAndVerticalSegment.IsEqualOpenings(nextOppositeCurveAndVerticalSegment))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Requires the gap to the neighbour on the offset side to exceed Offset. Example: an
        /// Offset of 0.5 with neighbours 0.4 apart fails. Details on studs, centre offsets and
        /// points with no neighbour on that side pass.
        /// </summary>
        protected bool IsValidDistanceLength(VerticalHolesInfo verticalHolesInfo,
            List<Tuple<XYZ, CurveAndVerticalSegment>> list,
            int i,
            OffsetFromType offsetTypeLeftRightOrCenter,
            bool detailsOnStud = false)
        {
            try
            {
                if (detailsOnStud)
                {
                    return true;
                }

                if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
                {
                    if (i < list.Count - 1)
                    {
                        return PointUtils.Get2DDistance(list[i].Item1, list[i + 1].Item1) > verticalHolesInfo.Offset;
                    }
                }
                else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                {
                    if (i > 0)
                    {
                        return PointUtils.Get2DDistance(list[i].Item1, list[i - 1].Item1) > verticalHolesInfo.Offset;
                    }
                }
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Slope filter for hosts. CutSlopedTopBottom on with CutOnlySlopedTopBottom off accepts
        /// every host; CutOnlySlopedTopBottom on accepts only sloped hosts; both off accept only
        /// non-sloped hosts. Failures accept.
        /// </summary>
        protected bool IsValidForTopBottomCut(FamilyInstance topBeam, VerticalHolesInfo verticalHolesInfo)
        {
            try
            {
                var cutOnlySlopedTopBottom = verticalHolesInfo.CutOnlySlopedTopBottom;
                var cutSlopedTopBottom = !verticalHolesInfo.CutSlopedTopBottom;

                bool anyNotSloped = !cutOnlySlopedTopBottom && !cutSlopedTopBottom;

                if (!anyNotSloped)
                {
                    var curveOfBeam = topBeam.GetLocationCurveCurve();
                    var vectorOfLcBeam = VectorUtils.GetVectorOfCurve(curveOfBeam);
                    var isSlopedTopOrBottom = false;
                    // An arc host is sloped when its curve vector makes a non-zero angle with the
                    // frame direction in the frame's plane; a straight host is sloped when it is
                    // not parallel to that direction.
                    if (curveOfBeam is Arc)
                    {
                        var angle = FrameStartToEndDirection.AngleOnPlaneTo(vectorOfLcBeam, FrameStartToEndDirection.CrossProduct(FrameBottomToTopDirection));
                        isSlopedTopOrBottom = !AngleUtils.IsAngle0(angle);
                    }
                    else
                    {
                        if (!VectorUtils.IsVectorsEqualAnySide(FrameStartToEndDirection, vectorOfLcBeam))
                        {
                            isSlopedTopOrBottom = true;
                        }
                    }

                    if (cutOnlySlopedTopBottom)
                    {
                        return isSlopedTopOrBottom;
                    }
                    else
                    {
                        return !isSlopedTopOrBottom;
                    }
                }
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Requires the neighbour to lie at least MinDistanceBetweenStuds away in 2D. A lone
        /// intersection paired with itself passes, while an out-of-range index throws and fails.
        /// </summary>
        protected bool IsValidMinDistance(XYZ p0, List<Tuple<XYZ, CurveAndVerticalSegment>> list, int nextIndex, VerticalHolesInfo verticalHolesInfo)
        {
            try
            {
                if (list.Count == 1 && nextIndex == 0)
                    return true;

                var p1 = list[nextIndex].Item1;

                var dist = PointUtils.Get2DDistance(p0, p1);

                if (dist >= verticalHolesInfo.MinDistanceBetweenStuds)
                {
                    return true;
                }
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Slides the point onto the face plane along the support's direction. For a straight
        /// support this uses a 20-unit line through the point parallel to it; for an arc support,
        /// the arc moved to the point and made unbound. If that misses and the location is a side
        /// face, the point is projected perpendicularly instead; otherwise the result is null.
        /// </summary>
        public XYZ ProjectInsertPointOnHostFace(FaceAndTransfom faceForInsert, XYZ insertPoint, VirtualBeam supportBeam, InsertLocation insertLocation)
        {
            XYZ retVal = null;

            Line lWeb;

            IntersectionResultArray iWeb;
            try
            {
                if (insertPoint != null)
                {
                    var detailNormal = DetailsUpdaterUtils.GetNormal(faceForInsert.Face as PlanarFace, faceForInsert.T);

                    var faceOrigin = (faceForInsert.Face as PlanarFace).Origin;
                    if (faceForInsert.T != null)
                    {
                        faceOrigin = faceForInsert.T.OfPoint(faceOrigin);
                    }

                    Curve translatedLc = null;

                    var curve = supportBeam.LocationCurve;

                    if (curve is Arc)
                    {
                        translatedLc = CurveUtils.MoveArcOnPlaneWithOrigin(curve as Arc, insertPoint);
                        translatedLc = CurveUtils.MakeUnbound(translatedLc);
                    }
                    else
                    {
                        var dir = VectorUtils.GetVectorOfCurve(curve);
                        translatedLc = LineUtils.NewLineBound(insertPoint + dir.Negate() * 10, insertPoint + dir * 10);
                    }

                    retVal = IntersectionUtils.CurvePlaneIntersection(translatedLc, PlaneUtils.NewPlane(detailNormal, faceOrigin), insertPoint, false);

                    if (retVal == null && InsertLocationUtils.IsLocationOnSideFaces(insertLocation))
                    {
                        retVal = ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(detailNormal, faceOrigin), insertPoint);
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Returns the host's facing orientation, reversed when it points against searchDirection.
        /// Example: facing (0,0,1) with search (0,0,-1) gives (0,0,-1); a perpendicular search
        /// keeps the facing.
        /// </summary>
        protected XYZ GetSearchDirection(FamilyInstance topBeam, XYZ searchDirection)
        {
            var faceNormal = FaceUtils.GetFacingOrientation(topBeam);

            if (searchDirection.DotProduct(faceNormal) < 0)
            {
                return faceNormal.Negate();
            }

            return faceNormal;
        }

        #endregion
        /// <summary>
        /// Overridable step for top plates; the base does nothing, and CreateUpdateHolesInner calls
        /// it first in each pass.
        /// </summary>
        public virtual void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
        }

        /// <summary>
        /// Overridable step for bottom plates; it does nothing in the base.
        /// </summary>
        public virtual void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
        }

        /// <summary>
        /// Overridable step for sills; it does nothing in the base.
        /// </summary>
        public virtual void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
        }
        #region InsertDetails

        #endregion
        /// <summary>
        /// Pipeline for one top profile segment, shared by subclasses. The callback supplies the
        /// support member, and studType reaches CalculateInsertPoint and the joint test, so top
        /// covers pass that test. InsertHole receives the host segment's UID to decide slope-based
        /// rotation.
        /// </summary>
        protected void InsertDetailsOnTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft,
            Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ,
            CurveAndVerticalSegment>>> topSeg,
            FamilyInstance hostBeam,
            InsertLocation insertLocation,
            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback,
            StudType studType)
        {
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    XYZ faceSearchDirection;
                    var faceForInsert = PickFaceForInsert(hostBeam,
                        insertLocation,
                        totalWallFrame.CommonWallFrameInfo.FrameV,
                        null,
                        topSeg.Item2[i].Item1,
                        out faceSearchDirection);

                    if (faceForInsert != null)
                    {
                        var intersect1 = topSeg.Item2[i];
                        // The callback lets subclasses choose or wrap the support member for this
                        // intersection.
                        var supportBeam = getVirtualBeamCallback.Invoke(vecOfLeft, intersect1, doc);
                        if (!IsSupportStudValid(supportBeam))
                        {
                            continue;
                        }

                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide);

                        var isValidMinDistance = IsValidMinDistance(intersect1.Item1, topSeg.Item2, nextIndex, VertHoleSettings);
                        if (isValidMinDistance && IsValidCrossOpenings(intersect1.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;
                            var retVal = CalculateInsertPoint(totalWallFrame,
                                vecOfLeft,
                                    topSeg.Item2,
                                intersect1,
                                nextIndex,
                                hostBeam,
                                doc,
                                insertLocation,
                                ref faceForInsert,
                                supportBeam,
                                out boundary,
                                virtualLeftRightDirection,
                                faceSearchDirection,
                                studType);

                            var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, virtualLeftRightDirection);
                            if (isValidDistanceLength)
                            {
                                // Projection has to follow CalculateInsertPoint, because that call
                                // may swap faceForInsert.
                                retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, insertLocation);
                                var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, hostBeam, insertLocation);
                                var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, retVal, insertLocation, studType);
                                if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                {
                                    AddToCreatedDictionary(InsertHole(
                                            doc,
                                            totalWallFrame,
                                            framingSymbol,
                                            topSeg.Item1.Seg.UID,
                                            hostBeam,
                                            faceForInsert,
                                            intersect1,
                                            retVal,
                                            vecOfLeft,
                                            virtualLeftRightDirection,
                                            supportBeam,
                                            false,
                                            InsertLocation.None),
                                        hostBeam);
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Bottom-segment version of the same pipeline; bottom pads pass the joint test through
        /// studType.
        /// </summary>
        protected void InsertDetailsBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            XYZ vecOfLeft,
            Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg,
            FamilyInstance hostBeam,
            InsertLocation insertLocation,
            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback,
            StudType studType)
        {
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    XYZ faceSearchDirection;
                    var faceForInsert = PickFaceForInsert(hostBeam,
                        insertLocation,
                        totalWallFrame.CommonWallFrameInfo.FrameV,
                        null,
                        topSeg.Item2[i].Item1,
                        out faceSearchDirection);

                    if (faceForInsert != null)
                    {
                        var intersect1 = topSeg.Item2[i];
                        var supportBeam = getVirtualBeamCallback.Invoke(vecOfLeft, intersect1, doc);
                        if (!IsSupportStudValid(supportBeam))
                        {
                            continue;
                        }
                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide);
                        var isValidMinDistance = IsValidMinDistance(intersect1.Item1, topSeg.Item2, nextIndex, VertHoleSettings);
                        if (isValidMinDistance && IsValidCrossOpenings(intersect1.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;

                            var retVal = CalculateInsertPoint(totalWallFrame,
                                vecOfLeft,
                                    topSeg.Item2,
                                intersect1,
                                nextIndex,
                                hostBeam,
                                doc,
                                insertLocation,
                                ref faceForInsert,
                                supportBeam,
                                out boundary,
                                virtualLeftRightDirection,
                                faceSearchDirection,
                                studType);

                            var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, virtualLeftRightDirection);
                            if (isValidDistanceLength)
                            {
                                retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, insertLocation);
                                var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, hostBeam, insertLocation);
                                var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, retVal, insertLocation, studType);
                                if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                {
                                    AddToCreatedDictionary(InsertHole(
                                            doc,
                                            totalWallFrame,
                                            framingSymbol,
                                            topSeg.Item1.Seg.UID,
                                            hostBeam,
                                            faceForInsert,
                                            intersect1,
                                            retVal,
                                            vecOfLeft,
                                            virtualLeftRightDirection,
                                            supportBeam,
                                            false,
                                            InsertLocation.None),
                                        hostBeam);
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Sill version of the pipeline. It passes the host beam's UniqueId as the segment id to
        /// InsertHole, so IsTopBottomPlateAndNotRotateBySlope looks up that id among the top and
        /// bottom profile segments.
        /// </summary>
        protected void InsertDetailsOnSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            XYZ vecOfLeft,
            Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg,
            FamilyInstance hostBeam,
            InsertLocation insertLocation,
            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback,
            StudType studType)
        {
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    XYZ faceSearchDirection;
                    var faceForInsert = PickFaceForInsert(hostBeam,
                        insertLocation,
                        totalWallFrame.CommonWallFrameInfo.FrameV,
                        null,
                        topSeg.Item2[i].Item1,
                        out faceSearchDirection);

                    if (faceForInsert != null)
                    {
                        var intersect1 = topSeg.Item2[i];
                        var supportBeam = getVirtualBeamCallback.Invoke(vecOfLeft, intersect1, doc);
                        if (!IsSupportStudValid(supportBeam))
                        {
                            continue;
                        }
                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide);
                        var isValidMinDistance = IsValidMinDistance(intersect1.Item1, topSeg.Item2, nextIndex, VertHoleSettings);
                        if (isValidMinDistance && IsValidCrossOpenings(intersect1.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextIndexOnOppositeSide].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;



                            var retVal = CalculateInsertPoint(totalWallFrame,
                                vecOfLeft,
                                    topSeg.Item2,
                                intersect1,
                                nextIndex,
                                hostBeam,
                                doc,
                                insertLocation,
                                ref faceForInsert,
                                supportBeam,
                                out boundary,
                                virtualLeftRightDirection,
                                faceSearchDirection,
                                studType);

                            var isValidDistanceLength = IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, virtualLeftRightDirection);
                            if (isValidDistanceLength)
                            {
                                retVal = ProjectInsertPointOnHostFace(faceForInsert, retVal, supportBeam, insertLocation);
                                var isValidInsertPoint = IsValidInsertPoint(retVal, faceForInsert, virtualLeftRightDirection, supportBeam, hostBeam, insertLocation);
                                var isBeamLcIntersectingFaceFlane = IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, retVal, insertLocation, studType);
                                if (isValidInsertPoint && isBeamLcIntersectingFaceFlane)
                                {
                                    AddToCreatedDictionary(InsertHole(
                                            doc,
                                            totalWallFrame,
                                            framingSymbol,
                                            hostBeam.UniqueId,
                                            hostBeam,
                                            faceForInsert,
                                            intersect1,
                                            retVal,
                                            vecOfLeft,
                                            virtualLeftRightDirection,
                                            supportBeam,
                                            false,
                                            InsertLocation.None),
                                        hostBeam);
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Overridable step for top covers; it does nothing in the base.
        /// </summary>
        public virtual void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
        }
        /// <summary>
        /// Overridable step for bottom pads; it does nothing in the base.
        /// </summary>
        public virtual void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
        }

        /// <summary>
        /// With AddDetailsOnlyIfVerticalElementHasLeftRight on, a support counts only when its
        /// LEFT_SIDE or RIGHT_SIDE parameter is true. With the option off, or with no beam, every
        /// support counts.
        /// </summary>
        private bool IsSupportStudValid(VirtualBeam supportStud)
        {
            var ret = true;

            if (supportStud?.Beam != null && this.VertHoleSettings.AddDetailsOnlyIfVerticalElementHasLeftRight)
            {
                var leftSide = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(supportStud.Beam, GLOBAL_PARAMETERS.LEFT_SIDE);
                var rightSide = FramingParameterUtils.GetParameterValueAsBooleanNotNullable(supportStud.Beam, GLOBAL_PARAMETERS.RIGHT_SIDE);
                ret = leftSide || rightSide;
            }

            return ret;
        }
    }
}
