/*
 * Builds, aligns and persists the framing of one compound-structure layer of a host such as a
 * wall, floor or part. Profile curve models, the needed top and bottom plate models, openings,
 * core connection data and the top center point are computed lazily and cached in fields. Reading
 * one often triggers others, and nulling a backing field forces a rebuild on the next read.
 * FrameWall runs the whole sequence, sharing one cached FramingUpdater and these models among
 * plate updaters and the opening, T-join, ridge, stud and nogging creators, then cuts, marks and
 * persists. Static helpers trim top and bottom plate segments to side studs or triangle ends, and
 * reconnect neighbouring curves after they are offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using Ac.ProgressBar;
using System.Collections.Concurrent;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.Attributes;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.Utilities;
using Transaction = Autodesk.Revit.DB.Transaction;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Repository;
using Floor = Autodesk.Revit.DB.Floor;
using Line = Autodesk.Revit.DB.Line;
using Plane = Autodesk.Revit.DB.Plane;
using Wall = Autodesk.Revit.DB.Wall;
using XYZ = Autodesk.Revit.DB.XYZ;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing {
   public class WallFramingManager : FramingManager.FramingManagerBase {
      /// <summary>
      /// Cached profile model of the host layer. It is built on the first read of
      /// FrameHostProfileCurveModel and reset to null by the opening callback when opening analysis
      /// changes the profile size.
      /// </summary>
      private ProfileCurveModel _frameHostProfileCurveModel;
      /// <summary>
      /// Cached model of the profile with openings. It also passes through
      /// FixHackProfileCurveModel, but its slope-only snapshot is discarded.
      /// </summary>
      private ProfileCurveModel _frameHostWithOpeningsProfileCurveModel;
      /// <summary>
      /// Cached plate models. FrameWall clears both when ridges are configured, so the next reads
      /// rebuild them from the updated side segments.
      /// </summary>
      private TopProfileModel _neededTopProfileModel;
      private BottomProfileModel _neededBottomProfileModel;
      /// <summary>
      /// Openings after size filtering, computed once. FrameWall copies this filtered list into
      /// Frame.FrameOpenings.
      /// </summary>
      private List<FrameOpening> _frameHostOpenings;
      private FrameVectors _framesVectors;
      /// <summary>
      /// Both connection infos are filled only for Wall direct hosts. They differ only in the sixth
      /// argument passed to GetWallCoreStartEndPoint, which is true for the analytical-lengthening
      /// variant.
      /// </summary>
      private CoreConnectionInfo _wallConnectionInfo;
      private CoreConnectionInfo _wallConnectionInfoValidForLenthenAnalytical;
      /// <summary>
      /// Top center point in the datum plane. The setter ignores writes while
      /// ProfileTopCenterPointIsLocked is set.
      /// </summary>
      private XYZ _profileTopCenterPoint;
      /// <summary>
      /// Single updater per manager, created by GetFramingUpdater. It carries the T-join split
      /// lists between FrameWall steps. HasGapsInLayerAndGapHasExtendTopBottomPlateSettings reads
      /// it directly, so that check expects GetFramingUpdater to have run first.
      /// </summary>
      private FramingUpdater _reUpdater;
      private FramePolygon _framePolygon;
      private CurtainWallProfileCurveModelCalculator _curtainWallModel;
      /// <summary>
      /// Output of FixHackProfileCurveModel: the profile model after the slope-rotation shifts but
      /// before the sloped-offset recalculation. When no recalculation is required, it is a model
      /// over the untouched curve lists.
      /// </summary>
      private ProfileCurveModel _modifiedByRotateBySlopeButNotByOffsets;
      /// <summary>
      /// Lazy: the first read computes the point from the side endpoints and the profile top. The
      /// setter projects any written value onto the datum plane.
      /// </summary>
      public XYZ ProfileTopCenterPoint {
         get {
            if (_profileTopCenterPoint == null) {
               _profileTopCenterPoint = GetProfileTopCenterPoint();
            }
            return _profileTopCenterPoint;
         }
         set {
            if (!ProfileTopCenterPointIsLocked) {
               // Projection can throw or yield null. In either case the unprojected value is
               // stored, so the property is still set.
               XYZ try2XYZ = null;
               try {
                  try2XYZ = DatumPlane.PointProjectionOnPlane(value);
               } catch {
               }
               if (try2XYZ != null) {
                  _profileTopCenterPoint = try2XYZ;
               } else {
                  _profileTopCenterPoint = value;   
               }
            }
         }
      }
      public FrameSymbols FramingSymbols { get; internal set; }
      /// <summary>
      /// Built from ParentHost rather than DirectFrameHost, and cached. Its LeftToRight vector is
      /// what Init hands to TmpFrame.
      /// </summary>
      public FrameVectors FramesVectors {
         get {
            if (_framesVectors == null) {
               _framesVectors = new FrameVectors(FrameHost.ParentHost);
            }
            return _framesVectors;
         }
         set { _framesVectors = value; }
      }
      public ProfileCurveModel ModifiedByRotateBySlopeButNotByOffsets => _modifiedByRotateBySlopeButNotByOffsets;
      /// <summary>
      /// Filled only when FrameLayersByCurrentLayerProfile is on, during the first read of
      /// FrameHostProfileCurveModel. Otherwise it stays null. The top and bottom calculators
      /// receive it as it is.
      /// </summary>
      public ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo ProfileCurvesWithJoinedSlopedFaceInfo { get; private set; }

      public ProfileCurveModel FrameHostProfileCurveModel {
         get {
            if (_frameHostProfileCurveModel == null) {
               // The raw model comes from the layer profile, with LeftToRight as the ordering
               // direction. The steps below modify it in place.
               _frameHostProfileCurveModel =
                  ProfileCurveModelUtils.GetProfileCurveModel(FrameHost, FrameHostProfile, FramesVectors.LeftToRight);
               if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile) {
                  // Sloped-face data is taken from the direct host against the frame plane before
                  // any offsets are applied to the model, so it describes the unshifted edges.
                  ProfileCurvesWithJoinedSlopedFaceInfo =
                     new ReintersectOnLayerByPlane().SetProfileModelEdgeSlopes(FrameHost.DirectFrameHost,
                        FrameHostProfile.ProfilePlane.FramePlane,
                        _frameHostProfileCurveModel);
                  // The static switch lets current-layer mode skip the offset and slope rework.
                  // The other mode always applies it.
                  if (AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile) {
                     _frameHostProfileCurveModel =
                        FixHackProfileCurveModel(_frameHostProfileCurveModel, out _modifiedByRotateBySlopeButNotByOffsets);
                  }
               } else {
                  _frameHostProfileCurveModel =
                     FixHackProfileCurveModel(_frameHostProfileCurveModel, out _modifiedByRotateBySlopeButNotByOffsets);
               }
            }
            return _frameHostProfileCurveModel;
         }
         set { _frameHostProfileCurveModel = value; }
      }

      public ProfileCurveModel FrameHostWithOpeningsProfileCurveModel {
         get {
            if (_frameHostWithOpeningsProfileCurveModel == null) {
               _frameHostWithOpeningsProfileCurveModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(FrameHostProfile.ProfileWithOpenings, null, FramesVectors.LeftToRight, FramesVectors.BottomToTop, true);
               if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile) {
                  // The slope-only snapshot output is discarded, so
                  // _modifiedByRotateBySlopeButNotByOffsets keeps the value produced from the
                  // plain profile model.
                  _frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel, out _); // Supress modifiedByRotateBySlopeButNotByOffsets output
               } else {
                  _frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel, out _); // Supress modifiedByRotateBySlopeButNotByOffsets output
               }
            }
            return _frameHostWithOpeningsProfileCurveModel;
         }
         set { _frameHostWithOpeningsProfileCurveModel = value; }
      }


      /// <summary>
      /// Lazy. GetNeededTopProfileModel uses ProfileTopCenterPoint and TmpFrame.Center, so it
      /// relies on Init having run in the constructor.
      /// </summary>
      public TopProfileModel NeededTopProfileModel {
         get {
            if (_neededTopProfileModel == null) {
               _neededTopProfileModel = GetNeededTopProfileModel();
            }
            return _neededTopProfileModel;
         }
         internal set { _neededTopProfileModel = value; }
      }
      /// <summary>
      /// Lazy. It uses TmpFrame.Center and the sloped-face info captured with
      /// FrameHostProfileCurveModel. The public setter lets the opening callback clear it.
      /// </summary>
      public BottomProfileModel NeededBottomProfileModel {
         get {
            if (_neededBottomProfileModel == null) {
               _neededBottomProfileModel = GetNeededBottomProfileModel();
            }
            return _neededBottomProfileModel;
         }
         set { _neededBottomProfileModel = value; }
      }
      public List<FrameOpening> FrameHostOpenings {
         get {
            if (_frameHostOpenings == null) {
               // The size is captured before opening analysis, which may reshape the profile. The
               // callback compares the later size against it.
               var profileSizePriorOpeningAnalysis = FrameHostProfile.Profile.Size;
               // Callback handed to GetOpeningsForFraming. It returns the current plain and
               // with-openings models, rebuilding them first if the profile size changed.
               Func<HostObjectProfileInLayer, Tuple<ProfileCurveModel, ProfileCurveModel>> re = modifiedProfile => {
                  var isRegenerationNeeded = profileSizePriorOpeningAnalysis != FrameHostProfile.Profile.Size;
                  if (isRegenerationNeeded) {
                     // Clearing these fields and both needed plate models makes every dependent
                     // model rebuild from the reshaped profile. The two properties are then read
                     // at once, so the rebuild happens here rather than later.
                     _frameHostProfileCurveModel = null;
                     FrameHostWithOpeningsProfileCurveModel = null;
                     NeededBottomProfileModel = null;
                     NeededTopProfileModel = null;
                     var regeneratedProfileCurveModel = FrameHostProfileCurveModel;
                     var regeneratedWithOpeningsProfileCurveModel = FrameHostWithOpeningsProfileCurveModel;
                  }
                  return new Tuple<ProfileCurveModel, ProfileCurveModel>(FrameHostProfileCurveModel, FrameHostWithOpeningsProfileCurveModel);
               };
               _frameHostOpenings = FrameOpeningUtils.GetOpeningsForFraming(FrameHost, FramingSymbols.VerticalStudSymbol.Symbol,Frame, FrameHostProfile,null, FrameHostProfileCurveModel, FrameHostWithOpeningsProfileCurveModel, re);
               // Drops openings outside the configured size limits. The null-conditional chain
               // yields null when any settings object along the path is null.
               _frameHostOpenings = Frame?.CommonWallFrameInfo?.ToolsSettings?.OpeningSizeLimits?.Filter(_frameHostOpenings);
               // Identity data is stored on each opening element before side cut-out handling.
               SetOpeningExtendedDataForCopyFrameReasons(_frameHostOpenings);
               // While the list is first built, side cut-out openings get the chance to null the
               // frame sides.
               SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameHostOpenings, Frame);
            }
            return _frameHostOpenings;
         }
         internal set { _frameHostOpenings = value; }
      }
      public CoreConnectionInfo WallConnectionInfoValidForLenthenAnalytical {
         get {
            // Returns null for non-wall direct hosts on every read, because both the cache check
            // and the computation require a Wall.
            if (_wallConnectionInfoValidForLenthenAnalytical == null && FrameHost.DirectFrameHost is Wall) {
               // The vertical stud symbol's B dimension is passed as the stud width, with a zero
               // offset.
               _wallConnectionInfoValidForLenthenAnalytical = WallCoreConnectionUtilities.GetWallCoreStartEndPoint((FrameHost.DirectFrameHost as Wall), FrameHostProfile,Frame, FramingSymbols.VerticalStudSymbol.B,0, true, true);
            }
            return _wallConnectionInfoValidForLenthenAnalytical;
         }
      }
      public CoreConnectionInfo WallConnectionInfo {
         get {
            if (_wallConnectionInfo == null && FrameHost.DirectFrameHost is Wall) {
               _wallConnectionInfo = WallCoreConnectionUtilities.GetWallCoreStartEndPoint((FrameHost.DirectFrameHost as Wall), FrameHostProfile,Frame, FramingSymbols.VerticalStudSymbol.B, 0, false, true);
            }
            return _wallConnectionInfo;
         }
      }

      public CurtainWallProfileCurveModelCalculator CurtainWallModel {
         get {
            if (_curtainWallModel == null) {
               // Built once per manager from the host, the datum plane and the frame.
               _curtainWallModel = new CurtainWallProfileCurveModelCalculator(FrameHost, DatumPlane, Frame);
            }
            return _curtainWallModel;
         }
      }

      /// <summary>
      /// Returns a new, uncached model on each call; NeededBottomProfileModel caches one of these.
      /// Inputs are the current layer width, the sloped-face info and TmpFrame.Center, so Init must
      /// have set the center first.
      /// </summary>
      public BottomProfileModel GetNeededBottomProfileModel(bool bottomPad = false) {
         var calculator = new BottomProfileModelCalculator(DatumPlane, null, Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);
         return calculator.GetBottomProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, false, null, null, false, false);
      }

      /// <summary>
      /// Builds a fresh top model from FrameHostProfileCurveModel using ProfileTopCenterPoint and
      /// the current layer. Reading FrameHostProfileCurveModel here can trigger its lazy build.
      /// </summary>
      public TopProfileModel GetNeededTopProfileModel(bool topCover = false, double topWithExternal = 0) {
         var calculator = new TopProfileModelCalculator(DatumPlane, ProfileTopCenterPoint, FrameHostProfile.GetCurrentLayer(), Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);
         return calculator.GetTopProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, false);
      }

      /// <summary>
      /// Runs only for curtain-wall hosts. It merges frame opening boxes with the gap boxes among
      /// tJoinBoxes and lets the updater create additional elements around them. When at least one
      /// curtain vertical is not a stud, it reruns the nogging update with the first nogging
      /// manager and empty box lists. Any exception ends the step silently.
      /// </summary>
      internal void AddCurtainWallsShortStudsAsSupportStuds(List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater) {
         try {
            if (CurtainWallAnalyzer.IsCurtainWall(FrameHost)) {
               var openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, false, false, true, null);
               openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
               var elementBoxes = reUpdater.GetOpeningBoxesFromElements(false);
               reUpdater.UpdateAdditionalElements(Frame, this, openingBoxes, elementBoxes);
               if (CurtainWallModel.IsAtLeastOneVerticalNotStud) {
                  new UpdateNoggingsProcessManager(reUpdater).UpdateNoggings(Frame.NoggingManagers.Managers.FirstOrDefault(), Frame, this, new List<OrientedXYZBox>(), new List<OrientedXYZBox>(), false, FramingSymbols.VerticalStudSymbol.Symbol, new List<OrientedBoundingBoxFromElements>());
               }
            }
         } catch {
         }
      }

      /// <summary>
      /// Returns true only when UpdateDetails(true) reports true, which FrameWall treats as a stop.
      /// Nothing happens unless the global setting is on and the configuration named by
      /// InitialConfigurationName exists. Existing details are deleted before the update, so it
      /// starts from none. Exceptions give false.
      /// </summary>
      private bool CreateDetails(FramingUpdater updater) {
         try {
            if (GLOBAL_SETTINGS.AddDetailsWithFrameCommand) {
               var repository = FrameDetailsConfigurationRepository.GetRepository();
               var configuration = repository.GetConfiguration(Frame.CommonWallFrameInfo.InitialConfigurationName);
               if (configuration != null) {
                  FrameDetailsConfigurationUtils.IsAllTypesValid(configuration, GLOBAL_SETTINGS.GlobalDetailsStatic);
                  AddDetailsInFrame.AssignDetailsConfiguration(Frame, configuration);
                  FramingUpdater.DeleteAllDetails(Frame, FrameHost.Document, false, false);
                  if (updater.UpdateDetails(true)) {
                     return true;
                  }
               }
            }
         } catch {
         }
         return false;
      }

      /// <summary>
      /// Parts are created from ParentHost only when it has no part maker yet. When parts must be
      /// hidden, the document is regenerated first so the new parts exist before HideParts runs. If
      /// a maker already exists, the parts are only hidden.
      /// </summary>
      private void CreateParts() {
         try {
            if (GLOBAL_SETTINGS.CreatePartsWithFrameCommand) {
               var partMaker = PartUtils.GetAssociatedPartMaker(FrameHost.Document, FrameHost.ParentHost.Id);
               if (partMaker == null) {
                  PartUtils.CreateParts(FrameHost.Document, new List<ElementId> { FrameHost.ParentHost.Id });
                  if (GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand) {
                     DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
                     PartResetManager.HideParts(FrameHost);
                  }
               } else if (GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand) {
                  PartResetManager.HideParts(FrameHost);
               }
            }
         } catch {
         }
      }

      public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame) {
         // Uses the frame's main layer and default settings, and passes the frame itself, so the
         // constructor reuses it instead of loading one.
         return new WallFramingManager(frameHost, frame.LayerInfo.MainLayer, frame.DefaultFrameInfo, frame);
      }

      public static WallFramingManager GetFrameManager(TotalFrame frame, Document doc) {
         // Resolves the host from the frame's stored info in the given document.
         return GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame);
      }

      /// <summary>
      /// The frame comes from one of three sources. An external frame is used as given. Otherwise a
      /// frame stored on the element is loaded and its own defaults are reapplied. If none exists,
      /// a new frame is created with the host UniqueId, the current default configuration and a
      /// layer info, and its data is refreshed.
      /// </summary>
      public WallFramingManager(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo defaultSettings = null, TotalFrame totalWallFrameExternal = null) : base(frameHost, layer) {
         if (totalWallFrameExternal != null) {
            Frame = totalWallFrameExternal;
         } else {
            Frame = TotalFrameUtils.GetTotalFrameFromElement(frameHost, layer);
            if (Frame == null) {
               Frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { WallUID = frameHost.UniqueId } };
               if (defaultSettings == null) defaultSettings = DataClasses.DefaultConfig.Config.DefaultConfigurationName.GetCurrentConfig();
               Frame.LayerInfo = new HostObjectLayerForConfig(frameHost.Document, layer);
               Frame.SetDefault(defaultSettings, true, true);
               TotalFrameUtils.RefreshInfo(Frame, frameHost);
            } else {
               Frame.SetDefault(Frame.GetDefaultFrameInfo(), false, false);
            }
         }
         FramingSymbols = new FrameSymbols(this);
         // Returns early on user cancel; in that case TmpFrame is not created here and Init is not
         // called.
         if (Progress.IsShown && Progress.WasTerminatedByUser) {
            return;
         }
         // TmpFrame is told whether corner ridges exist, and DLR calculation is disabled according
         // to the frame's setting.
         TmpFrame = new FrameInfo(Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyCornerRidges());
         TmpFrame.DisableDLRCalculation = TopProfileModelCalculator.IsDlrCalculationDisabled(Frame);
         // Init reads ProfileTopCenterPoint. Its first read computes the point and so builds
         // FrameHostProfileCurveModel during construction.
         Init(out _, out _);
      }
      /// <summary>
      /// Sets TmpFrame's left and right vectors (right is left negated) and its center. Callers
      /// that discard the out values call it only for these effects on TmpFrame.
      /// </summary>
      public void Init(out XYZ leftDir, out XYZ rightDir) {
         leftDir = FramesVectors.LeftToRight;
         rightDir = leftDir.Negate();
         TmpFrame.Left = leftDir;  
         TmpFrame.Right = rightDir;  
         TmpFrame.Center = ProfileTopCenterPoint;  
      }







      /// <summary>
      /// Main framing sequence. It returns true when it stops early, either because the user
      /// cancelled or because a step returned true. It returns false after a normal finish and after
      /// a king-stud overlap (once the frame is persisted); an exception goes on to the caller, which
      /// rolls the layer's framing back. Steps build on one another's results: the profile models
      /// come first, then sides, plates, openings, T-joins, ridges, studs, noggings, miters, splits,
      /// details, cuts, persistence, parts and plate splitting.
      /// </summary>
      public bool FrameWall() {
         try {
            // Copies the filtered openings into the frame. Reading FrameHostOpenings may rebuild
            // the profile models through the opening callback.
            Frame.FrameOpenings = FrameHostOpenings.ToList();
            // Joined openings are recomputed before each opening refreshes its info against the
            // layer profile.
            FrameOpeningUtils.RecalculateJoinedOpenings(Frame.FrameOpenings, Frame, FrameHost, DatumPlane);
            foreach (var frameOpening in Frame.FrameOpenings) {
               frameOpening.UpdateInfo(FrameHost.Document, Frame, FrameHostProfile, frameOpening.OpeningInfo.ProfileOfOpening);
            }
            // Reading CurtainWallModel builds and caches the calculator at this point in the
            // sequence.
            var curtainWallModel = CurtainWallModel;

            // Reading NeededTopProfileModel builds it with the center set by Init. Its nodes and
            // segment groups are copied into the frame.
            Frame.TopProfileNodes = NeededTopProfileModel.ProfileNodes;
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }

            Frame.TopLeftProfileSegmentGroup = NeededTopProfileModel.LeftSegmentGroup;
            Frame.TopRightProfileSegmentGroup = NeededTopProfileModel.RightSegmentGroup;

            Frame.BottomLeftProfileSegmentGroup = NeededBottomProfileModel.LeftSegmentGroup;
            Frame.BottomRightProfileSegmentGroup = NeededBottomProfileModel.RightSegmentGroup;

            // The pad and cover models come from fresh calculator calls and are not cached. Only
            // their segment groups go into Frame.BottomPad and Frame.TopCover.
            var bottomPad= GetNeededBottomProfileModel(true);

            Frame.BottomPad.LeftSegmentGroup = bottomPad.LeftSegmentGroup;
            Frame.BottomPad.RightSegmentGroup = bottomPad.RightSegmentGroup;

            // The top cover call receives the side width from the frame's profile side data.
            var topPad = GetNeededTopProfileModel(true, TmpProfileSideDataUtils.GetProfileSideData(Frame, true).SideWidth);

            Frame.TopCover.LeftSegmentGroup = topPad.LeftSegmentGroup;
            Frame.TopCover.RightSegmentGroup = topPad.RightSegmentGroup;

            Frame.BottomProfileNodes = NeededBottomProfileModel.ProfileNodes;

            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            // The center used so far is stored on the frame in serializable form.
            Frame.CommonWallFrameInfo.TopProfileCenterPoint = new Revit.Extentions.Serialization.XYZ(TmpFrame.Center);

            // Creates or reuses the shared updater. Its OpeningBoxes come from the openings
            // already assigned to the frame.
            var framingUpdater = GetFramingUpdater();
            NoggingsManagerUtils.InitAllNoggingsManagers(FrameHost, Frame, Frame.GetDefaultFrameInfo(),
               FrameHost.Document, false);

            // Side segments are rebuilt from an empty list, then side cut-out openings may null
            // them. Only after that is the top center recomputed, because GetProfileTopCenterPoint
            // reads side and end data.
            Frame.SideSegments = new List<EndFrameSegment>();
            framingUpdater.UpdateSideSegments(Frame,this,true,false);
            SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(this);
            // The setter projects the new point onto the datum plane unless the point is locked.
            ProfileTopCenterPoint = GetProfileTopCenterPoint();
            FrameAllignUtils.AllignWithMainFrame(this, framingUpdater);

            // With ridges, the cached plate models are dropped so the next reads rebuild them
            // after the side update and alignment.
            if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges()) {
               _neededTopProfileModel = null;
               _neededBottomProfileModel = null;
            }
            AllignFramingByBasePointIfNeeded();
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }

            // T-join splits are recomputed from the wall connection data and stored on the
            // updater. The plate updaters below receive the same list.
            framingUpdater._neededTJoinSplits = framingUpdater.RecalculateNeedSplits(WallConnectionInfo);
            // Top plates and top cover each get an updater; the trailing true marks the cover
            // variant.
            var updaterTop = TopProfileUpdaterFactory.Create(this, framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits, framingUpdater.SetFlangeForTop);
            var updaterTopCover = TopProfileUpdaterFactory.Create(this, framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits, framingUpdater.SetFlangeForTop, true);
            // Each update compares the frame's current plate model with the needed one. Cancel
            // checks sit between the plate updates.
            updaterTop.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            updaterTopCover.Update(Frame.GetCurrentTopCoverProfileModel(), topPad, true, true, true, false);
            // Bottom plates and bottom pad follow the same pattern, with the last argument
            // choosing the pad variant.
            var updaterBottom = BottomProfileUpdaterFactory.Create(Frame,this, FramingSymbols, framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits, framingUpdater.SetFlangeForTop, false);
            var updaterBottomCover = BottomProfileUpdaterFactory.Create(Frame,this, FramingSymbols, framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits, framingUpdater.SetFlangeForTop, true);
            updaterBottom.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(), NeededBottomProfileModel);
            updaterBottomCover.UpdateBottomSegments(Frame.GetCurrentBottomPadProfileModel(), bottomPad, true, true, true, false);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            // V-join parameters are set here, after plates exist, and again near the end, after
            // the plate splits.
            framingUpdater.UpdateVJoinParameters(Frame);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            // First opening pass; a true result ends FrameWall early.
            if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document, Frame.FrameOpenings, FramingSymbols.VerticalStudSymbol.Symbol, FrameHostLevel, Frame, framingUpdater, FrameHostProfile, framingUpdater._frameManager)) {
               return true;
            }
            // With openings framed, DGR1 is recalculated from the side segments, opening boxes are
            // collected and protection bounds are set. Base-point alignment is repeated, the sides
            // are re-updated, and both plate sets are trimmed to the new sides.
            Frame.RecalculateDGR1(FrameHost.Document, Frame.SideSegments, FrameHostProfile, Frame);
            var additionalTJoinOpeningBoxes = GetOpeningBoxes();
            var allOpeningBoxes = new List<OrientedXYZBox>();
            FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(this);
            AllignFramingByBasePointIfNeeded();
            framingUpdater.ReUpdateSides(Frame,this);
            updaterTop.ShorthenToSide(NeededTopProfileModel);
            updaterBottom.ShorthenToSide(NeededBottomProfileModel);

            allOpeningBoxes.AddRange(additionalTJoinOpeningBoxes);
            // Wall end boxes join the T-join boxes only for Wall parents. A failure to get them is
            // ignored, so framing continues without them.
            if (FrameHost.ParentHost is Wall) {
                  try {
                     var wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(FrameHost.Document, FrameHost.ParentHost as Wall, Frame.SideSegments, Frame, FrameHostProfile);
                     allOpeningBoxes.AddRange(wallEndBoxes);
                  } catch {
                  }
            }
            // allTJoinBoxes starts as a copy of the opening and end boxes. CreateTJoins fills
            // studBoxes by reference, and those are appended afterwards.
            var allTJoinBoxes = new List<OrientedXYZBox>();
            allTJoinBoxes.AddRange(allOpeningBoxes);
            var studBoxes =new List<OrientedXYZBox>();
            if(new TJoinCreator(this).CreateTJoins(allTJoinBoxes, framingUpdater, ref studBoxes)){
               return true;
            }

            allTJoinBoxes.AddRange(studBoxes);

            // Ridge studs are created against all boxes collected so far, then the frame's profile
            // nodes are refreshed.
            if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges()) {
               RidgeStudUpdater ridgeUpdater = new RidgeStudUpdater(this, allTJoinBoxes);
               ridgeUpdater.AutoCreateRidgeStuds(FrameHostProfile.Profile);
               framingUpdater.UpateProfileNodes(Frame);
            }

            // Boxes built from the top profile nodes are appended to the same list.
            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document, Frame.TopProfileNodes,
               Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), FramesVectors.Normal, FrameHost);
            allTJoinBoxes.AddRange(ridgeBoxes);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            // Stud creation boxes use only the gap boxes from T-joins. Middle studs are created
            // first and their boxes are added, so the stud creator receives them.
            var frameBoxesForBeamCalculation = FrameBoxes.GetBoxesForStudCreationBoxes(this, studBoxes.FindAll(x => x.IsGap));
            var ridgeStudUpdater = new MiddleStudUpdater(this, frameBoxesForBeamCalculation);
            ridgeStudUpdater.CreateUpdate();
            frameBoxesForBeamCalculation.AddMiddleStudBoxes(this);
            var studCreator = StudCreatorFactory.Create(this, frameBoxesForBeamCalculation);

            // A true result from stud creation ends FrameWall early.
            if(studCreator.CreateStuds()){
               return true;
            }
            
            // The document is regenerated so element geometry reflects the new studs before the
            // opening extension check reads it.
            DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
            var atLeastOneOpeningRequiresExtension = new ExtendOpeningUtils(Frame,FrameHostProfile.ProfilePlane, Frame.FrameOpenings, FrameHost, framingUpdater).AtLeastOneOpeningRequiresExtension();
            // A second opening pass runs when cripples should align with the nearest left stud or
            // when an opening needs extending. The false argument distinguishes it from the first
            // pass. Extension then rebuilds the stud boxes, updates the existing studs and extends
            // headers and sills.
            if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud || atLeastOneOpeningRequiresExtension) {
               if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document, Frame.FrameOpenings,
                      FramingSymbols.VerticalStudSymbol.Symbol, FrameHostLevel, Frame, framingUpdater,
                      FrameHostProfile, framingUpdater._frameManager, false)) {
                  return true;
               }
               if (atLeastOneOpeningRequiresExtension) {
                  frameBoxesForBeamCalculation = FrameBoxes.GetBoxesForStudCreationBoxes(this,
                    studBoxes.FindAll(x => x.IsGap));
                  frameBoxesForBeamCalculation.AddMiddleStudBoxes(this);
                  var studUpdater = StudUpdaterFactory.Create(this, frameBoxesForBeamCalculation);
                  studUpdater.UpdateStuds();
                  new ExtendOpeningUtils(Frame, DatumPlane, Frame.FrameOpenings, FrameHost, framingUpdater).ExtendHeaderSillIfNeeded(true);
               }
            }
            // Noggings use the T-join stud boxes and the extra opening boxes; a true result ends
            // FrameWall early.
            if (new CreateUpdateNoggingsProcessManagerMixup().CreateNoggings(this, studBoxes, framingUpdater, additionalTJoinOpeningBoxes)) return true;

            // Top and bottom beams are mitered after noggings and before the king-stud overlap
            // check.
            MiterUtils.MiterTopBottomBeams(Frame, FrameHost.Document);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }

            if (OpeningUpdater.OverlayManagerSingelton!=null && OpeningUpdater.OverlayManagerSingelton.IsKingIntersected(FrameHost.Document)) {
               Frame.PersistOn(FrameHost, FrameLayer);
               return false;
            }
            // Top cripples under support noggings are adjusted, then split data derived from the
            // frame ends is computed.
            var updateTopCrippleSupportNoggingsPreparator = new OpeningUpdaterSupportNoggingsOnTop(this.Frame, FrameHost, this);
            updateTopCrippleSupportNoggingsPreparator.UpdateTopCripplesIfHasSupportNoggingsAbove(Frame.FrameOpenings);
            var splitSetting = new PlateSplitFromFrameEnds(framingUpdater._frameManager);
            System.Collections.Generic.List<SegmentSplitInfo> ApplySplitData = splitSetting.ApplyFrameEndsSplitSettings();

            // Plates are updated again only when frame-end splits exist or a layer gap asks to
            // lengthen plates. New split data replaces the updaters' split lists only when it is
            // non-empty; otherwise they keep the lists given at creation.
            if (ApplySplitData.Any() || HasGapsInLayerAndGapHasExtendTopBottomPlateSettings()) {
               if (ApplySplitData.Any()) {
                  updaterTop._neededTopBottomPlateSplits = ApplySplitData;
                  updaterBottom._neededTopBottomPlateSplits = ApplySplitData;
               }
               updaterTop.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel);
               updaterBottom.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(), NeededBottomProfileModel);
            }
            framingUpdater.UpdateVJoinParameters(Frame);
            // T-joins are adjusted and extended against the opening boxes. Start and end
            // intersection data is recalculated only when the frame has openings or ridges.
            new TJoinFrameExtensions(this).FixTJoinsAndExtendIfNeeded(framingUpdater, allOpeningBoxes);
            var ints = new FrameIntersector(Frame, FrameHost.Document);
            if (Frame.HasFrameOpenings()||Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges()) {
               ints.RecalculateStartEndData(false);
            }
            // Post-processing on the created elements: vertical numbering, sloped-floor section
            // rotation, curtain wall support studs, triangle plate positions, slope with ground
            // and build-in-place flags.
            new VerticalElementNumbering().SortVerticalElements(Frame, FrameHost.Document);
            BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(Frame, FrameHost.Document);
            AddCurtainWallsShortStudsAsSupportStuds(studBoxes, framingUpdater);
            new TopBottomTriangleManager(this).FixTopBottomPlatesPositionsForTriangle();

            SlopeAngleCalculator.SetSlopeWithGround(this, FrameHost.Document);
            new NulifyBuildInPlaceParameters(Frame, FrameHost.Document).SetBuildInPlaceToFalse();
            // The document is regenerated before and after formula filling, so formulas read
            // current geometry and later steps see their results.
            DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
            BeamAutoParameterFiller.AutoCalculateFormulas(Frame, FrameHost.Document);
            DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
            // The layer width and distance parameters are written to all frame beams, then the
            // placement direction is set.
            SetCurrentlayerWidthToVerticalBeams();
            new SetElementPlacementDirection(Frame, FrameHost.Document).SetPlacementDirection();

            // Detail creation and cutting can each stop the sequence with true. Marking follows
            // the cut.
            if (CreateDetails(framingUpdater)) {
               return true;
            }

            if(new FrameCutter(Frame, FrameHost).CutFrame()){
               return true;
            }

            new FrameMarker(Frame, FrameHost, FrameHostProfile.NeededLayer).SetFramingMark(Frame, true);

            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
            
            // The frame is persisted before parts are created, so a cancel after this point still
            // leaves the frame stored.
            Frame.PersistOn(FrameHost, FrameLayer);
            CreateParts();
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
               return true;
            }
               // After persisting, every frame beam gets its OK parameter set to true.
               Frame.GetAllFrameBeams(FrameHost.Document).ForEach(x => {
                  FramingParameterUtils.SetParameterValue(x, "OK", true);
               });
            // Once the layer is complete, part splitting, numbering, the nogging parameter copy
            // and the analytical lines run.
            OnLayerFrameFinishedOrUpdated();
            // Automatic plate splitting first commits the global transaction and resets the
            // parameter persistor. FrameWall then returns whatever the splitter returns.
            if (GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand) {
               GlobalTransaction.CommitTransactionWallPlus();
               GLOBAL_STATE.ResetParameterPersistor();
               return AutoPlateSplitter.AutoSplitAndUpdate(this, false);
            }
            return false;
         } catch  {
            throw;
         }
      }

      /// <summary>
      /// True when any T-join split caused by a gap in the layer carries a FrameJoinSplitData
      /// setting with a non-zero LengthenDistance. Any exception, including a missing updater,
      /// gives false.
      /// </summary>
      private bool HasGapsInLayerAndGapHasExtendTopBottomPlateSettings() {
         try {
            foreach (var item in _reUpdater._neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer)) {
               FrameJoinSplitData serSet = item.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
               if (serSet != null && !serSet.LengthenDistance.IsZero())
                  return true;
            }
         } catch {
         }
         return false;
      }

      /// <summary>
      /// Runs after a layer is framed or updated. Parts are split or cut first, then marks are
      /// sorted by the numbering setup, stud parameters are copied to horizontal noggings, and
      /// analytical curves are placed on the frame plane.
      /// </summary>
      public void OnLayerFrameFinishedOrUpdated() {
         SplitPartsAndCutIfNeeded(FrameHost, Frame);
         SortMarkSingleFrameByNumberingSetup.ProcessSingleFrameByNumberingSetup(this);
         new ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(Frame, FrameHost.Document).Copy();
         new FrameElementsAnalyticalLinesOnFramePlane(Frame, DatumPlane, FrameHost.Document).SetAnalyticalCurvesOnFramePlane();
      }

      /// <summary>
      /// The two branches exclude each other by host type. Non-part hosts may have their parts
      /// split when the global setting is on. Part hosts may be cut by all frame beams when the
      /// frame's tool setting is on.
      /// </summary>
      public static void SplitPartsAndCutIfNeeded(FramingHost frameHost, TotalFrame frame) {
         if (GLOBAL_SETTINGS.SplitPartsWithFrameCommand && !(frameHost.DirectFrameHost is Part)) {
            var partSplitter = new PartSplitter(frameHost.Document);
            var framesAndWalls = new List<WallAndFrames> { WallAndFrames.Get(frameHost, frame) };
            partSplitter.SplitParts(FramingLocalizationUtils.GetString("cSplitParts", ""), framesAndWalls);
         }
         if (frame.CommonWallFrameInfo.ToolsSettings.CutPartHostWithFrameElements && frameHost.DirectFrameHost is Part) {
            PartSplitter.CutPartWithBeams(frameHost.DirectFrameHost as Part, frame.GetAllFrameBeams(frameHost.Document, false));
         }
      }
      
      /// <summary>
      /// Returns opening boxes for the frame's openings; the flag controls whether real box widths
      /// are calculated.
      /// </summary>
      public List<OrientedXYZBox> GetOpeningBoxes(bool calculateRealBoxWidth = true) {
         return OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, calculateRealBoxWidth, true);
      }

      /// <summary>
      /// Writes the current layer width, and the distance from the host's external side to this
      /// layer's center, onto every beam returned by GetAllFrameBeams.
      /// </summary>
      public void SetCurrentlayerWidthToVerticalBeams() {
         var currentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();
         var distanceFromExternlaToLayerCenter = Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
         Frame.GetAllFrameBeams(FrameHost.Document, false).ForEach(x => SetLayerWidth(x, currentLayerWidth, distanceFromExternlaToLayerCenter));
      }

      /// <summary>
      /// The width is set through BeamCreator; the distance is stored in the parameter named
      /// Distance To.
      /// </summary>
      private static void SetLayerWidth(FamilyInstance x, double currentLayerWidth, double distanceFromExternlaToLayerCenter) {
         BeamCreator.SetCurentLayerWidth(x, currentLayerWidth);
         FramingParameterUtils.SetParameterValue(x, "Distance To", distanceFromExternlaToLayerCenter);
      }

      /// <summary>
      /// Divides the offset first by the cosine of the roof slope, then by the cosine of the pitch.
      /// Pitch is used when rotating by slope, PitchOnZPlane otherwise. Example: offset 0.1, roof
      /// slope 0 (cosine 1) and a pitch with cosine 0.5 give 0.1 / 1 / 0.5 = 0.2.
      /// </summary>
      public static double GetTopPlateAppliedOffset(ProfileSegment segment, double offset, bool rotateBySlope) {
         var pitch = segment.Pitch;
         if (!rotateBySlope) {
            pitch = segment.PitchOnZPlane;
         }
         offset = offset / DoubleUtilities.SafeCos(segment.RoofSlope);
         var appliedOffset = offset / DoubleUtilities.SafeCos(pitch);
         return appliedOffset;
      }

      /// <summary>
      /// Works like the top version but without the roof slope term: bottomOffset divided by the
      /// cosine of the chosen pitch. Example: 0.1 with cosine 0.8 gives 0.125.
      /// </summary>
      public static double GetBottomPlateAppliedOffset(ProfileSegment segment, double bottomOffset, bool rotateBySlope) {
         var pitch = segment.Pitch;
         if (!rotateBySlope) {
            pitch = segment.PitchOnZPlane;
         }
         var bleed = bottomOffset / DoubleUtilities.SafeCos(pitch);
         return bleed;
      }

      /// <summary>
      /// With FreeBoth spacing, returns true when alignment requires a center stud. Otherwise the
      /// parity test decides only if ALLOW_CENTER_FOR_FREE_BOTH is set, and the result is false
      /// when it is not. With Both spacing the parity test decides. Any other spacing type gives
      /// false.
      /// </summary>
      public bool IsStudInCenterNeeded(double distanceBetween, TotalFrame totalWallFrame, double distance) {
         if (totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth) {
            if (totalWallFrame.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign) {
               return true;
            }
            if (GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH) {
               return IsAddStudOnCenter(distanceBetween, totalWallFrame, distance);
            }
         }
         return totalWallFrame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both && IsAddStudOnCenter(distanceBetween, totalWallFrame, distance);
      }
      /// <summary>
      /// Counts studs over the length left after the left and right offsets (DGL1 and DGR1 plus
      /// side offsets, converted by the datum plane to distances on the surface). A center stud is
      /// wanted when the count is odd. Example: length 9 and spacing 1.5 give 6 spaces and a count
      /// of 7, so true. Spacing 2 gives 4.5, ceiling 5, count 6, so false.
      /// </summary>
      private bool IsAddStudOnCenter(double distanceBetween, TotalFrame totalWallFrame, double distance) {
         var addStudOnCenter = false;
         int studCount;
         var leftOffset = totalWallFrame.CommonWallFrameInfo.DGL1 + totalWallFrame.GetSideOffset(FrameSide.Left);
         var rightOffset = totalWallFrame.CommonWallFrameInfo.DGR1 + totalWallFrame.GetSideOffset(FrameSide.Right);
         leftOffset = DatumPlane.GetDistanceOnSurface(leftOffset);
         rightOffset = DatumPlane.GetDistanceOnSurface(rightOffset);
         var lengthWithDGRL = distance - leftOffset - rightOffset;
         if (lengthWithDGRL < 0.0) {
            studCount = 0;
         } else {
            // Rounding to three decimals before the ceiling keeps a ratio such as 4.0000001 from
            // counting an extra space.
            studCount = (int)Math.Ceiling(Math.Round(lengthWithDGRL / distanceBetween, 3)) + 1;
         }
         // A negative remaining length gives a count of 0, which also returns true.
         if (studCount == 0 || studCount % 2 == 1) { addStudOnCenter = true; }
         return addStudOnCenter;
      }

      /// <summary>
      /// Takes the start points of the left and right side segment curves. When an end is
      /// configured, its point moves outward by half the B dimension of its end framing symbol: the
      /// left point against leftDir, the right along it. The left end asks for join type FTS, the
      /// right for F. A missing side segment throws from the first two lines, before the try.
      /// </summary>
      public void GetFloorStartEndPointsWithNoOffset(TotalFrame totalWallFrame, XYZ leftDir, out XYZ leftP, out XYZ rightP) {
         leftP = totalWallFrame.SideSegments.Find(x => x.Side == FrameSide.Left).ProfileCurve.GetStartPoint();
         rightP = totalWallFrame.SideSegments.Find(x => x.Side == FrameSide.Right).ProfileCurve.GetStartPoint();
         try {
            if (!totalWallFrame.GetLeftEndFrameSegment().IsEmptyWallEndConfig()) {
               var core = totalWallFrame.GetLeftEndFrameSegment().GetWallEndFramingSymbol(WallJoinType.FTS, FrameHost.Document, FrameHostProfile, totalWallFrame);
               if (core != null) {
                  leftP += leftDir.Negate() * core.GetB() / 2;
               }
            }
            if (!totalWallFrame.GetRightEndFrameSegment().IsEmptyWallEndConfig()) {
               var core = totalWallFrame.GetRightEndFrameSegment().GetWallEndFramingSymbol(WallJoinType.F, FrameHost.Document, FrameHostProfile, totalWallFrame);
               if (core != null) {
                  rightP += leftDir * core.GetB() / 2;
               }
            }
         } catch {
         }

      }

      /// <summary>
      /// When the point is not locked and spacing is FreeBoth with a stored positive distance, the
      /// center is placed at startP plus leftDir times that distance, then projected. Otherwise, or
      /// on error, the current ProfileTopCenterPoint is reprojected. Example: a distance of 3 gives
      /// the point 3 units from startP along leftDir.
      /// </summary>
      public XYZ GetProfileTopCenterRecalculated(XYZ startP, XYZ leftDir) {
         try {
            if (!ProfileTopCenterPointIsLocked) {
               if (Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart > 0 && Frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth) {
                  var profileCenterPoint = startP + leftDir * Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart;
                  return DatumPlane.PointProjectionOnPlane(profileCenterPoint);
               }
            }
         } catch {
         }
         return DatumPlane.PointProjectionOnPlane(ProfileTopCenterPoint);
      }
      /// <summary>
      /// For arc layers, finds the largest-radius sheathing layer outside the current arc. Returns
      /// the distance from the current arc's middle point to its projection on that arc, plus half
      /// that layer's width. Example: a projection distance of 0.2 and a width of 0.04 give 0.22.
      /// Returns 0 when the type info or layer config is missing, the current layer is no arc, or
      /// no outer sheathing arc exists.
      /// </summary>
      public static double GetDistanceFromCurentLayerCenterToExternalArcLastSheating(HostObjectProfileInLayer frameHostProfile) {
         var hostLayerTypeInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHostProfile.Host.ParentHost.GetHostObjectType(), null);
         if (hostLayerTypeInfo != null) {
            var curLayer = hostLayerTypeInfo.FindInConfig(frameHostProfile.Host.Document, (frameHostProfile.GetCurrentLayer()));
            if (curLayer != null) {
               var toAdd = 0.0;
               try {
                  var arc = frameHostProfile.GetCurrentLayer().CenterCurve as Arc;
                  if (arc != null) {
                     var middlePointOFCurrentLayerArc = arc.GetMiddlePointOfCurve();
                     var maxRadiusFromAllArcLayers = 0.0;
                     foreach (var layer in frameHostProfile.GetAllLayers()) {
                        var arc2 = layer.CenterCurve as Arc;
                        // Requiring a radius above the running maximum, which only sheathing
                        // matches raise, makes the final match the outermost sheathing arc.
                        if (arc2 != null && arc2.Radius > arc.Radius && arc2.Radius > maxRadiusFromAllArcLayers) {
                           var hostLayerConfig = hostLayerTypeInfo.FindInConfig(frameHostProfile.Host.Document, (layer));
                           if (hostLayerConfig != null && hostLayerConfig.FramingLayerType.IsSheathing()) {
                              maxRadiusFromAllArcLayers = arc2.Radius;
                              toAdd = ProjectionUtils.GetPointProjected(arc2, middlePointOFCurrentLayerArc).GetDistance(middlePointOFCurrentLayerArc);
                              toAdd += layer.Layer.Width / 2;
                           }
                        }
                     }
                  }
               }
               catch {
               }
               return toAdd;
            }
         }
         return 0;
      }


      /// <summary>
      /// Incoming values of the ref points are ignored; both are set from
      /// GetFrameStartEndPointSimple. A triangular end then replaces its point with the projected
      /// start of that end segment's profile curve. Errors keep whatever was set so far.
      /// </summary>
      public void GetStartEndPointsForVerticalStudPlacement(TotalFrame frame, XYZ leftDir, ref XYZ leftP, ref XYZ rightP) {
         GetFrameStartEndPointSimple(frame, leftDir, out leftP, out rightP);
         try {
            var rightSeg = frame.GetRightEndFrameSegment();
            if (rightSeg != null && rightSeg.IsTriangle()) {
               var p = rightSeg.ProfileCurve.GetStartPoint();
               if (p != null) {
                  rightP = DatumPlane.PointProjectionOnPlane(p);
               }
            }
            var leftSeg = frame.GetLeftEndFrameSegment();
            if (leftSeg != null && leftSeg.IsTriangle()) {
               var p = leftSeg.ProfileCurve.GetStartPoint();
               if (p != null) {
                  leftP = DatumPlane.PointProjectionOnPlane(p);
               }
            }
         } catch {
         }
      }

      /// <summary>
      /// Wall hosts use the core start and end from WallConnectionInfo; other hosts use the floor
      /// side-segment points. Both are projected onto the datum plane. A failure can leave a point
      /// null or unprojected.
      /// </summary>
      public void GetFrameStartEndPointSimple(TotalFrame frame, XYZ leftDir, out XYZ leftP, out XYZ rightP) {
         leftP = null;
         rightP = null;
         try {
            if (FrameHost.DirectFrameHost is Wall) {
               try {
                  leftP = WallConnectionInfo.CoreStart;
                  rightP = WallConnectionInfo.CoreEnd;
                  leftP = DatumPlane.PointProjectionOnPlane(leftP);
                  rightP = DatumPlane.PointProjectionOnPlane(rightP);
               } catch {

               }
            } else {
               try {
                  GetFloorStartEndPointsWithNoOffset(frame, leftDir, out leftP, out rightP);
                  leftP = DatumPlane.PointProjectionOnPlane(leftP);
                  rightP = DatumPlane.PointProjectionOnPlane(rightP);
               } catch {
               }
            }
         } catch {
         }
      }



      /// <summary>
      /// The caller's line becomes a left-side vertical segment with index 99. Its top links to the
      /// end segment and its bottom to the start segment. Returns null on any exception.
      /// </summary>
      internal VerticalFrameSegment GetAdditionalVerticalSupportStudFrameSegment(AdditionalVerticalAdditionalStudCreateData createData, Line insertCurve) {
         try {
            return new VerticalFrameSegment(insertCurve, 99, FrameSide.Left) { TopUID = createData.EndSegment.SegmentUID, BottomUID = createData.StartSegment.SegmentUID };
         } catch {
         }
         return null;
      }

      /// <summary>
      /// Calls Init only for its effect on TmpFrame. It then intersects a vertical line through
      /// startPoint with the layer profile and spans the lowest and highest hits. The tolerance nl
      /// is the 2D distance from the calculator's end point to the closest profile point, plus
      /// 0.01. The same nl feeds the helper that links top and bottom segment ids. Returns null
      /// with fewer than two hits or on error.
      /// </summary>
      public VerticalFrameSegment GetAdditionalVerticalFrameSegment(TotalFrame frame, XYZ startPoint) {
         VerticalFrameSegment vc = null;
         try {
            try {
               XYZ leftDir, rightDir;
               Init(out leftDir, out rightDir);
               var topDir = DatumPlane.BottomToTop;
               AdditionalStudInsertLineCalculator.GetStartPointForAdditionalVertical(this, out var endPoint, out _);
               endPoint = DatumPlane.PointProjectionOnPlane(endPoint);
               var pBuilder = new IntersectManager(FrameHostProfile.Profile, DatumPlane);
               // Example: an end point 0.05 off the profile gives nl = 0.06.
               const double addit = 0.01;
               var startProjection = ProfileUtilities.GetClosestPoint(FrameHostProfile.Profile, endPoint);
               startProjection = DatumPlane.PointProjectionOnPlane(startProjection);
               startPoint = DatumPlane.PointProjectionOnPlane(startPoint);
               var commonArc = endPoint;
               var nl = PointUtils.Get2DDistance(startProjection, commonArc) + addit;
               var cL = LineUtils.NewLineUnbound(startPoint, topDir);
               var pts =  pBuilder.Intersect(cL, nl);
               var ss = new XYZ_ByDirectionComparer(topDir);
               if (pts != null && pts.Count > 0) {
                  // Sorting by BottomToTop puts the lowest hit first. After the points are pushed
                  // onto the plane they are sorted again, before the segment is built.
                  pts.Sort(ss);
                  pts = DatumPlane.PushPointsOnPlane(pts);
               }
               if (pts != null && pts.Count >= 2) {
                  pts.Sort(ss);
                  vc = new VerticalFrameSegment(LineUtils.NewLineBound(pts.First(), pts.Last()), 99, FrameSide.Left);
                  ConnectsToTopBottomProfileHelper helper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame, nl);
                  vc.TopUID = helper.GetConnectedTopSegmentUid(pts.Last());
                  vc.BottomUID = helper.GetConnectedBottomSegmentUid(pts.First());
               }
            } catch {
            }
         } catch {
         }
         return vc;
      }


      /// <summary>
      /// Searches the left group's segments, then the right group's, and returns the first whose
      /// curve passes through the point. Each curve is first lengthened at both ends by
      /// lengthenDist when that is non-zero. intersectionPoint is then the point's projection. If
      /// nothing matches or a check throws, the search falls back to
      /// FrameOpeningUtils.FindJoinsToKingStud with the same inputs.
      /// </summary>
      public static T FindJoinsToProfile<T>(XYZ point, LeftProfileSegmentGroup<T> leftSegmentGroup, RightProfileSegmentGroup<T> rightSegmentGroup, XYZ bottomToTop, out XYZ intersectionPoint, double lengthenDist = 0) where T : ProfileSegment {
         intersectionPoint = null;
         try {
            if (leftSegmentGroup != null) {
               foreach (var seg in leftSegmentGroup.Segments) {
                  if (IsPointPerpendicularAndZeroDistanceToSegment(point, seg.ProfileCurve, out intersectionPoint, lengthenDist)) {
                     return seg;
                  }
               }
            }
            if (rightSegmentGroup != null) {
               foreach (var seg in rightSegmentGroup.Segments) {
                  if (IsPointPerpendicularAndZeroDistanceToSegment(point, seg.ProfileCurve, out intersectionPoint, lengthenDist)) {
                     return seg;
                  }
               }
            }
         }
         catch {
         }
         return FrameOpeningUtils.FindJoinsToKingStud(point, leftSegmentGroup, rightSegmentGroup, out intersectionPoint, bottomToTop, lengthenDist);
      }

      /// <summary>
      /// The point counts as lying on the curve when the vector to its projection is almost zero.
      /// Null curves, failed projections and exceptions return false with a null projection.
      /// </summary>
      static bool IsPointPerpendicularAndZeroDistanceToSegment(XYZ point, ProfileCurve profileCurve, out XYZ projectionPoint, double lengthenDist = 0) {
         projectionPoint = null;
         try {
            if (profileCurve != null) {
               Curve curve = profileCurve.GetCurve();
               if (!DoubleUtilities.IsZero(lengthenDist)) {
                  curve = CurveUtils.LenthenCurve(curve, lengthenDist, lengthenDist);
               }
               XYZ projectedPoint = curve.GetPointProjected(point);
               if (projectedPoint != null) {
                  var v = point.GetVector(projectedPoint);
                  if (v.IsAlmostEqualTo(XYZ.Zero)) {
                     projectionPoint = projectedPoint;
                     return true;
                  }
               }
            }
         } catch {
         }
         return false;
      }

      /// <summary>
      /// For each side segment, takes its first framing beam and builds a plane through the beam's
      /// location start, with normal beam direction × frame normal. It then finds the closest top
      /// segment. If that segment's analytical lengthening at this end is zero, the segment is
      /// trimmed or extended to the plane. Otherwise, unless the side is a V-join, the lengthening
      /// grows by half the beam's B. Sides without a beam take the triangle path. The left side
      /// uses index 0, the right side index 1.
      /// </summary>
      public static void ShortehnTopToSide(Document doc, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop, BottomProfileModel neededBottom, TotalFrame totalWallFrame, WallFramingManager frameManager) {
         try {
            var vectors = totalWallFrame.CommonWallFrameInfo.FrameV;
            // Whether the trim rotates by slope follows whether the global state is a roof.
            var rotateBySlope = GLOBAL_STATE.IsRoof();
            try {
               var leftSeg = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
               // Each side has its own try, so a failure on the left still lets the right side
               // run.
               try {
                  if (leftSeg != null) {
                     var fi = leftSeg.GetFirstFramingBeam(doc);
                     if (fi != null) {
                        var dir = fi.GetVectorOfElementLocationLine();
                        var cs = dir.CrossProduct(vectors.Normal);
                        var startPlane = PlaneUtils.NewPlane(cs, fi.GetLocationCurveCurve().GetEndPoint(0));
                        var into = neededTop.LeftSegmentGroup;
                        var into1 = neededTop.RightSegmentGroup;
                        var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, into.Segments, into1.Segments) as TopProfileSegment;
                        if (seg != null) {
                           if (seg.LengthenAnalyticalLines0.IsDoublesEqual(0)) {
                              ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, seg, false, false, null, rotateBySlope);
                           } else
                           if (!leftSeg.JoinType.IsVJoin()) {
                              seg.LengthenAnalyticalLines0 = seg.LengthenAnalyticalLines0 + fi.GetB() / 2;
                           }
                        }
                     } else {
                        ShorthenTopToBottom(vectors, frameHostProfile, neededTop, neededBottom, totalWallFrame, leftSeg, frameManager);
                     }
                  }
               }
               catch {
               }
               var rightSeg = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
               try {
                  if (rightSeg != null) {
                     var fi = rightSeg.GetFirstFramingBeam(doc);
                     if (fi != null) {
                        var dir = fi.GetVectorOfElementLocationLine();
                        var cs = dir.CrossProduct(vectors.Normal);
                        var startPlane = PlaneUtils.NewPlane(cs, fi.GetLocationCurveCurve().GetEndPoint(0));
                        var into = neededTop.LeftSegmentGroup;
                        var into1 = neededTop.RightSegmentGroup;
                        var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, into.Segments, into1.Segments) as TopProfileSegment;
                        if (seg != null) {
                           if (seg.LengthenAnalyticalLines1.IsDoublesEqual(0)) { 
                              ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, seg, false, false, null, rotateBySlope);
                           } else
                           if (!rightSeg.JoinType.IsVJoin()) {
                              seg.LengthenAnalyticalLines1 = seg.LengthenAnalyticalLines1 + fi.GetB() / 2;
                           }
                        }
                     } else {
                        ShorthenTopToBottom(vectors, frameHostProfile, neededTop, neededBottom, totalWallFrame, rightSeg, frameManager);
                     }
                  }
               }
               catch {
               }
            }
            catch {
            }
         } catch {
         }
      }

      /// <summary>
      /// Applies only to a triangular end. Builds a plane through the end segment's start with
      /// normal BottomToTop × frame normal and confirms a top segment lies closest to it. Then
      /// returns the bottom segment closest to the same plane. Returns null for non-triangle ends
      /// or when no top segment is found.
      /// </summary>
      public static BottomProfileSegment GetBottomIntersectingSegmentTriangleSituation(EndFrameSegment wallEndSegment, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors) {
         if (wallEndSegment.IsTriangle()) {
            var startPl = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());
            var into1 = neededTop.LeftSegmentGroup;
            var into2 = neededTop.RightSegmentGroup;
            {
               var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into1.Segments, into2.Segments) as TopProfileSegment;
               if (seg != null) {
                  var into3 = neededBottom.LeftSegmentGroup;
                  var into4 = neededBottom.RightSegmentGroup;
                  return ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into3.Segments, into4.Segments) as BottomProfileSegment;
               }
            }
         }
         return null;
      }
      /// <summary>
      /// Applies only to triangle ends. Finds the closest top segment and hands it, with the
      /// intersecting bottom segment, to the overload that trims the top plate to the top-bottom
      /// intersection.
      /// </summary>
      private static void ShorthenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop, BottomProfileModel neededBottom, TotalFrame frame, EndFrameSegment wallEndSegment, WallFramingManager frameManager) {
         if (wallEndSegment.IsTriangle()) {
            var bottomSegment = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop, neededBottom, frameVectors);
            var startPlane = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());
            var into1 = neededTop.LeftSegmentGroup;
            var into2 = neededTop.RightSegmentGroup;
            {
               var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, into1.Segments, into2.Segments) as TopProfileSegment;
               if (seg != null) {
                  ShorthenTopToBottom(frameVectors, frameHostProfile, neededTop, neededBottom, frame, bottomSegment, seg, startPlane, wallEndSegment, frameManager);
               }
            }
         }
      }


      /// <summary>
      /// For a triangular end, sets the top segment's slope toward the bottom segment it meets.
      /// Left ends set the P0 slope values, the left lengthen plane (when the bottom segment has a
      /// face plane) and an external start flange. Right ends set the P1 values and an external end
      /// flange, without a lengthen plane. Nothing changes when either segment is missing.
      /// </summary>
      public static void SetSlopeTopTriangle(EndFrameSegment wallEndSegment, TotalFrame frame, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors, Document doc) {
         if (wallEndSegment.IsTriangle()) {
            var bottomSegment = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop, neededBottom, frameVectors);
            var startPl = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());
            var into1 = neededTop.LeftSegmentGroup;
            var into2 = neededTop.RightSegmentGroup;
            {
               var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into1.Segments, into2.Segments);
               if (seg != null && bottomSegment!=null) {
                  var slope = MitterByParameters.GetStartSlopeNewWay(TotalFrameExtensionMethods.IsTopRotateBySlope(frame, seg), frame, seg, bottomSegment, frame.CommonWallFrameInfo.FrameV.BottomToTop);
                  if (wallEndSegment.Side == FrameSide.Left) {
                     seg.SlopeP0 = slope;
                     seg.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(bottomSegment.ProfileCurve.GetVector(), seg.ProfileCurve.GetVector());
                     if (bottomSegment.CurveFacePlane != null) {
                        seg.LeftLengthen = bottomSegment.CurveFacePlane;
                     }
                     seg.StartFlange = frame.GetLastConnectableElementFlangeBottomPlate(doc, bottomSegment, true);
                     seg.StartFlangeType = StartFlangeType.External;
                  } else {
                     seg.SlopeP1 = slope;
                     seg.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(bottomSegment.ProfileCurve.GetVector(), seg.ProfileCurve.GetVector());
                     seg.EndFlange = frame.GetLastConnectableElementFlangeBottomPlate(doc, bottomSegment, true);
                     seg.EndFlangeType = StartFlangeType.External;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Mirror of the top version for the bottom segment at a triangle end. The search plane
      /// normal runs along LeftToRight, negated on the right. The slope toward the top segment goes
      /// to P1 on the right and P0 on the left, each with an external flange taken from the top
      /// plate.
      /// </summary>
      public static void SetSlopeBottomTriangle(EndFrameSegment wallEndSegment, Document doc, TotalFrame frame, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors) {
         if (wallEndSegment.IsTriangle()) {
            var topSegment = GetTopIntersectingSegmentTriangleSituation(wallEndSegment, neededBottom, neededTop, frameVectors);
            var startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight, wallEndSegment.ProfileCurve.GetStartPoint());
            if (wallEndSegment.Side == FrameSide.Right) {
               startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), wallEndSegment.ProfileCurve.GetStartPoint());
            }
            var into1 = neededBottom.LeftSegmentGroup;
            var into2 = neededBottom.RightSegmentGroup;
            var bottomSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into1.Segments, into2.Segments);
            if (bottomSegment != null) {
               var otherDir = bottomSegment.ProfileCurve.GetVector();
               var slope = MitterByParameters.GetEndSlopeNewWay(TotalFrameExtensionMethods.IsBottomRotateBySlope(frame, bottomSegment), frame, bottomSegment, topSegment, frame.CommonWallFrameInfo.FrameV.BottomToTop);
                  if (wallEndSegment.Side == FrameSide.Right) {
                     bottomSegment.SlopeP1 = slope;
                  bottomSegment.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(topSegment.ProfileCurve.GetVector(), otherDir);
                  bottomSegment.EndFlange = frame.GetLastConnectableElementFlangeTopPlate(topSegment, doc, true);
                  bottomSegment.EndFlangeType = StartFlangeType.External;
                  } else {
                     bottomSegment.SlopeP0 = slope;
                  bottomSegment.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(topSegment.ProfileCurve.GetVector(), otherDir);
                  bottomSegment.StartFlange = frame.GetLastConnectableElementFlangeTopPlate(topSegment, doc, true);
                     bottomSegment.StartFlangeType = StartFlangeType.External;
                  }
                  // Without plate mitering on wall frames, the slopes are replaced with a pair
                  // measured against another bottom segment: the first with a different UID in the
                  // left group, else in the right group. Each angle is the smaller one between a
                  // segment's direction and the other segment's in-plane perpendicular or its
                  // negation. On the right, the triangle segment's P0 becomes -min2 and the
                  // other's P1 becomes min1. On the left, the triangle's P1 becomes min2 and the
                  // other's P0 becomes -min1.
                  if (!frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value && GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame) {
                     var notTriangleSeg = neededBottom.LeftSegmentGroup.Segments.Find(x => x.UID != bottomSegment.UID);
                     if (notTriangleSeg==null){
                     notTriangleSeg = neededBottom.RightSegmentGroup.Segments.Find(x => x.UID != bottomSegment.UID);
                     }
                     if (notTriangleSeg != null) {
                        var notTriangleVector = notTriangleSeg.ProfileCurve.GetVector();
                        var notTriangleProjVec = notTriangleVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
                        var triangleProjVec = otherDir.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
                        var min1 = Math.Min(AngleUtils.GetRealAngle(notTriangleProjVec, otherDir), AngleUtils.GetRealAngle(notTriangleProjVec.Negate(), otherDir));
                        var min2 = Math.Min(AngleUtils.GetRealAngle(triangleProjVec, notTriangleVector), AngleUtils.GetRealAngle(triangleProjVec.Negate(), notTriangleVector));
                        if (wallEndSegment.Side == FrameSide.Right) {
                           bottomSegment.SlopeP0 = -min2;
                           notTriangleSeg.SlopeP1 = min1;
                        } else {
                           bottomSegment.SlopeP1 = min2;
                           notTriangleSeg.SlopeP0 = -min1;
                        }
                     }
                  }

               }
         }
      }

      /// <summary>
      /// Measures the angle between the bottom direction and the top direction's perpendicular (top
      /// × frame normal), taking the smaller of the angles to that perpendicular and to its
      /// negation. Without slope rotation, both directions are flattened to Z = 0 and the
      /// perpendicular is taken about BasisZ. Returns 0 on error.
      /// </summary>
      public static double GetSlopeBetweetTopAndBottomSegment(TotalFrame frame,bool rotateBySlope, ProfileSegment bottomSegment, ProfileSegment topSegment) {
         var minAngle = 0.0;
         try {
            var bc = bottomSegment.ProfileCurve.GetVector();
            var tc = topSegment.ProfileCurve.GetVector();
            var tcProj = tc.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
            if (!rotateBySlope) {
               bc = PointUtils.GetXYZWithZ(bc, 0);
               tc = PointUtils.GetXYZWithZ(tc, 0);
               tcProj = tc.CrossProduct(XYZ.BasisZ);
            }
            minAngle = Math.Min(AngleUtils.GetRealAngle(tcProj, bc), AngleUtils.GetRealAngle(tcProj.Negate(), bc));
         } catch {
         }
         return minAngle;
      }

      /// <summary>
      /// Intersects the unbound insert lines of both plates at LastConnectableBeamCenter, and moves
      /// the plane to that point while keeping its normal. If the top segment's start lengthening
      /// is zero, the segment is trimmed or extended to the plane. The callback then records a
      /// lengthen end with the bottom plate's face normal at the bottom line start, on whichever
      /// end moved. A triangular end segment is projected onto the plane. Nothing changes if any
      /// segment, line or the intersection is missing.
      /// </summary>
      private static void ShorthenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop, BottomProfileModel neededBottom, TotalFrame frame, BottomProfileSegment bottomSegment, TopProfileSegment topSegment, Plane startPlane, EndFrameSegment wallEndSegment, WallFramingManager frameManager) {
         if (bottomSegment != null && topSegment != null) {
            var insertType = PlateInsertLineType.LastConnectableBeamCenter;
            var topLine = new TopProfileInsertLineCalculator(frameManager, 0).GetTopInsertCurve(topSegment, insertType);
            var bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0).GetBottomSegmentInsertCurve2(bottomSegment, insertType);
            if (topLine != null && bottomLine != null) {
               var intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topLine), CurveUtils.MakeUnbound(bottomLine));
               if (intersectionPoint != null) {
                  startPlane = PlaneUtils.NewPlane(startPlane.Normal, intersectionPoint);
                  if (topSegment.LengthenAnalyticalLines0.IsDoublesEqual(0)) {
                     ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, topSegment, false, false, (seg, startLengthened) => {
                        if (startLengthened) {
                           seg.LeftLengthen = new EndLengthen(new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(bottomSegment), bottomLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
                        } else {
                           seg.RightLengthen = new EndLengthen(new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(bottomSegment), bottomLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
                        }
                     }, false);
                     if (wallEndSegment != null && wallEndSegment.IsTriangle()) {
                        wallEndSegment.ProfileCurve.SetCurve(wallEndSegment.ProfileCurve.GetCurve().CurveProjectionOnPlane(startPlane));
                     }

                  }
               }
            }
         }
      }


      /// <summary>
      /// Applies only to triangle ends. Works like the top version, but with the plane normal along
      /// LeftToRight (negated on the right), and trims the closest bottom segment to its
      /// intersection with the top segment.
      /// </summary>
      private static void ShorthentBottomToTop(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame totalWallFrame, EndFrameSegment wallEndSegment, WallFramingManager frameManager) {
         if (wallEndSegment.IsTriangle()) {
            var topSegment = GetTopIntersectingSegmentTriangleSituation(wallEndSegment, neededBottom, neededTop, frameVectors);
            var startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight, wallEndSegment.ProfileCurve.GetStartPoint());
            if (wallEndSegment.Side == FrameSide.Right) {
               startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), wallEndSegment.ProfileCurve.GetStartPoint());
            }
            var into1 = neededBottom.LeftSegmentGroup;
            var into2 = neededBottom.RightSegmentGroup;
            {
               var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into1.Segments, into2.Segments) as BottomProfileSegment;
               if (seg != null) {
                  ShorthentBottomToTop(frameHostProfile, neededBottom, neededTop, totalWallFrame, topSegment, seg, startPl, wallEndSegment, frameManager);
               }
            }
         }
      }

      /// <summary>
      /// Finds the bottom segment closest to the LeftToRight plane through the triangle end's
      /// start. If one exists, returns the top segment closest to the same plane; otherwise returns
      /// null.
      /// </summary>
      private static TopProfileSegment GetTopIntersectingSegmentTriangleSituation(EndFrameSegment wallEndSegment, BottomProfileModel neededBottom, TopProfileModel neededTop, FrameVectors frameVectors) {
         if (wallEndSegment.IsTriangle()) {
            var startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight, wallEndSegment.ProfileCurve.GetStartPoint());
            if (wallEndSegment.Side == FrameSide.Right) {
               startPl = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), wallEndSegment.ProfileCurve.GetStartPoint());
            }
            var into1 = neededBottom.LeftSegmentGroup;
            var into2 = neededBottom.RightSegmentGroup;
            {
               var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into1.Segments, into2.Segments) as BottomProfileSegment;
               if (seg != null) {
                  var into3 = neededTop.LeftSegmentGroup;
                  var into4 = neededTop.RightSegmentGroup;
                  return ProfileSegmentUtils.GetSegmentClosestToPlane(startPl, into3.Segments, into4.Segments) as TopProfileSegment;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Mirror of the top overload. The bottom segment is trimmed when its start lengthening is
      /// zero, and the lengthen end uses the top plate's face normal at the top line start.
      /// </summary>
      private static void ShorthentBottomToTop(HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame frame, TopProfileSegment topSegment, BottomProfileSegment bottomSegment, Plane startPlane, EndFrameSegment wallEndSegment, WallFramingManager frameManager) {
         if (topSegment != null) {
            var insertType = PlateInsertLineType.LastConnectableBeamCenter;
            var topLine = new TopProfileInsertLineCalculator(frameManager, 0).GetTopInsertCurve(topSegment, insertType);
            var bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0).GetBottomSegmentInsertCurve2(bottomSegment, insertType);
            if (topLine != null && bottomLine != null) {
               var intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topLine), CurveUtils.MakeUnbound(bottomLine));
               if (intersectionPoint != null) {
                  startPlane = PlaneUtils.NewPlane(startPlane.Normal, intersectionPoint);
                  if (bottomSegment.LengthenAnalyticalLines0.IsDoublesEqual(0)) {
                     ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, bottomSegment, false, false, (seg, startLengthened) => {
                        if (startLengthened) {
                           seg.LeftLengthen = new EndLengthen(new TopProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(topSegment), topLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
                        } else {
                           seg.RightLengthen = new EndLengthen(new TopProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(topSegment), topLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
                        }
                     }, false);
                     if (wallEndSegment!=null && wallEndSegment.IsTriangle()) {
                        wallEndSegment.ProfileCurve.SetCurve(wallEndSegment.ProfileCurve.GetCurve().CurveProjectionOnPlane(startPlane));
                     }
                  }
               }
            }
         }
      }


      /// <summary>
      /// Bottom counterpart of ShortehnTopToSide. The plane through each side's first beam start
      /// uses the frame's start-to-end direction, negated on the right, and trimming never rotates
      /// by slope. When a trimmed segment has an uncut counterpart touching the same plane, that
      /// counterpart is trimmed too. Non-zero lengthening grows by half the beam's B unless the
      /// side is a V-join. Sides without a beam go to the triangle path.
      /// </summary>
      public static void ShortehnBottomToSide(Document doc, HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame totalWallFrame, WallFramingManager frameManager) {
         try {
            try {
               var leftSeg = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
               try {
                  if (leftSeg != null) {
                     var fi = leftSeg.GetFirstFramingBeam(doc);
                     if (fi != null) {
                        var startPlane = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), fi.GetLocationCurveCurve().GetEndPoint(0));
                        var into = neededBottom.LeftSegmentGroup;
                        var into1 = neededBottom.RightSegmentGroup;
                        var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, into.Segments, into1.Segments) as BottomProfileSegment;
                        if (seg != null) {
                           if (seg.LengthenAnalyticalLines0.IsDoublesEqual(0)) {
                              ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, seg, false, false, null, false);
                              var unCut = ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(startPlane, neededBottom.GetBottomPlateUnCutSegments(), seg) as BottomProfileSegment;
                              if (unCut != null) {
                                 ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, unCut, false, false, null, false);
                              }

                           } else 
                           if (!leftSeg.JoinType.IsVJoin()) {
                              seg.LengthenAnalyticalLines0 = seg.LengthenAnalyticalLines0 + fi.GetB() / 2;
                           }
                        }
                     } else {
                        ShorthentBottomToTop(totalWallFrame.CommonWallFrameInfo.FrameV, frameHostProfile, neededBottom, neededTop, totalWallFrame, leftSeg,frameManager);
                     }
                  }
               }
               catch {
               }
               var rightSeg = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
               try {
                  if (rightSeg != null) {
                     var fi = rightSeg.GetFirstFramingBeam(doc);
                     if (fi != null) {
                        var startPlane = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate(), fi.GetLocationCurveCurve().GetEndPoint(0));
                        var into = neededBottom.LeftSegmentGroup;
                        var into1 = neededBottom.RightSegmentGroup;
                        var seg = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, into.Segments, into1.Segments) as BottomProfileSegment;
                        if (seg != null) {
                           if (seg.LengthenAnalyticalLines1.IsDoublesEqual(0)) { 
                              ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, seg, false, false, null, false);
                              var unCut = ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(startPlane, neededBottom.GetBottomPlateUnCutSegments(), seg) as BottomProfileSegment;
                              if (unCut != null) {
                                 ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, unCut, false, false, null, false);
                              }
                           } else 
                           if (!rightSeg.JoinType.IsVJoin()) {
                              seg.LengthenAnalyticalLines1 = seg.LengthenAnalyticalLines1 + fi.GetB() / 2;
                           }
                        }
                     } else {
                        ShorthentBottomToTop(totalWallFrame.CommonWallFrameInfo.FrameV, frameHostProfile, neededBottom, neededTop, totalWallFrame, rightSeg, frameManager);
                     }
                  }
               }
               catch {
               }
            }
            catch {
            }
         } catch {
         }
      }

      /// <summary>
      /// Creates the updater once and caches it. The opening boxes are computed at that moment and
      /// stay with the cached instance.
      /// </summary>
      private FramingUpdater GetFramingUpdater() {
         if (_reUpdater == null) {
            _reUpdater = new FramingUpdater(FrameHost.Document, FrameHost, Frame.GetConfigurationType(), FrameHostProfile) {
               _frameManager = this,
               _frame = Frame,
               OpeningBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, true, false, true, null)
            };
         }
         return _reUpdater;
      }


      public FramePolygon GetFramePolygon() {
         if (_framePolygon == null) {
            // The polygon is built once from the shared updater and cached.
            _framePolygon = FramePolygon.GetFramePolygon(GetFramingUpdater());
         }
         return _framePolygon;
      }

      /// <summary>
      /// Protection zones start empty for each manager. FrameWall passes this manager to
      /// FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds.
      /// </summary>
      public ProtectionZones ProtectionBounds = new ProtectionZones();
      /// <summary>
      /// Applies only to main-frame configurations with grid alignment enabled. FrameWall calls it
      /// twice, before and after openings.
      /// </summary>
      public void AllignFramingByBasePointIfNeeded() {
         if (Frame.GetConfigurationType().IsMainFrame() && Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid) {
            FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(this);
         }
      }

      /// <summary>
      /// First tries the midpoint between the stud placement endpoints, each moved inward by its
      /// side offset and lifted along BottomToTop to the profile top. If that fails, wall parents
      /// use the middle of the profile's highest points, or the first point when there is only one,
      /// corrected for arcs. Other hosts find the highest points under a floor-to-wall transform,
      /// apply that transform to the middle point and correct it for arcs. Any later failure
      /// returns null.
      /// </summary>
      public XYZ GetProfileTopCenterPoint() {
         try {
            try {
               var start = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

               XYZ leftP = null;
               XYZ rightP = null;
               GetStartEndPointsForVerticalStudPlacement(Frame, start, ref leftP, ref rightP);

               // Example: a left offset of 0.2 moves the left point 0.2 along start-to-end, and a
               // right offset of 0.3 moves the right point 0.3 back. The midpoint therefore shifts
               // 0.05 toward the start.
               leftP += Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()*Frame.GetSideOffset(FrameSide.Left);
               rightP += Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate() * Frame.GetSideOffset(FrameSide.Right);

               var mgc = DatumPlane.GetMiddlePoint(leftP, rightP, Frame.CommonWallFrameInfo.FrameV.Normal);
               mgc = FrameHostProfileCurveModel.IntersectWithTop(mgc, FramesVectors.BottomToTop);
               return mgc;
            } catch {
            }
            if (FrameHost.ParentHost is Wall) {
               var r2 = BaseProfileManager.GetMaxZProfilePoints(FrameHostProfile.Profile);
               if (r2 != null && r2.Count > 1) {
                  var middlePointLc = BaseProfileManager.GetMiddlePoint(r2);
                  middlePointLc = DatumPlane.RecalculateMiddlePointIfArc(middlePointLc,Frame.CommonWallFrameInfo.FrameV.Normal);
                  return middlePointLc;
               }
               return r2[0];
            }
            var floorToWallTransform = FloorUtils.GetFloorTransformToWallPossiton(DatumPlane.BottomToTop, DatumPlane.LeftToRight);
            var r1 = BaseProfileManager.GetMaxZProfilePointsFloor(FrameHostProfile.Profile, floorToWallTransform);
            if (r1 != null && r1.Count > 1) {
               var r3 = BaseProfileManager.GetMiddlePoint(r1);
               r3 = floorToWallTransform.OfPoint(r3);
               var middlePointLc = DatumPlane.RecalculateMiddlePointIfArc(r3, Frame.CommonWallFrameInfo.FrameV.Normal);
               return middlePointLc;
            }
            return DatumPlane.RecalculateMiddlePointIfArc(floorToWallTransform.OfPoint(r1[0]), Frame.CommonWallFrameInfo.FrameV.Normal);
         } catch {
            return null;
         }
      }

      /// <summary>
      /// Persists identity data on each opening element. Because there is a single try, the first
      /// failure stops the rest.
      /// </summary>
      private void SetOpeningExtendedDataForCopyFrameReasons(List<FrameOpening> _frameHostOpenings) {
         try {
            _frameHostOpenings.ForEach(x => FrameOpeningidentityInfo.Persist(x.OpeningInfo.GetOpening(FrameHost.Document)));
         } catch {
         }
      }

      /// <summary>
      /// Global switch read by FrameHostProfileCurveModel when FrameLayersByCurrentLayerProfile is
      /// on.
      /// </summary>
      public static bool AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile = true;

      /// <summary>
      /// Mutates and returns the given model. The out value starts as a model over the same four
      /// curve lists. When recalculation is required, the slope-related shifts are applied and the
      /// out value becomes a copy taken at that point. The top and bottom curves, cut and uncut,
      /// are then reworked for differences between plain and sloped offsets. Slope rotation is
      /// turned off for a plate that lies on the host face in current-layer mode.
      /// </summary>
      private ProfileCurveModel FixHackProfileCurveModel(ProfileCurveModel frameHostProfileCurveModel, out ProfileCurveModel modifiedByRotateBySlopeButNotByOffsets) {
         modifiedByRotateBySlopeButNotByOffsets = new ProfileCurveModel(frameHostProfileCurveModel.BottomCurves, frameHostProfileCurveModel.LeftSideCurves, frameHostProfileCurveModel.RightSideCurves, frameHostProfileCurveModel.TopCurves);
           if (IsProfileRecalculationRequred(frameHostProfileCurveModel)) {
            ModifyProfileIfNotRotateBySlope(frameHostProfileCurveModel);
            modifiedByRotateBySlopeButNotByOffsets = new ProfileCurveModel(frameHostProfileCurveModel);
            // The top difference is negated; the bottom one is not. Example: a top offset of 0.1
            // with a sloped offset of 0.15 gives -0.05, negated to 0.05. The same bottom values
            // give -0.05.
            var offsetToCenter = Frame.GetTopOffset(false) - Frame.GetTopSlopedOffset();
               offsetToCenter = -offsetToCenter;
            bool rotateBySlope = TotalFrameExtensionMethods.IsTopRotateBySlope(Frame);
            if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile && TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace)) {
               rotateBySlope = false;
            }
            var recalulator = new FrameProfileRecalulatorDifferentSlopedOffsets(this);
            recalulator.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurves, offsetToCenter, true, rotateBySlope);
            recalulator.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurvesUnCut, offsetToCenter, true, rotateBySlope, false);
            {
               var offsetToCenter2 = Frame.GetBottomOffset(false) - Frame.GetBottomSlopedOffset();
               bool rotateBySlope2 = TotalFrameExtensionMethods.IsBottomRotateBySlope(Frame);
               if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile && TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace)) {
                  rotateBySlope2 = false;
               }
               recalulator.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurves, offsetToCenter2, false, rotateBySlope2);
               recalulator.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurvesUnCut, offsetToCenter2, false, rotateBySlope2, false);
            }
         }
         return frameHostProfileCurveModel;
      }

      /// <summary>
      /// For non-wall hosts, first moves the whole model so its first curve's start lies on the
      /// datum plane, found with a line running 5 units each way along the plane normal. Then, for
      /// each plate side not on the host face, curves are shifted in-plane perpendicular to
      /// themselves by offset × tan(angle with ground), and CloseLines reconnects them. oldR and
      /// oldL record whether the bottom or top curves moved.
      /// </summary>
      private void ModifyProfileIfNotRotateBySlope(ProfileCurveModel frameHostProfileCurveModel) {
         try {
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame) {
               var p1 = frameHostProfileCurveModel.AllCurves[0].GetEndPoint(0);
               var l = LineUtils.NewLineBound(p1 + DatumPlane.Normal * 5, p1 + DatumPlane.Normal.Negate() * 5);
               var planeIntersection = DatumPlane.CurvePlaneIntersection(l);
               var transform = Transform.CreateTranslation(p1.GetVector(planeIntersection) * p1.DistanceTo(planeIntersection));
               frameHostProfileCurveModel.ApplyTransform(transform);
            }
         } catch {
         }
         var oldL = false;
         var oldR = false;
         var isPartHost = FrameHost.IsPart();
         // Curves that the protector flags as side cut-out curves are skipped by the shifts below.
         var protector = new SideCutOutProfileProtectorFromTopBottomPlateChanges(frameHostProfileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray(), frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault(), frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault(), Frame.CommonWallFrameInfo.FrameV.BottomToTop);
         {
            try {
               var ontop = Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
               TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(Frame.CommonWallFrameInfo
                     .ToolsSettings.RotatePlateByHostFace);
               if (!ontop) {
                  var rotateBySlope = TotalFrameExtensionMethods.IsBottomRotateBySlope(Frame);
                  if (!rotateBySlope) {
                     oldR = true;
                     // Without slope rotation, the shift is measured from the host's external side
                     // to the layer center. Example: an offset of 0.2 and an angle whose tangent
                     // is 0.5 move the curve by 0.1.
                     var offsetToCenter = GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();
                     // Connection data is taken before any curve moves, so CloseLines can use the
                     // original end planes.
                     var areConnected = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.BottomCurves, Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                     for (var index = 0; index < frameHostProfileCurveModel.BottomCurves.Count; index++) {
                        if (!protector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[index])) {
                           var curve = frameHostProfileCurveModel.BottomCurves[index];
                           var vector = curve.GetVectorOfCurve();
                           var distance = offsetToCenter * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector));
                           var m1Vec = vector.CrossProduct(DatumPlane.Normal);
                           frameHostProfileCurveModel.BottomCurves[index] = curve.CreateTransformed(Transform.CreateTranslation(m1Vec * distance));
                        }
                     }
                     CloseLines(frameHostProfileCurveModel.BottomCurves, areConnected);
                  } else
                  if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame && !isPartHost) {
                     oldR = true;
                     var offsetToCenter = GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer();
                     var areConnected = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.BottomCurves, Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                     for (var index = 0; index < frameHostProfileCurveModel.BottomCurves.Count; index++) {
                        if (!protector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[index])) {
                           var curve = frameHostProfileCurveModel.BottomCurves[index];
                           var vector = curve.GetVectorOfCurve();
                           if (!vector.IsVectorsEqualAnySide(FramesVectors.LeftToRight)) {
                              var distance = offsetToCenter * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector));
                              var m1Vec = vector.CrossProduct(DatumPlane.Normal);
                              frameHostProfileCurveModel.BottomCurves[index] = curve.CreateTransformed(Transform.CreateTranslation(m1Vec*distance));
                           }
                        }
                     }
                     CloseLines(frameHostProfileCurveModel.BottomCurves, areConnected);
                  }
               }
            }
            catch {
            }
         }

         {
            try {
               var ontop = Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
               TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate(Frame.CommonWallFrameInfo
                     .ToolsSettings.RotatePlateByHostFace);
               if (!ontop) {
                  var rotateBySlope = TotalFrameExtensionMethods.IsTopRotateBySlope(Frame);
                  if (!rotateBySlope) {
                     var areConnected = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.TopCurves, Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                     oldL = true;
                     var offsetToCenter = GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();
                     for (var index = 0; index < frameHostProfileCurveModel.TopCurves.Count; index++) {
                        if (!protector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[index])) {
                           var curve = frameHostProfileCurveModel.TopCurves[index];
                           var vector = curve.GetVectorOfCurve();
                           var distance = offsetToCenter * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector));
                           var m1Vec = vector.CrossProduct(DatumPlane.Normal);
                           frameHostProfileCurveModel.TopCurves[index] = curve.CreateTransformed(Transform.CreateTranslation(m1Vec * distance));
                        }
                     }
                     CloseLines(frameHostProfileCurveModel.TopCurves, areConnected);
                  } else
                  if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame && !isPartHost) {
                     var areConnected = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.TopCurves, Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                     oldL = true;
                     var offsetToCenter = GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer();
                     for (var index = 0; index < frameHostProfileCurveModel.TopCurves.Count; index++) {
                        if (!protector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[index])) {
                           var curve = frameHostProfileCurveModel.TopCurves[index];
                           var vector = curve.GetVectorOfCurve();
                           var distance = offsetToCenter * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector));
                           var m1Vec = vector.CrossProduct(DatumPlane.Normal);
                           frameHostProfileCurveModel.TopCurves[index] = curve.CreateTransformed(Transform.CreateTranslation(m1Vec * distance));
                        }
                     }
                     CloseLines(frameHostProfileCurveModel.TopCurves, areConnected);
                  }
               }
            }
            catch {
            }
         }
         

         // Reconnects the corners after the shifts. The first side curve is intersected with the
         // first top curve (if the tops moved) and the first bottom curve (if the bottoms moved).
         // The last side curve is treated likewise with the last top and bottom curves. A side
         // without a curve has its top and bottom end curves joined directly.
         try {
            if (oldL || oldR) {
               var curveOnBottomLeft = frameHostProfileCurveModel.LeftSideCurves.FirstOrDefault();
               var curveOnTopRight = frameHostProfileCurveModel.RightSideCurves.FirstOrDefault();
               if (curveOnBottomLeft != null) {
                  // Reversing makes end 0 the lower end, which CloseTwoLines keeps or replaces
                  // according to its flags.
                  if (!curveOnBottomLeft.GetVectorOfCurve().IsVectorsEqual(DatumPlane.BottomToTop)) {
                     curveOnBottomLeft = curveOnBottomLeft.ReverseCurve();
                  }
                  if (oldL) {
                  var curveOnTopLeft = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                  if (curveOnTopLeft != null) {
                     CloseTwoLines(curveOnBottomLeft, curveOnTopLeft, out var newCurveOnBottomLeft, out var newCurveOnTopLeft);
                     if (newCurveOnBottomLeft != null && newCurveOnTopLeft != null) {
                        frameHostProfileCurveModel.LeftSideCurves[0] = newCurveOnBottomLeft;
                        frameHostProfileCurveModel.TopCurves[0] = newCurveOnTopLeft;
                        curveOnBottomLeft = newCurveOnBottomLeft;
                     }
                  }
                  }
                  if (oldR) {
                  var curveOnBottomCoverLeft = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
                  if (curveOnBottomCoverLeft != null) {
                     CloseTwoLines(curveOnBottomLeft, curveOnBottomCoverLeft, out var newCurveOnBottomLeft, out var newcurveOnBottomCoverLeft, false, true);
                     if (newCurveOnBottomLeft != null && newcurveOnBottomCoverLeft != null) {
                        frameHostProfileCurveModel.LeftSideCurves[0] = newCurveOnBottomLeft;
                        frameHostProfileCurveModel.BottomCurves[0] = newcurveOnBottomCoverLeft;
                     }
                  }
               }
                  }
               else {
                  var curveOnTopLeft = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                  var curveOnBottomCoverLeft = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
                  if (curveOnBottomCoverLeft != null && curveOnTopLeft != null) {
                     CloseTwoLines(curveOnTopLeft, curveOnBottomCoverLeft, out var newCurveOnBottomLeft, out var newcurveOnBottomCoverLeft, false, true);
                     if (newCurveOnBottomLeft != null && newcurveOnBottomCoverLeft != null) {
                        frameHostProfileCurveModel.TopCurves[0] = newCurveOnBottomLeft;
                        frameHostProfileCurveModel.BottomCurves[0] = newcurveOnBottomCoverLeft;
                     }
                  }
               }
               if (curveOnTopRight != null) {
                  if (!curveOnTopRight.GetVectorOfCurve().IsVectorsEqual(DatumPlane.BottomToTop)) {
                     curveOnTopRight = curveOnTopRight.ReverseCurve();
                  }
                  var curveOnTopRightTop = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                  if (oldL && curveOnTopRightTop != null) {
                     CloseTwoLines(curveOnTopRight, curveOnTopRightTop, out var curveOnBottomCoverLeft, out var newCurveOnTopLeft, true, false);
                     if (curveOnBottomCoverLeft != null && newCurveOnTopLeft != null) {
                        frameHostProfileCurveModel.RightSideCurves[0] = curveOnBottomCoverLeft;
                        curveOnTopRight = curveOnBottomCoverLeft;
                        frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count- 1] = newCurveOnTopLeft;
                     }
                  }
                  if (oldR) {
                  var curveOnBottomRightTop = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
                     if (curveOnBottomRightTop != null) {
                        CloseTwoLines(curveOnTopRight, curveOnBottomRightTop, out var newCurveOnBottomRight, out var newcurveOnBottomCoverLeft, true, true);
                     if (newCurveOnBottomRight != null && newcurveOnBottomCoverLeft != null) {
                        frameHostProfileCurveModel.RightSideCurves[0] = newCurveOnBottomRight;
                        frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] = newcurveOnBottomCoverLeft;
                        }
                     }
                  }
               }
               else {
                  var curveOnTopRightTop = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                  var curveOnBottomRightTop = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
                  if (curveOnBottomRightTop != null && curveOnTopRightTop != null) {
                     CloseTwoLines(curveOnTopRightTop, curveOnBottomRightTop, out var newCurveOnBottomRight, out var newcurveOnBottomCoverLeft, true, false);
                     if (newCurveOnBottomRight != null && newcurveOnBottomCoverLeft != null) {
                        frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] = newCurveOnBottomRight;
                        frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] = newcurveOnBottomCoverLeft;
                     }
                  }
               }

            }
         }
         catch {
         }
      }

      /// <summary>
      /// In current-layer mode returns 0 instead of the host-based distance.
      /// </summary>
      private double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer() {
         if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile) {
            return 0;
         }

         return Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
      }

      /// <summary>
      /// In current-layer mode returns minus half the layer width, e.g. -0.1 for width 0.2;
      /// otherwise returns the host-based distance.
      /// </summary>
      private double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer() {
         if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile) {
            return -Frame.GetCurrentLayerWidth() / 2;
         }

         return Frame.GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FrameHost);
      }

      /// <summary>
      /// In current-layer mode returns plus half the layer width, e.g. 0.1 for width 0.2; otherwise
      /// returns the host-based distance.
      /// </summary>
      private double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer() {
         if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile) {
            return Frame.GetCurrentLayerWidth() / 2;
         }

         return Frame.GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FrameHost);
      }

      /// <summary>
      /// Walks neighbouring pairs. When their unbound extensions meet and the pair counts as
      /// connected, the first curve is rebuilt from its start to the meeting point and the second
      /// from there to its end. Unconnected pairs, or pairs that do not meet, are trimmed to their
      /// recorded original start or end planes. Finally the last and first curves are trimmed to
      /// their planes. Without connection data, every meeting pair counts as connected. Errors stop
      /// the pass but keep changes made so far.
      /// </summary>
      public static void CloseLines(List<Curve> list, List<ProfileCurvesJoins> areConnected) {
         try {
            for (var i = 0; i < list.Count - 1; i++) {
               var intersection = CurveUtils.MakeUnbound(list[i]).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(list[i+1]));
               if (intersection != null) {
                  bool treatConnected = true;
                  if (areConnected != null && areConnected.Count - 1 >= i) {
                     treatConnected = areConnected[i].IsThisAndNextConnected;
                  }
                  if (treatConnected) {
                     var line1 = LineUtils.NewLineBound(list[i].GetEndPoint(0), intersection);
                     var line2 = LineUtils.NewLineBound(intersection, list[i + 1].GetEndPoint(1));
                     // If a rebuilt line cannot be made from the preferred ends, the other end of
                     // the original curve is tried instead.
                     if (line1 == null) {
                        line1 = LineUtils.NewLineBound(list[i].GetEndPoint(1), intersection);
                     }
                     if (line2 == null) {
                        line2 = LineUtils.NewLineBound(intersection, list[i + 1].GetEndPoint(0));
                     }
                     list[i] = line1;
                     list[i + 1] = line2;
                  } else {
                     if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null) {
                        list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalEndPointVerticalPlane, 1);
                     }
                     if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null) {
                        list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalStartPointVerticalPlane);
                     }
                  }
               } else if (areConnected != null && areConnected.Count - 1 >= i) {
                  if (!areConnected[i].IsThisAndNextConnected) {
                     if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null) {
                        list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalEndPointVerticalPlane, 1);
                     }
                     if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null) {
                        list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalStartPointVerticalPlane);
                     }
                  }
               }
            }
            // With a single curve the loop does nothing, and only index 0 is trimmed, once.
            if (areConnected != null && areConnected.Any() && list.Any()) {
               var i = list.Count - 1;
               CloseToPlanes(list, areConnected, i);
               if (i != 0) {
                  CloseToPlanes(list, areConnected, 0);
               }
            }
         } catch {
         }
      }


      /// <summary>
      /// Trims curve i to its original start plane when it has no connection to the previous curve,
      /// then to its end plane when it has none to the next. Indexes beyond the connection list are
      /// left alone.
      /// </summary>
      private static void CloseToPlanes(List<Curve> list, List<ProfileCurvesJoins> areConnected, int i) {
         if (areConnected.Count - 1 >= i) {
            if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null) {
               list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalStartPointVerticalPlane);
            }
            if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null) {
               list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line, areConnected[i].OriginalEndPointVerticalPlane, 1);
            }
         }
      }

      /// <summary>
      /// Joins c and c1 at the intersection of their unbound extensions. firstOnRight keeps c's end
      /// 1 and replaces end 0; otherwise c's end 0 is kept. onRight keeps c1's end 0; otherwise its
      /// end 1 is kept. Both outs stay null when the curves do not meet or on error.
      /// </summary>
      public static void CloseTwoLines(Curve c, Curve c1, out Line l, out Line l1, bool onRight = false, bool firstOnRight = false) {
         l = null;
         l1 = null;
         try {
            if (c != null && c1 != null) {
               var intersection = CurveUtils.MakeUnbound(c).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(c1));
               if (intersection != null) {
                  if (firstOnRight) {
                     l = LineUtils.NewLineBound(intersection, c.GetEndPoint(1));
                  } else {
                     l = LineUtils.NewLineBound(c.GetEndPoint(0), intersection);
                  }
                  if (onRight) {
                     l1 = LineUtils.NewLineBound(c1.GetEndPoint(0), intersection);
                  } else {
                     l1 = LineUtils.NewLineBound(intersection, c1.GetEndPoint(1));
                  }
               }
            }
         } catch {
         }
      }

      /// <summary>
      /// Non-wall hosts always need recalculation. Walls need it only when offsets differ on mixed
      /// curves or a plate does not rotate by slope.
      /// </summary>
      public bool IsProfileRecalculationRequred(ProfileCurveModel frameHostProfileCurveModel) {
         var b = IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(frameHostProfileCurveModel);
         if (!b && (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)) {
            return true;
         }
         return b;
      }

      public bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(ProfileCurveModel frameHostProfileCurveModel) {
         return IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(frameHostProfileCurveModel, Frame);
      }

      public static bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(ProfileCurveModel frameHostProfileCurveModel, TotalFrame frame) {
         var b = IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(frameHostProfileCurveModel, frame);
         if (!b) {
            b = IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(frame);
         }
         return b;
      }

      /// <summary>
      /// True unless both the top and the bottom rotate by slope.
      /// </summary>
      private static bool IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(TotalFrame frame) {
         var topRotate = TotalFrameExtensionMethods.IsTopRotateBySlope(frame);
         var bottomRotate = TotalFrameExtensionMethods.IsBottomRotateBySlope(frame);
         return (!topRotate || !bottomRotate);
      }

      /// <summary>
      /// Applies only with sloped offsets enabled. For each plate side whose plain and sloped
      /// offsets differ, returns true when its curves mix ones parallel to LeftToRight with ones
      /// that are not. On wall frames, any non-parallel curve is enough. Example: a flat bottom
      /// curve plus a sloped one gives the distinct set {true, false}, so the result is true.
      /// </summary>
      private static bool IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(ProfileCurveModel frameHostProfileCurveModel, TotalFrame frame) {
         bool b = false;
         try {
            if (frame.CommonWallFrameInfo.ToolsSettings.EnableTopSlopedOffset) {
               try {
                  if (!frame.GetBottomOffset(false).IsDoublesEqual(frame.GetBottomSlopedOffset())) {
                     if (frameHostProfileCurveModel.BottomCurves.Select(x => x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct().Count() > 1) {
                        b = true;
                     }
                     if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame && !b) {
                        b = frameHostProfileCurveModel.BottomCurves.Any(x => !x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
                     }
                  }
                  if (!frame.GetTopOffset(false).IsDoublesEqual(frame.GetTopSlopedOffset())) {
                     if (frameHostProfileCurveModel.TopCurves.Select(x => x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct().Count() > 1) {
                        b = true;
                     }
                     if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame && !b) {
                        b = frameHostProfileCurveModel.TopCurves.Any(x => !x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
                     }
                  }
               } catch {
               }
            }
         } catch {
         }
         return b;
      }
   }
}
