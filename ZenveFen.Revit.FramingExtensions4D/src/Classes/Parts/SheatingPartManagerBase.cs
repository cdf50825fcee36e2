/*
 * Splits and offsets the building parts that sit on the layers of a framed wall, floor or roof
 * host, and converts frame openings into split curves. InitData runs first for each host. It binds
 * every compound-structure layer to its parts and groups them as external sheathing, internal
 * sheathing or non-sheathing, and it records the host's join information at both ends. Apply then
 * walks one group. For each part it builds a PartJoinInfo and hands it to the overridable
 * OffsetPart. SetPartOffsets moves the top, bottom and end faces and the opening faces, and it
 * fills OpeningProfileSplitCurves for later splitting. Static helpers pick the frame whose
 * openings or studs a layer is offset or split by. They search outward through the layer order
 * from the part's layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Utilities;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.WorkshopDrawings.Model;
using Ac.ProgressBar;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using FramingJoins = ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using Hlp = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.EnumHellper;
using MessageBox = System.Windows.Forms.MessageBox;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts {
    /// <summary>
    /// Base class for the sheathing part managers. Its state is per host: InitData overwrites the
    /// layer groups, the directions, the join info and the wall mark each time it runs. Derived
    /// classes supply SelectedFrameHostLayersConfig and the OffsetPart behaviour.
    /// </summary>
    public class SheatingPartManagerBase {

        /// <summary>
        /// Direction set of the current frame host, taken from FramingHost.Fv in InitData.
        /// LeftToRight, BottomToTop and Normal are read from it throughout.
        /// </summary>
        FrameVectors _frameV;
        /// <summary>
        /// Per-layer settings for the host type. IsPartSplittingAllowed, IsHidePart and Apply look
        /// layers up in it. It must be assigned before InitData runs; while it is null, the lookups
        /// throw, the throw is caught, and every layer gets SplitParts and HidePart set to false.
        /// </summary>
        protected HostObjectAttrbutesAndLayerInfo SelectedFrameHostLayersConfig;
        /// <summary>
        /// Start-to-end direction of the host. InitData sets it equal to the frame's LeftToRight
        /// vector, and it decides which end face of a part counts as its start and which as its
        /// end.
        /// </summary>
        XYZ _starToEndDirection;
        /// <summary>
        /// Join information for the host's start end. GetPartJoinInfo hands a CloneObject result of
        /// it to each part rather than the field itself.
        /// </summary>
        WallJoinInfo _startJoinInfo;
        WallJoinInfo _endJoinInfo;
        /// <summary>
        /// Every compound-structure layer of the parent host, in host order. Each layer's position
        /// in this list becomes its LayerIndex, and the frame searches walk this order.
        /// </summary>
        protected List<CompoundStructureLayerInfo> AllLayers;
        protected FramingHost FrameHost;
        /// <summary>
        /// Frames used by SetFrameOpeningOffsets to find the closest frame. Nothing in this class
        /// assigns it, and while it is null the closest-frame lookup fails inside its catch and
        /// returns null.
        /// </summary>
        protected List<TotalFrame> FramesInHost;
        protected readonly Document Doc;
        readonly MarkConfig _markConf;
        /// <summary>
        /// Maximum distance between an opening's projected location point and a loop curve for the
        /// opening to count as belonging to that loop. It is also passed on as the split-line
        /// tolerance.
        /// </summary>
        const double Tolerance = 0.4;
        protected IPartOrSheathingConfigurationVirtualRepository SheathingConfigRepository = new PartOrSheathingConfigurationVirtualRepository();
        public List<LayerAndParts> InternalSheathingLayersAndParts 
        { get; set; }
        =new List<LayerAndParts>();

        public List<LayerAndParts> ExternalSheathingLayersAndParts 
        { get; set; }
        =new List<LayerAndParts>();
        
        public List<LayerAndParts> NonSheathingLayersAndParts 
        { get; set; } 
             =new List<LayerAndParts>();
        /// <summary>
        /// Every layer that has at least one bound part, in AllLayers order, after InitData. The
        /// three public groups are filtered from it. HidePartsOfHiddenLayers and
        /// SetFrameOpeningOffsets read it directly.
        /// </summary>
        protected List<LayerAndParts> SheathingLayersAndParts=new List<LayerAndParts>();
        /// <summary>
        /// Mark of the parent host. SetPartMarkParameters passes it to the assembly update with
        /// each part's marks.
        /// </summary>
        string _wallMark = "";
        /// <summary>
        /// Split curves produced by the last SetPartOffsets call. AddOpeningLoopsAsSplitLines
        /// replaces the list on each call, so it holds only the most recent part's curves.
        /// </summary>
        protected List<SplittingCurve> OpeningProfileSplitCurves = new List<SplittingCurve>();
        protected PartResetManager ResetPartsManager = new PartResetManager();



        /// <summary>
        /// Loads the wood mark configuration and sets its link layer type to sheeting. That is why
        /// the default mark parameters in SetPartMarkParameters come from the sheeting set.
        /// </summary>
        protected SheatingPartManagerBase( Document doc) {
            Doc = doc;
            _markConf = MarkConfig.GetConfig(DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
            _markConf.FrameLinkInfoLayerType=FrameLayerType.Sheeting;
        }

        /// <summary>
        /// Lets the user pick hosts, or the studs inside them, and returns each host with its
        /// frames. The result is sorted by level and element id so that later processing follows a
        /// stable order. The selection is cleared afterwards.
        /// </summary>
        protected static List<WallAndFrames> GetWallsAndFrames( UIDocument uiDoc,bool pickFrameHosts=false
            ,bool skipFramedWallChecking=false
            ,string selectionMessage="",bool useFrameHostOnlyIfAvailable=true) {
            List<WallAndFrames> frameHosts =
                FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.ActiveView.Document,uiDoc,selectionMessage,false
                    ,
                    skipFramedWallChecking,useFrameHostOnlyIfAvailable);
            frameHosts = SortUtilities.SortByLevelAndId(frameHosts);
            SelectionUtils.ClearSelection(uiDoc);
            return frameHosts;
        }

        /// <summary>
        /// Fills the join information for both ends of the host. For a wall, the join is read at
        /// each core end point. Any end that is neither a 90-degree joint nor a straight
        /// 0/180-degree joint is switched to the V form with SetV. Hosts that are not walls get an
        /// Angle connection with F join types on both ends.
        /// </summary>
        static void GetWallStartEndJoinInfo( FramingHost frameHost, out WallJoinInfo startJoinInfo
            ,out WallJoinInfo endJoinInfo) {
            if(frameHost.ParentHost is Wall wall) {
                CoreConnectionInfo.GetWallStartEndPoints(wall, out int startIndex, out int endIndex);
                startJoinInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall,null, startIndex, 0);
                endJoinInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall, null, endIndex, 0);
                if(!WallJoinInfo.Is90DegreeConnection(startJoinInfo)
                    &&!WallJoinInfo.IsZeroOr180DegreeConnection(startJoinInfo)) {
                    startJoinInfo.SetV();
                }
                if(!WallJoinInfo.Is90DegreeConnection(endJoinInfo)
                   &&!WallJoinInfo.IsZeroOr180DegreeConnection(endJoinInfo)) {
                    endJoinInfo.SetV();
                }
            } else {
                startJoinInfo = new WallJoinInfo {
                    _connectionType = WallConnectionType.Angle
                    ,
                    _wall0JoinType = FramingJoins.JoinTypes.WallJoinType.F
                    ,
                    _wall1JoinType = FramingJoins.JoinTypes.WallJoinType.F
                    ,
                    _wallJoinType = FramingJoins.JoinTypes.WallJoinType.F
                };
                endJoinInfo = new WallJoinInfo {
                    _connectionType = WallConnectionType.Angle
                    ,
                    _wall0JoinType = FramingJoins.JoinTypes.WallJoinType.F
                    ,
                    _wall1JoinType = FramingJoins.JoinTypes.WallJoinType.F
                    ,
                    _wallJoinType = FramingJoins.JoinTypes.WallJoinType.F
                };
            }
        }


        /// <summary>
        /// Prepares all per-host state and must run before Apply. Parts are bound to layers along
        /// BottomToTop, and each layer keeps only the parts whose ids appear in partsToSplit. Each
        /// layer's flags are read from the layer config, and the bound layers are split into three
        /// groups. A layer whose binding throws is skipped silently.
        /// </summary>
        protected FramingHost InitData( List<Part> partsToSplit
            ,List<Part> allParts
            ,FramingHost framingHost) {
            _frameV = framingHost.Fv;
            ExternalSheathingLayersAndParts = new List<LayerAndParts>();
            InternalSheathingLayersAndParts = new List<LayerAndParts>();
            NonSheathingLayersAndParts = new List<LayerAndParts>();
            _wallMark = framingHost.ParentHost.GetMark();
            // The layers the frame assembly treats as sheeting.
            // A layer that is not found in it is flagged IsFromNonSheathingLayer.
            var sheetingLayers = FrameAssemblyUtilities.GetSheetingLayers(framingHost);
            AllLayers = HostObjectProfileUtilities.GetAllLayers(framingHost.ParentHost);
            // Each entry pairs a layer (Item1) with its parts (Item2). The loop below looks
            // entries up by layer equality, not by position.
            var layersAndParts = HostObjectProfileUtilities.BindLayersWithParts(AllLayers, allParts,_frameV.BottomToTop);
            SheathingLayersAndParts = new List<LayerAndParts>();

            foreach(CompoundStructureLayerInfo layer in AllLayers) {
                try {
                    var layerInfo = layersAndParts.Find(x => x.Item1.EqualsTo(layer));
                    if(layerInfo != null) {
                        // A layer with no bound parts is dropped here. It then appears in no group
                        // and is neither split nor hidden.
                        if(layerInfo.Item2 != null && (layerInfo.Item2.Count > 0)) {
                            var layerAndParts = new LayerAndParts {
                                Layer = layerInfo.Item1
                                ,
                                Parts = layerInfo.Item2.FindAll(x => partsToSplit.Any(y => y.Id == x.Id)).ToList()
                                ,
                                SplitParts = IsPartSplittingAllowed(layerInfo.Item1)
                                ,
                                IsFromNonSheathingLayer =
                                    !sheetingLayers.Any(x => LayerComparer.IsEqual(Doc, x, layer))
                                ,
                                HidePart = IsHidePart(layerInfo.Item1)
                            };

                            SheathingLayersAndParts.Add(layerAndParts);
                            
                        }
                    }
                } catch {
                    // ignored
                }
            }

            // From here on, "start" means the end that lies against LeftToRight and "end" the end
            // that lies along it.
            _starToEndDirection = _frameV.LeftToRight;
            FrameHost = framingHost;
            GetWallStartEndJoinInfo(FrameHost, out _startJoinInfo, out _endJoinInfo);
            // Groups are disjoint. A layer outside the frame assembly's sheeting layers goes only
            // to NonSheathing. Other layers that are exterior or in the core boundary are
            // External, and all the rest are Internal. Example: a sheeting layer on the exterior
            // side goes to External; the same layer inside the core also goes to External.
            ExternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x =>
                (x.Layer.IsExteriorFromCore || x.Layer.IsInCoreBoundary)&&!x.IsFromNonSheathingLayer);
            InternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x =>
                !x.Layer.IsExteriorFromCore && !x.Layer.IsInCoreBoundary && !x.IsFromNonSheathingLayer);
            NonSheathingLayersAndParts =
                SheathingLayersAndParts.FindAll(x => x.IsFromNonSheathingLayer);
            // LayerIndex is the layer's position in AllLayers, or -1 when LayerComparer finds no
            // equal layer. GetPartJoinInfo compares these indexes to decide IsFirst.
            ExternalSheathingLayersAndParts.ForEach(x => {
                x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y));
               
            });
            InternalSheathingLayersAndParts.ForEach(x => {
                x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y));
                
            });

            NonSheathingLayersAndParts.ForEach(x => {
                x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y));
               
            });

            return FrameHost;

        }

        /// <summary>
        /// Reads AllowToSplitParts from the layer config. A missing config entry, a null value or
        /// any other failure gives false, which makes Apply skip the layer.
        /// </summary>
        bool IsPartSplittingAllowed( CompoundStructureLayerInfo layer) {
            try {
                return (bool)SelectedFrameHostLayersConfig.FindInConfig(Doc, layer).AllowToSplitParts;
            } catch {
                //
            }
            return false;
        }

        /// <summary>
        /// Reads HidePartsOfThisLayer the same way. Any failure gives false, so the layer's parts
        /// stay visible.
        /// </summary>
        bool IsHidePart( CompoundStructureLayerInfo layer) {
            try {
                return (bool)SelectedFrameHostLayersConfig.FindInConfig(Doc, layer).HidePartsOfThisLayer;
                    
            } catch {
                //
            }
            return false;
        }

        /// <summary>
        /// Hides the parts of every bound layer whose configuration sets HidePartsOfThisLayer,
        /// whatever its group. The allParts argument is not read.
        /// </summary>
        public void HidePartsOfHiddenLayers( List<Part> allParts) {
            // Only the parts kept by InitData are hidden, which means the parts present in
            // partsToSplit. Any failure stops the remaining hides without reporting.
            try {
                var sheathingLayers = SheathingLayersAndParts.Where(x => x.HidePart);
                sheathingLayers.SelectMany(x => x.Parts).ForEachExt(x => PartUtilities.HidePart(x,true));
            } catch {
                //
            }
        }

        /// <summary>
        /// Runs the offset step over one layer group, such as the external or the internal list.
        /// The group list itself is passed to GetPartJoinInfo, so IsFirst is decided within that
        /// group only. internalSheathing switches the IsFirst rule from the highest index to the
        /// lowest.
        /// </summary>
        protected void Apply( FramingHost frameHost
            ,List<LayerAndParts> sheathingLayersAndParts
            ,bool internalSheathing = false) {

            foreach(var sheathingLayerAndParts in sheathingLayersAndParts) {
                // Cancelling in the progress dialog stops before the next layer. Parts already
                // offset keep their changes.
                if(Progress.IsShown && Progress.WasTerminatedByUser) {
                    return;
                }
                if(!sheathingLayerAndParts.SplitParts) {
                    continue;
                }
                var layerConfig = SelectedFrameHostLayersConfig.FindInConfig( Doc,sheathingLayerAndParts.Layer);
                if(layerConfig == null) {
                    continue;
                }
                // Returns null or an empty configuration when the layer has no sheathing setup;
                // such layers are skipped without a message.
                var sheathingConfig = GetSheathingConfiguration(layerConfig, sheathingLayerAndParts);
                if(sheathingConfig == null||!sheathingConfig.HasConfig()) {
                    continue;
                }
                // Invalid panel dimensions show one warning for each affected layer, and that
                // layer's parts are left untouched.
                if(!sheathingConfig.IsDimensionsValid()) {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("globalMessageSheathingOrPanelingDimensionsAreInvalid"), MessageBoxIcon.Warning);
                    continue;
                }
                foreach(var sheetingPart in sheathingLayerAndParts.Parts) {
                
                    try {
                        var singleElementList = new List<ElementId> { sheetingPart.Id };
                        // Parts the platform will not divide are skipped one at a time. A failure
                        // on one part is caught so that the remaining parts are still processed.
                        if(!PartUtils.ArePartsValidForDivide(Doc, singleElementList)) {
                            continue;
                        }
                        var partJoinInfo = GetPartJoinInfo(frameHost
                                , sheathingLayersAndParts
                                , internalSheathing
                                , sheathingLayerAndParts
                                , sheetingPart);
                        OffsetPart(sheetingPart
                            , sheathingConfig
                            , partJoinInfo
                            , _starToEndDirection);

                    } catch {
                        //
                    }
                }
            }
        }

       

        /// <summary>
        /// Looks the configuration up from the layer config alone. layerInfo is accepted but not
        /// read.
        /// </summary>
        protected PartOrSheathingConfiguration GetSheathingConfiguration(HostObjectLayerConfigVM layerConfig,
            LayerAndParts layerInfo) {

            return SheathingConfigRepository.GetConfiguration(layerConfig);

        }


        /// <summary>
        /// Builds the join data for one part. The host's end join info is combined with the part's
        /// extreme points, and the wall and layer widths are added. With
        /// calculateOnlyOuterInnerData the points stay null and RecalculateJoinInfo is not run;
        /// only the IsOuter, IsFirst and width values are meaningful then.
        /// </summary>
        protected PartJoinInfo GetPartJoinInfo( FramingHost frameHost
            ,List<LayerAndParts> externalSheathingLayersAndParts
            ,bool internalSheathing
            ,LayerAndParts sheathingLayerAndParts
            , Part sheetingPart
            ,bool calculateOnlyOuterInnerData = false) {
            XYZ partStartPoint = null;
            XYZ partEndPoint = null;
            XYZ partTopStartPoint= null;
            XYZ partTopEndPoint = null;
            // Gets the bottom and top points at the start and end of the part along the
            // start-to-end direction. The frame normal and BottomToTop fix the other two axes.
            if(!calculateOnlyOuterInnerData) {
                sheetingPart.GetMostDistantPointsOfElement(_starToEndDirection
                    , _frameV.Normal
                    , _frameV.BottomToTop
                    , out  partStartPoint
                    , out  partEndPoint
                    , out  partTopStartPoint
                    , out  partTopEndPoint);
                
            }
            var partJoinInfo = new PartJoinInfo {
                PartStartPoint = partStartPoint
                ,
                PartEndPoint = partEndPoint
                ,
                PartTopStartPoint = partTopStartPoint
                ,
                PartTopEndPoint = partTopEndPoint
                ,
                StartJoinInfo = _startJoinInfo.CloneObject()
                     ,
                EndJoinInfo = _endJoinInfo.CloneObject()
                         ,
                WidthOfWall = frameHost.ParentHost.GetThickness()
                         ,
                WidthOfLayer = sheathingLayerAndParts.Layer.Layer.Width
                         ,
                IsFromCoreLayer = sheathingLayerAndParts.IsFromNonSheathingLayer
            };

            // Recalculation needs the part's extreme points, so it runs only when they were
            // computed above.
            if(!calculateOnlyOuterInnerData) {
                partJoinInfo.RecalculateJoinInfo();
            }
            partJoinInfo.IsOuter = sheathingLayerAndParts.Layer.IsExteriorFromCore;

            // IsFirst marks the outermost layer of the group. For external groups that is the
            // highest LayerIndex; for internal groups it is the lowest. Example: external indexes
            // 0, 1 and 2 make only layer 2 first; internal indexes 4 and 5 make layer 4 first. Max
            // and Min need a non-empty list, which holds when the list contains this part's layer.
            partJoinInfo.IsFirst = (externalSheathingLayersAndParts.Max(x => x.Layer.LayerIndex) == sheathingLayerAndParts.Layer.LayerIndex);
            if(internalSheathing) {
                partJoinInfo.IsFirst = externalSheathingLayersAndParts.Min(x => x.Layer.LayerIndex) == sheathingLayerAndParts.Layer.LayerIndex;
            }
            if(sheathingLayerAndParts.IsFromNonSheathingLayer) {
                sheathingLayerAndParts.IsFromNonSheathingLayer = true;
            }
            return partJoinInfo;
        }

        public virtual void OffsetPart(Part sheetingPart
            , PartOrSheathingConfiguration sheathingConfig
            , PartJoinInfo partJoinInfo,XYZ starToEndDirection
            ) {

        }



        /// <summary>
        /// Applies all face offsets to one part, in this order. Marks are set first. The top and
        /// bottom faces are moved by the layout values. The end faces are extended by the
        /// connection settings. The document is regenerated, and then the opening faces are offset.
        /// Finally the split curves are built and the part's extreme points in partJoinInfo are
        /// refreshed. A failure at any step leaves the offsets already made and skips the rest.
        /// </summary>
        protected  void SetPartOffsets(Part sheetingPart
            ,XYZ starToEndDirection
            ,SheathingLayout sheathingLayout
            ,PartConnectionSettings startConnectionSettings
            ,PartConnectionSettings endConnectionSettings
            ,PartJoinInfo partJoinInfo
            ,SheathingOpeningOffset additionalOpeningOffset
            ,StudMarkParameters markParameters) {
            try {
                SetPartMarkParameters(partJoinInfo,new List<Part>{sheetingPart},markParameters);
                var faces = FaceUtils.GetFacesAll(sheetingPart, out Transform transform);
                var leftDir = _frameV.LeftToRight;
                var topDir = _frameV.BottomToTop;
           

                // The front face is the face facing the frame normal. Its outer profile, split
                // into top, bottom and side curves along leftDir and topDir, is what tells a top
                // face from a bottom face.
                PlanarFace pf = sheetingPart.GetPartFrontFace(faces, transform,FrameHost.Fv.Normal);
                
                ProfileCurveModel partProfileModel = ProfileCurveModelAnalyzer.GetProfileCurveModel( 
                    BaseProfileManager.CalculateProfileFromFace(pf ), null,
                    leftDir, topDir);
                // The top curves of the virtual door loops come from the profile. Below, any
                // bottom face that has an edge on one of these curves is excluded from the bottom
                // offset, so a door's sill face is not moved.
                var closedDoorCurveLoops = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel, topDir)
                    .Select(x => BaseProfileManager
                        .GetProfileCurveModel(CurveArrayUtils.GetCurveArray(x), starToEndDirection, topDir,true))
                    .Select(x => x.TopCurves)
                    .ToList();
                // Converts a layout offset into a face offset. For walls it returns the offset
                // unchanged.
                Func<XYZ, bool, double, double> toRetrun = (vector, applyHorizontally, offset) => offset;
                // On floors and roofs a sloped face may need the offset re-expressed. A
                // horizontal-normal face keeps the value only when applyHorizontally is set.
                // Otherwise the value is converted from the normal into a side direction obtained
                // by crossing with the frame normal twice. A non-horizontal face is converted into
                // its normal's horizontal projection only when applyHorizontally is set.
                if(GLOBAL_STATE.IsFloorRoof()) {
                    toRetrun = (faceNormal, applyHorizontally, offset) => {
                        if(faceNormal.IsHorizontal()) {

                            if(applyHorizontally) {
                                return offset;
                            }
                            var topperDirection = faceNormal.CrossProduct(this.FrameHost.Fv.Normal).Normalize();
                            var sideDirection = FrameHost.Fv.Normal.CrossProduct(topperDirection).Normalize();
                            return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(offset,
                                faceNormal, sideDirection);
                        } else {
                            if(applyHorizontally) {
                                return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset, faceNormal,
                                    faceNormal.GetXYZWithZ(0)
                                        .Normalize());
                            }
                            return offset;
                        }

                    };
                }


                // Only planar faces the part allows to offset are handled. Each face is checked as
                // top, then bottom, then end, and only the first match applies.
                foreach(var face in faces) {
                    if(!sheetingPart.CanOffsetFace(face) || !(face is PlanarFace)) {
                        continue;
                    }
                    PlanarFace pnFace = face as PlanarFace;
                    var normal = pnFace.ComputeNormal(new UV(pnFace.Origin.X, pnFace.Origin.Y));
                    // A top face must have an edge on the profile's top curves and a normal
                    // pointing up. If its normal is not parallel to BottomToTop in the frame
                    // plane, it is treated as sloped and gets the sloped layout values.
                    if(IsFaceTop(pnFace, partProfileModel, topDir)) {
                        var scalarAngleTopDir = pnFace.GetNormal()
                            .GetAngleOnPlane(topDir, _frameV.Normal)
                            .Is0Or180Or360Angle();
                        if(!scalarAngleTopDir) {
                            sheetingPart.SetFaceOffset( face ,toRetrun(normal,sheathingLayout.ApplyHorizontallyTopSloped,sheathingLayout.TopSlopedOffset));
                        }
                        else {
                            sheetingPart.SetFaceOffset( face, toRetrun(normal, sheathingLayout.ApplyHorizontallyTop, sheathingLayout.TopOffset));
                        }
                    }
                    else if(IsBottom(pnFace, partProfileModel, topDir)
                            && !IsFaceOnDoorClosdLoop(pnFace, closedDoorCurveLoops)) {
                        // Bottom offsets are negated before use, so each bottom value is applied
                        // with the sign opposite to the matching top value. A face whose normal is
                        // parallel to the downward direction uses the flat bottom values; any
                        // other bottom face uses the sloped ones.
                        var scalarAngleTopDir = pnFace.GetNormal()
                            .GetAngleOnPlane(topDir.Negate(), _frameV.Normal)
                            .Is0Or180Or360Angle();
                        if(!scalarAngleTopDir) {
                            sheetingPart.SetFaceOffset(face
                                , -toRetrun(normal
                                    , sheathingLayout.ApplyHorizontallyBottomSloped
                                    , sheathingLayout.BottomSlopedOffset));
                        }
                        else {
                            sheetingPart.SetFaceOffset(face
                                , -toRetrun(normal
                                    , sheathingLayout.ApplyHorizontallyBottom
                                    , sheathingLayout.BottomOffset));
                        }

                    }
                    else if(IsFaceOnPartEnds(pnFace, partJoinInfo)) {

                        // An end face whose normal equals the start-to-end direction is the end
                        // face and gets the end connection's extension. A normal opposite to it
                        // marks the start face.
                        if(normal.IsVectorsEqual(starToEndDirection)) {
                            sheetingPart.SetFaceOffset(face, endConnectionSettings.PartExtension);
                        }
                        else if(normal.IsVectorsEqual(starToEndDirection.Negate())) {
                            sheetingPart.SetFaceOffset(face, startConnectionSettings.PartExtension);
                        }
                        else {
                            // Angled end faces are used only for walls. The face must lie exactly
                            // on a part end point, and its normal is assigned to the end or the
                            // start by the side it points to.
                            if(IsFaceOnPartEndsAndIsVFace(pnFace, partJoinInfo, starToEndDirection, normal) 
                               &&GLOBAL_STATE.IsWall()) {
                                if(normal.IsVectorPointingToSide(starToEndDirection,0)) {
                                    sheetingPart.SetFaceOffset(face, endConnectionSettings.PartExtension);
                                }
                                else if(normal.IsVectorPointingToSide(starToEndDirection.Negate(),0)) {
                                    sheetingPart.SetFaceOffset(face, startConnectionSettings.PartExtension);
                                }
                            }

                        }
                    }
                }
                // Face offsets take effect only after regeneration. Faces and the front face are
                // therefore read again so that the opening search sees the moved geometry.
                DocumentRefreshUtils.RegenerateDocument(sheetingPart.Document);

                faces = FaceUtils.GetFacesAll(sheetingPart, out transform);
                pf = sheetingPart.GetPartFrontFace(faces, transform,FrameHost.Fv.Normal);
                
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(
                    pf ,
                    leftDir, topDir);
                // Offsets the faces around openings. It returns the frame whose openings were
                // used, or null, and AddOpeningLoopsAsSplitLines reads openings only from that
                // frame.
                var frameToSplitImage = SetFrameOpeningOffsets(sheetingPart, partProfileModel, faces, transform, pf,
                    leftDir,
                    topDir, additionalOpeningOffset);
                DocumentRefreshUtils.RegenerateDocument(sheetingPart.Document);

                // Openings get full-height side split lines only when the layout asks for a split
                // on the opening sides and the additional offset has a left or right value.
                var specificCaseSpiltOnOpeningProfile = sheathingLayout.SplitOnOpeningSideIsRequired()
                                                           && additionalOpeningOffset != null
                                                           && additionalOpeningOffset.HasLeftRightOffset()
                    ;
                TwoBoundingPlanes bpHeight = null;
                if(specificCaseSpiltOnOpeningProfile) {
                  try {
                      // calculate top height limits
                      var dir = _frameV.BottomToTop;
                      // With BottomToTop passed as both directions, the two points returned are
                      // the part's lowest and highest points. Planes through them bound the
                      // extended side lines.
                      sheetingPart.GetMostDistantPointsOfElement(dir
                          , FrameHost.Fv.Normal
                          , dir
                          , out var bottomPoint, out var topPoint);
                      bpHeight = new TwoBoundingPlanes {
                          Plane1 = PlaneUtils.NewPlane(dir, bottomPoint)
                          ,
                          Plane2 = PlaneUtils.NewPlane(dir, topPoint)
                          ,
                          Plane1IsBottomOfOriginal = true
                          ,
                          Plane2IsTopOfOriginal = true
                      };
                  } catch {

                  }
               
                }
                // The second regeneration changed the opening faces, so the front face and profile
                // are read a third time before the split curves are built.
                faces = FaceUtils.GetFacesAll(sheetingPart, out transform);
                pf = sheetingPart.GetPartFrontFace(faces, transform,FrameHost.Fv.Normal);
                
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(
                    pf ,
                    leftDir, topDir);
                AddOpeningLoopsAsSplitLines(partProfileModel,
                    pf 
                    , frameToSplitImage, pf .GetPlane(), Tolerance,
                    specificCaseSpiltOnOpeningProfile,
                    starToEndDirection, bpHeight,
                    sheathingLayout.MinimalWidthOfOpeningForSplit);

                // The part's extreme points are refreshed after all offsets, so a caller that
                // reads partJoinInfo afterwards sees the part's final extent.
                sheetingPart.GetMostDistantPointsOfElement(starToEndDirection
                    , _frameV.Normal
                    , _frameV.BottomToTop
                    , out var partStartPoint
                    , out var partEndPoint
                    , out var partTopStartPoint
                    , out var partTopEndPoint);

                partJoinInfo.PartStartPoint = partStartPoint;
                partJoinInfo.PartEndPoint = partEndPoint;
                partJoinInfo.PartTopEndPoint = partTopEndPoint;
                partJoinInfo.PartTopStartPoint = partTopStartPoint;


            } catch {
                //
            }
        }

        /// <summary>
        /// A face is a top face when one of its edges lies on, or inside, a top profile curve and
        /// its normal points toward topDirection. Without such an edge the normal is not checked.
        /// </summary>
        static bool IsFaceTop(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection) {
            var toReturn = true;
            try {
                toReturn = IsAnyCurveEqualToFaceEdge(partProfileModel.TopCurves, pf);
                if(toReturn) {
                    toReturn = toReturn && pf.GetNormal().IsVectorPointingToSide(topDirection, 1E-6);
                }
            } catch {
                //
            }
            return toReturn;
        }
        /// <summary>
        /// True when any edge of the face lies on a curve of any virtual door loop.
        /// </summary>
        static bool IsFaceOnDoorClosdLoop(PlanarFace pf, List<List<Curve>> doorClosedLoops) {
            var toReturn = false;
            try {
                toReturn = doorClosedLoops.Any(x => IsAnyCurveEqualToFaceEdge(x, pf));
             
            } catch {
                //
            }
            return toReturn;
        }


        /// <summary>
        /// Same test as IsFaceTop, against any curve list and direction. The opening code uses it
        /// for each side of a loop.
        /// </summary>
        static bool IsFaceEdgeOnAnyCurveAndNormalValidToDirection(PlanarFace pf, List<Curve> curves, XYZ direction) {
            var toReturn = true;
            try {
                toReturn = IsAnyCurveEqualToFaceEdge(curves, pf);
                if(toReturn) {
                    toReturn = toReturn && pf.GetNormal().IsVectorPointingToSide(direction, 1E-6);
                }
            } catch {
                //
            }
            return toReturn;
        }

        /// <summary>
        /// An edge matches when it equals a curve in either direction within 0.0001, or lies within
        /// it as a subset. Any failure, such as a face whose edges cannot be read, gives false.
        /// </summary>
        public static bool IsAnyCurveEqualToFaceEdge( List<Curve> curves, Face face) {
            try {
                var edges = FaceUtils.GetEdgesAsCurves(face);
                return edges.Any(edgeCurve => curves.Any(curve => edgeCurve.IsCurvesEqualAnyDirection(curve, 0.0001) ||
                                                                  IntersectionUtils.IsCurvesSubsetOrEqual(edgeCurve,
                                                                      curve)));
            } catch {
                //
            }
            return false;
        }

        /// <summary>
        /// Mirror of IsFaceTop: an edge on the bottom curves and a normal pointing against
        /// topDirection.
        /// </summary>
        static bool IsBottom(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection) {
            var toReturn = true;
            try {
                toReturn = IsAnyCurveEqualToFaceEdge(partProfileModel.BottomCurves, pf);
                if(toReturn) {
                    toReturn = toReturn && pf.GetNormal().IsVectorPointingToSide(topDirection.Negate(), 1E-6);
                }
            } catch {
                //
            }
            return toReturn;
        }


        /// <summary>
        /// Accepts only faces touching a part end point at zero distance. The normal must make an
        /// angle below 1.55334303 with the start-to-end direction or its reverse. That limit is
        /// below π/2, so only normals close to perpendicular to the host's length fail.
        /// </summary>
        protected static bool IsFaceOnPartEndsAndIsVFace(PlanarFace pf, PartJoinInfo partJoinInfo
            ,XYZ startToEndDirection, XYZ faceNormal) {
            var isPointsOnPartEnds = IsFaceOnPartEnds(pf, partJoinInfo, out var minDistance);
            if(isPointsOnPartEnds && minDistance.IsDoublesEqual(0)) {
                if(faceNormal.GetAngle(startToEndDirection) < 1.55334303 ||
                   faceNormal.GetAngle(startToEndDirection.Negate()) < 1.55334303) {
                    return true;
                }
            }
            return false;
        }

        protected static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo) {
            return IsFaceOnPartEnds(pf, partJoinInfo, out double minDistance);
        }

        /// <summary>
        /// Measures the distance from the part's start and end points to the face's plane. The face
        /// counts as an end face when either distance is less than the layer width. Example: width
        /// 0.05 and a start point lying on the plane give distance 0, so the result is true and
        /// minDistance is 0. Null points make the projection fail, which gives false with
        /// minDistance left at double.MaxValue.
        /// </summary>
        static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo,out double minDistance) {
            minDistance = double.MaxValue;
            var toReturn = false;
            try {
                var pln = PlaneUtils.GetPlane(pf);
                var projectionStart = ProjectionUtils.PointProjectionOnPlane(pln, partJoinInfo.PartStartPoint);
     
                var projectionEnd = ProjectionUtils.PointProjectionOnPlane(pln, partJoinInfo.PartEndPoint);
                var distanceStart = PointUtils.GetDistance(partJoinInfo.PartStartPoint, projectionStart
                    , pln.Normal, 0);
            
                var distanceEnd = PointUtils.GetDistance(partJoinInfo.PartEndPoint, projectionEnd,
                    pln.Normal, 0);

               

                toReturn = distanceStart < partJoinInfo.WidthOfLayer || distanceEnd < partJoinInfo.WidthOfLayer;
                minDistance = DoubleUtilities.GetMin(new[]{ distanceStart, distanceEnd});
            } catch {

            }

            return toReturn;
        }

        /// <summary>
        /// Returns the frame a layer's openings are taken from. With one frame, that frame is
        /// returned; with none, null. With more, a frame on the same layer wins. Otherwise the
        /// search walks from the part's layer toward the core and takes the first layer that has a
        /// frame.
        /// </summary>
        public static TotalFrame FindClosestFarmeToLayer(Document doc,  List<CompoundStructureLayerInfo> allLayers, List<TotalFrame> framesInHost, CompoundStructureLayerInfo partLayer) {
            TotalFrame toReturn = null;
            
            try {
                if(framesInHost.Count > 1) {
                    
                    var firstTryTofindTotalFrame = true;
                    if(firstTryTofindTotalFrame) {
                        toReturn = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                    
                        if(toReturn!=null) {
                            return toReturn;
                        }
                    }

                    var isCoreBoundaryFoundInTotalFrames = false;
                    // Stays 0 when the part's layer is not in allLayers. The backward search then
                    // checks nothing, and the forward search starts at index 1.
                    var indexOfPartLayer = 0;

                    // The core flag becomes true if any layer up to and including the part's layer
                    // lies in the core boundary. It therefore tells whether the part is at or past
                    // the core in host order.
                    for(var i = 0; i < allLayers.Count; i++) {
                        var layer = allLayers[i];
                        if(!isCoreBoundaryFoundInTotalFrames) {
                            isCoreBoundaryFoundInTotalFrames = layer.IsInCoreBoundary;
                        }

                        if(LayerComparer.IsEqual(doc, layer, partLayer)) {
                            indexOfPartLayer = i;
                            break;
                        }
                    }
                    // Past the core, the search walks backward toward lower indexes. Before the
                    // core, it walks forward. Example: layers ext0, ext1, core2 and int3 with the
                    // part on int3 search 2, 1 and 0; a part on ext1 searches 2 and then 3.
                    if(isCoreBoundaryFoundInTotalFrames) {
                        for(var i = indexOfPartLayer - 1; i >= 0; i--) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                            toReturn = framesInHost.Find(x =>
                                LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(toReturn != null) {
                                return toReturn;
                            }
                        }
                    }
                    else {
                        for(var i = indexOfPartLayer + 1; i < allLayers.Count; i++) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                            toReturn = framesInHost.Find(x =>
                                LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(toReturn != null) {
                                return toReturn;
                            }
                        }
                    }


                }
                else if(framesInHost.Any()) {
                    toReturn = framesInHost[0];
                }
            } catch {
                //
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the frames a part layer is split by, wrapped as SplitByFrame. The configured
        /// search is tried first. Without a configured match, a same-layer frame counts only if the
        /// part's layer has SplitSheathingByThisLayer set. Otherwise the nearest frame layer toward
        /// the core is used, whatever its config. No result, or a failure, gives an empty list,
        /// never null.
        /// </summary>
        public static List<SplitByFrame> FindFramesToSplitBy(FramingHost frameHost, List<CompoundStructureLayerInfo> allLayers, CompoundStructureLayerInfo partLayer) {
            List<TotalFrame> toReturn = null;
            try {
                var frameLinkInfo=FindFramesToSplitByUsingLinkInfo(frameHost,allLayers,partLayer);
                if(frameLinkInfo!=null) {
                    return frameLinkInfo;
                }
                var doc = frameHost.Document;
                var totalFrames = frameHost.ParentHost.GetAllTotalFramesFromElement();
                // A host with no total frames returns an empty list straight away.
                if(totalFrames.Count >= 1) {
                
                    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                    var firstTryTofindTotalFrame = true;
                    //First look for a part layer within a frame layer;
                    if(firstTryTofindTotalFrame) {
                        toReturn = totalFrames.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));

                        if(toReturn.Any()) {
                            HostObjectAttrbutesAndLayerInfo frameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType());
                            var layerConfig = frameHostLayersConfig.FindInConfig( frameHost.Document,partLayer);
                            if( layerConfig?.SplitSheathingByThisLayer==true) {
                                return ToSplitByFrame( frameHost,toReturn,true);
                            }
                        }
                    }

                    // find interFrame
                    var isCoreBoundaryFoundInTotalFrames = false;
                    var isCoreStructureBoundaryFoundInTotalFrames=false;
                    // Stays 0 when the part's layer is not found, with the same effect as in
                    // FindClosestFarmeToLayer.
                    var indexOfPartLayer = 0;

                    for(var i = 0; i < allLayers.Count; i++) {
                        var layer = allLayers[i];
                        if(!isCoreBoundaryFoundInTotalFrames) {
                            isCoreBoundaryFoundInTotalFrames = layer.IsInCoreBoundary;
                        }
                        if(!isCoreStructureBoundaryFoundInTotalFrames) {
                            isCoreStructureBoundaryFoundInTotalFrames =layer.IsStructuralMaterialIndexInCoreBoundary;
                        }

                        if(LayerComparer.IsEqual(doc, layer, partLayer)) {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    // When the part lies in the core but before the structural core layer, the
                    // start index moves to just past the structural layer, so the backward search
                    // meets that layer first. Example: layers ext0, core1, structural core2 and
                    // int3 with the part on core1 move the index to 3, and the search then checks
                    // 2, 1 and 0. Leaving the core first stops the move.
                    if(isCoreBoundaryFoundInTotalFrames && !isCoreStructureBoundaryFoundInTotalFrames) {
                        for(var i = indexOfPartLayer + 1; i < allLayers.Count; i++) {
                            CompoundStructureLayerInfo layer = allLayers[i];
                            if(layer.IsInCoreBoundary==false) {
                                break;
                            }

                            if(layer.IsStructuralMaterialIndexInCoreBoundary) {
                                indexOfPartLayer = i + 1;
                                break;
                            }
                        }
                    }

                    if(isCoreBoundaryFoundInTotalFrames) {
                        for(var i = indexOfPartLayer - 1; i >= 0; i--) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                            toReturn = totalFrames.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(toReturn.Any()) {
                                return ToSplitByFrame( frameHost,toReturn);
                            }
                        }
                    }
                    else {
                        for(var i = indexOfPartLayer + 1; i < allLayers.Count; i++) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                           
                            toReturn = totalFrames.FindAll(x =>
                                LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(toReturn.Any()) {
                                return ToSplitByFrame( frameHost,toReturn);
                            }
                        }
                    }


                    
                } else {
                    return ToSplitByFrame( frameHost,new List<TotalFrame>());

                }
            } catch {
                //
            }
            // Reached after a search found nothing or after a caught failure. toReturn then holds
            // the last lookup result, and ToSplitByFrame turns an empty list or null into an empty
            // list.
            return ToSplitByFrame( frameHost,toReturn);
        }


        /// <summary>
        /// The same search as FindFramesToSplitBy, except that every candidate layer must have
        /// SplitSheathingByThisLayer set. It returns null, not an empty list, when no configured
        /// layer is found, so the caller can fall back.
        /// </summary>
        public static List<SplitByFrame> FindFramesToSplitByUsingLinkInfo( FramingHost frameHost, List<CompoundStructureLayerInfo> allLayers, CompoundStructureLayerInfo partLayer) {
           
            try {
                

                    // Link config for the host type. Each candidate frame layer in the search
                    // below is accepted only if this config marks it SplitSheathingByThisLayer.
                    HostObjectAttrbutesAndLayerInfo links = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType());


                    var doc = frameHost.Document;
                var totalFrames = frameHost.ParentHost.GetAllTotalFramesFromElement();
                if(totalFrames.Count >= 1) {
                
                    var firstTryTofindTotalFrame = true;
                    //First look for a part layer within a frame layer;
                    if(firstTryTofindTotalFrame) {
                        var perModelPart = totalFrames.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));

                        if(perModelPart.Any()) {
                            var layerConfig = links.FindInConfig( frameHost.Document,partLayer);
                            if( layerConfig?.SplitSheathingByThisLayer==true) {
                                return ToSplitByFrame( frameHost,perModelPart,true);
                            }
                        }
                    }

                    // find interFrame
                    var isCoreBoundaryFoundInTotalFrames = false;
                    var isCoreStructureBoundaryFoundInTotalFrames=false;
                    var indexOfPartLayer = 0;

                    for(var i = 0; i < allLayers.Count; i++) {
                        var layer = allLayers[i];
                        if(!isCoreBoundaryFoundInTotalFrames) {
                            isCoreBoundaryFoundInTotalFrames = layer.IsInCoreBoundary;
                        }
                        if(!isCoreStructureBoundaryFoundInTotalFrames) {
                            isCoreStructureBoundaryFoundInTotalFrames =layer.IsStructuralMaterialIndexInCoreBoundary;
                        }

                        if(LayerComparer.IsEqual(doc, layer, partLayer)) {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    if(isCoreBoundaryFoundInTotalFrames && !isCoreStructureBoundaryFoundInTotalFrames) {
                        for(var i = indexOfPartLayer + 1; i < allLayers.Count; i++) {
                            CompoundStructureLayerInfo layer = allLayers[i];
                            if(layer.IsInCoreBoundary==false) {
                                break;
                            }

                            if(layer.IsStructuralMaterialIndexInCoreBoundary) {
                                indexOfPartLayer = i + 1;
                                break;
                            }
                        }
                    }

                    if(isCoreBoundaryFoundInTotalFrames) {
                        for(var i = indexOfPartLayer - 1; i >= 0; i--) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                            var framesSplitBy = totalFrames.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(framesSplitBy.Any()) {
                                
                                var layerConfig = links.FindInConfig( frameHost.Document,pretenderLayer);
                                    
                                // A frame layer without the flag does not end the search; the next
                                // layer in the same direction is tried.
                                if(layerConfig!=null&&layerConfig.SplitSheathingByThisLayer) {
                                    return ToSplitByFrame(frameHost,framesSplitBy);
                                }

                               

                            }
                        }
                    }
                    else {
                        for(var i = indexOfPartLayer + 1; i < allLayers.Count; i++) {
                            CompoundStructureLayerInfo pretenderLayer = allLayers[i];
                    
                            var framesSplitBy = totalFrames.FindAll(x =>
                                LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if(framesSplitBy.Any()) {
                                
                                var layerConfig = links.FindInConfig( frameHost.Document,pretenderLayer);
                                
                                    
                                if(layerConfig!=null&&layerConfig.SplitSheathingByThisLayer) {
                                    return ToSplitByFrame(frameHost,framesSplitBy);
                                }
                            }
                        }
                    }



                } 

            } catch {
                //
            }

            // null means no configured layer was found, or the lookup failed. FindFramesToSplitBy
            // then falls back to its unconfigured search.
            return null;
        }


        /// <summary>
        /// Wraps each frame as a SplitByFrame for the host. A null host or an empty frame list
        /// gives an empty list. frameIsInSameLayerAsParts is true only for frames on the part's own
        /// layer.
        /// </summary>
        static List<SplitByFrame> ToSplitByFrame(FramingHost frameHost, List<TotalFrame> closet,bool frameIsInSameLayerAsParts=false) {
            try {
                if(frameHost != null && closet != null
                    && closet.Any()) {
                    return closet.Select(x => new SplitByFrame(frameHost, x, frameIsInSameLayerAsParts)).ToList();
                }
            } catch {
                // ignored
            }

            return new List<SplitByFrame>();
        }

        /// <summary>
        /// Offsets the faces around each opening hole of the part and returns the closest frame, or
        /// null when none was found. Each frame opening claims matching inner loops of the front
        /// face. If it claims none, it tries the virtual door loops instead. A loop claimed once is
        /// not offset again for a later opening.
        /// </summary>
        TotalFrame SetFrameOpeningOffsets(Part sheetingPart
            , ProfileCurveModel partProfileModel
            , List<Face> partFaces
            , Transform partFacesTransform
            , PlanarFace partFrontFace
            , XYZ leftDir
            , XYZ topDir
            , SheathingOpeningOffset additionalOpeningOffset) {
            try {
                // The part's layer is found through the bound parts, so a part that was not kept
                // by InitData gets no opening offsets and the method returns null.
                var layerParts = SheathingLayersAndParts.Find(x => x.Parts.Any(y => y.Id == sheetingPart.Id));

                if(layerParts != null) {
                    var lp = layerParts.Layer;

                    var closest = FindClosestFarmeToLayer(Doc, AllLayers, FramesInHost, lp);
                    if(closest != null) {
                        var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
                        var closedLoopsAndIsAlreadyAssigned = closedLoops
                            .Select(x => new ClosedLoopAndIsAlreadyAssigned {
                                ClosedLoop = x
                            }).ToList();
                        Plane partPln = partFrontFace.GetPlane();
                        var closedDoorCurveLoops = ProfileCurveUtils
                            .CalculateDoorVirtualClosedLoops(partProfileModel, topDir);
                        var closedDoorCurveLoopsAndIsAlreadyAssigned = closedDoorCurveLoops
                            .Select(x => new ClosedLoopAndIsAlreadyAssigned {
                                ClosedLoop = x
                            }).ToList();
                        foreach(var opening in closest.FrameOpenings) {
                            
                            // Each frame opening is split into its single openings. Ordering them
                            // by the descending string form of their category decides which of
                            // them claims a shared loop first.
                            var subOpenings = opening.GetSingleFrameOpenings(true);

                            if(subOpenings.Count>0) {
                                subOpenings = subOpenings.OrderByDescending(x => x.OpeningInfo.CategoryOfOpening.ToString()).ToList();
                                    
                            }
                            foreach(var subFOpening in subOpenings) {
                                // Door loops are tried only when no inner loop was claimed. A door
                                // opening's virtual loop is therefore used only if the opening did
                                // not already match a hole.
                                var anyLoopClaimed = OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir
                                    , closedLoopsAndIsAlreadyAssigned,
                                    partPln, Tolerance, subFOpening, additionalOpeningOffset);
                                if(!anyLoopClaimed) {
                                    OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir
                                        , closedDoorCurveLoopsAndIsAlreadyAssigned,
                                        partPln, Tolerance, subFOpening, additionalOpeningOffset);
                                }

                            }
                        }

                        return closest;
                    } else {

                        // Without a frame there are no frame openings. A null opening matches
                        // every unclaimed inner loop, so each hole is offset by the additional
                        // offset alone. Door loops are used only if the part has no inner loop.
                        var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
                        var closedLoopsAndIsAlreadyAssigned = closedLoops
                            .Select(x => new ClosedLoopAndIsAlreadyAssigned {
                                ClosedLoop = x
                            }).ToList();
                        Plane partPln = partFrontFace.GetPlane();
                        var opend= OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir
                            , closedLoopsAndIsAlreadyAssigned,
                            partPln, Tolerance, null, additionalOpeningOffset);
                        if(!opend) {
                            var closedDoorCurveLoops =
                                ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel, topDir);
                            
                            var closedDoorCurveLoopsAndIsAlreadyAssigned = closedDoorCurveLoops
                                .Select(x => new ClosedLoopAndIsAlreadyAssigned {
                                    ClosedLoop = x
                                }).ToList();
                            
                            OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir,
                                closedDoorCurveLoopsAndIsAlreadyAssigned,
                                partPln, Tolerance, null, additionalOpeningOffset);
                        }

                        
                    }
                }
            } catch {
                //
            }


            return null;
        }


        /// <summary>
        /// Collects the curves of each inner and door loop that matches a single opening of the
        /// given frame, as split curves. A null frame gives no openings, so no loop matches and the
        /// list stays empty.
        /// </summary>
        void AddOpeningLoopsAsSplitLines(ProfileCurveModel partProfileModel
            ,PlanarFace partFrontFace
            , TotalFrame closestFrameToSplitBy
            , Plane partPlane
            , double tolerance
            , bool specificCaseSpiltOnOpeningProfile
            , XYZ starToEndDirection
            , TwoBoundingPlanes bpHeight
            , double mimimalWidthForOpeningSplitOnSide) {
            OpeningProfileSplitCurves = new List<SplittingCurve>();

            
            var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
            var openings = closestFrameToSplitBy?.GetSingleFrameOpenings();
            closedLoops.ForEach(loop => {
                var foundOpening = openings?.FirstOrDefault(x =>
                    IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance));
                var foundOpeningResult = foundOpening != null;
                if(!foundOpeningResult) {
                    return;
                }
                if(specificCaseSpiltOnOpeningProfile) {
                    foreach(Curve curve in loop) {
                        // A loop curve perpendicular to the start-to-end direction is a side of
                        // the opening. It is replaced by the line between the height planes
                        // through its start point, so the split runs the full part height. With
                        // bpHeight null the curve is kept as is.
                        if(curve.GetVectorOfCurve().IsVectorsPerpendicular(starToEndDirection)&&bpHeight!=null) {
                            var resultCurve = bpHeight.GetLineBetweenBounds(curve
                                .GetEndPoint(0));
                            OpeningProfileSplitCurves.Add( new SplittingCurve(resultCurve,"Loop"));
                        } else {
                            OpeningProfileSplitCurves.Add( new SplittingCurve(curve,"Loop"));
                            
                        }
                     
                    }
                } else {
                    loop.ForEach(loopCurve => OpeningProfileSplitCurves.Add( new SplittingCurve(loopCurve,"Loop")));

                }
            } );

            // Door loops come from the outer profile, with the frame's own BottomToTop as the up
            // direction.
            var doorClosedLoops = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel, closestFrameToSplitBy?.CommonWallFrameInfo.FrameV.BottomToTop);
            doorClosedLoops.ForEach(loop => {
                var foundOpening = openings?.FirstOrDefault(x =>
                    IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance));
                var foundOpeningResult = foundOpening != null;
                if(!foundOpeningResult) {
                    return;
                }

                if(specificCaseSpiltOnOpeningProfile) {
                    foreach(Curve curve in loop) {
                        if(curve.GetVectorOfCurve().IsVectorsPerpendicular(starToEndDirection)&&bpHeight!=null) {
                            var resultCurve = bpHeight.GetLineBetweenBounds(curve
                                .GetEndPoint(0));
                            OpeningProfileSplitCurves.Add( new SplittingCurve(resultCurve,"Loop"));
                        } else {
                            OpeningProfileSplitCurves.Add( new SplittingCurve(curve,"Loop"));
                            
                        }
                    }
                } else {
                    loop.ForEach(loopCurve => OpeningProfileSplitCurves.Add( new SplittingCurve(loopCurve,"Loop")));

                }
                
            });

        }

        /// <summary>
        /// Projects the opening's location point onto the part plane. The opening belongs to the
        /// loop when that point lies within tolerance of the projection onto any loop curve. A null
        /// opening belongs to every loop.
        /// </summary>
        static bool IsOpeningBelongingToClosedLoop(FrameOpening fOpening, Plane partPlane
            , List<Curve> loop, double tolerance) {
            if(fOpening != null) {
                var lcP = fOpening.OpeningInfo.LocationPoint.GetXYZ();
                lcP = ProjectionUtils.PointProjectionOnPlane(partPlane, lcP);
                return loop.Any(x =>
                    ProjectionUtils.GetPointProjected(x, lcP).GetDistance(lcP) <= tolerance);
            }

            return true;

        }
        
        /// <summary>
        /// Claims every unclaimed loop that the opening belongs to; it does not stop at the first
        /// match. It offsets the planar faces whose edges lie on a claimed loop and returns true if
        /// any loop was claimed.
        /// </summary>
        bool OffsetOpeningByLoop(Part sheetingPart
            , List<Face> partFaces
            , XYZ leftDir
            , XYZ topDir
            , List<ClosedLoopAndIsAlreadyAssigned> closedLoops
            , Plane partPlane
            , double tolerance
            , FrameOpening fOpening
            , SheathingOpeningOffset additionalOpeningOffset) {
            var toReturn = false;
            foreach(ClosedLoopAndIsAlreadyAssigned cl in closedLoops) {
                if(cl.IsOpeningAlreadyAssignedToLoop) {
                    continue;
                }
                var isInclosedLoop = IsOpeningBelongingToClosedLoop(fOpening, partPlane, cl.ClosedLoop, tolerance);
                if(!isInclosedLoop) {
                    continue;
                }

                cl.IsOpeningAlreadyAssignedToLoop = true;
                toReturn = true;

               

                var closedLoop = CurveArrayUtils.GetCurveArray(cl.ClosedLoop);
                // The loop's profile is split into top, bottom, left and right curves so that each
                // hole face can be given its own side's offset.
                var profileLoop = BaseProfileManager.GetProfileCurveModel(closedLoop, leftDir, topDir, true);


                foreach(var face in partFaces) {
                    if(!sheetingPart.CanOffsetFace(face) || !(face is PlanarFace)) {
                        continue;
                    }
                    PlanarFace pnFace = face as PlanarFace;
                    var hasTopEdgeOnClosedLoop = IsAnyCurveEqualToFaceEdge(cl.ClosedLoop, pnFace);
                    if(!hasTopEdgeOnClosedLoop) {
                        continue;
                    }
                    // Hole faces point into the hole. The face on the top curves points down, the
                    // bottom one up, the left one toward leftDir and the right one against it.
                    var topEdgeOnTopCurve =
                        IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pnFace, profileLoop.TopCurves, topDir.Negate());
                    var bottomEdgeOnBottomCurve =
                        IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pnFace, profileLoop.BottomCurves, topDir);
                    var edgeOnLeftSideCurve =
                        IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pnFace, profileLoop.LeftSideCurves, leftDir);
                    var edgeOnRightSideCurve = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pnFace,
                        profileLoop.RightSideCurves, leftDir.Negate());
                    


                    double topOffset = 0;
                    double bottomOffset = 0;
                    double leftOffset = 0;
                    double rightOffset = 0;
                   
                    // Opening offsets are negated, and the additional offsets are then subtracted.
                    // Example: an opening top offset of 0.1 and an additional top offset of 0.05
                    // give a face offset of -0.15. With no opening and no additional offset, every
                    // face gets 0.
                    if(fOpening != null) {
                        topOffset = -fOpening.GetTopOffset(false);
                        bottomOffset = -fOpening.GetBottomOffset(false);
                        leftOffset = -fOpening.OpeningInfo.OffsetInfo.LeftOffset;
                        rightOffset = -fOpening.OpeningInfo.OffsetInfo.RightOffset;
                    }
                    if(additionalOpeningOffset != null) {
                        topOffset -= additionalOpeningOffset.Offset.TopOffset;
                        bottomOffset -= additionalOpeningOffset.Offset.BottomOffset;
                        leftOffset -= additionalOpeningOffset.Offset.LeftOffset;
                        rightOffset -= additionalOpeningOffset.Offset.RightOffset;

                     
                    }
                    if(topEdgeOnTopCurve) {
                        sheetingPart.SetFaceOffset(pnFace, topOffset);
                    }

                    if(bottomEdgeOnBottomCurve) {
                        sheetingPart.SetFaceOffset(pnFace, bottomOffset);
                    }

                    if(edgeOnLeftSideCurve) {
                        sheetingPart.SetFaceOffset(pnFace, leftOffset);
                    }

                    if(edgeOnRightSideCurve) {
                        sheetingPart.SetFaceOffset(pnFace, rightOffset);
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Pairs an inner or door loop with a claimed flag. The flag lives on the shared list, so
        /// it persists across all the openings of one SetFrameOpeningOffsets call.
        /// </summary>
        public class ClosedLoopAndIsAlreadyAssigned {
            public List<Curve> ClosedLoop;
            public bool IsOpeningAlreadyAssignedToLoop;
        }

        /// <summary>
        /// Writes mark parameters to the given parts. When none are supplied, the first layer of a
        /// group gets the SheetingWallOrPart marks and the other layers get Sheeting2. FramingLayer
        /// is set to the sheeting description. With isCoreParts the MainFramePart marks replace
        /// them after that assignment.
        /// </summary>
        protected void SetPartMarkParameters(PartJoinInfo partJoinInfo, List<Part> allParts, StudMarkParameters markParameters,bool isCoreParts=false) {
            try {
                if(markParameters == null) {
                    if(partJoinInfo.IsFirst) {
                        markParameters =
                            _markConf.GetMarkParameters(StudType.SheetingWallOrPart);
                    }
                    else {
                        markParameters =
                            this._markConf.GetMarkParameters(StudType.Sheeting2);
                    }
                    markParameters.FramingLayer = Hlp.GetDescription(FrameLayerType.Sheeting);
                    if(isCoreParts) {
                        markParameters = 
                            _markConf.GetMarkParameters(StudType.MainFramePart);
                    }

                }
                // Uses the host and the wall mark recorded by InitData, so InitData must have run
                // for this host first. Any failure is caught, and the part keeps its previous
                // marks.
                UpdateAssembly.SetPartsMarkParameters(this.FrameHost, allParts, this._wallMark, markParameters);
            } catch {
                //
            }
        }
    }
}
