/*
 * Adjusts the first and last stud spacing of a wall frame whose ends meet another wall in an FLE
 * or L join, so the studs follow where the outer sheathing parts end at the corner. The public
 * method reads the wall0 join type at each core end from the framing manager's connection info. It
 * then walks outward from the frame's layer to the nearest sheathing layer to read its part
 * extension and depths, and builds a FrameEndPreviousSheathingState for each affected end. Each
 * stored state's distance is added back before the new one is subtracted, so repeated runs replace
 * the earlier adjustment instead of stacking on it. IsRecalculateLCornersEnabled is a separate
 * static check on the frame's tool settings and configuration type.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Works on one wall's framing manager and its frame; if the manager is null, the frame is null
    /// too and the public method fails inside its outer catch and returns false.
    /// </summary>
    public class RecalculateLCorners
    {
        private readonly WallFramingManager _framingManager;
        
        private readonly TotalFrame _frame;

        public RecalculateLCorners(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
            
            _frame = _framingManager?.Frame;
        }

        /// <summary>
        /// Returns true if the spacing list changed in response to a spacing change made by this method.
        /// </summary>
        public bool RecalculateLExternalJoinFreeSpacing()
        {
            // This flag is set in the start (left) and end (right) branches while the sheathing
            // settings are read.
            bool hasSpacingChanged = false;
            
            // Nothing changes when WallConnectionInfo is null. The outer catch swallows every
            // exception, so any spacing or state already written before a failure stays in place.
            try
            {
                if (_framingManager.WallConnectionInfo != null)
                {
                    // Width of the frame's current layer; non-wood components use it instead of
                    // the joined wall's core width at FLE ends.
                    double wallCoreWidth = _framingManager.FrameHostProfile.GetCurrentLayerWidth();

                    bool bComponentIsWood =
                        _frame.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood;
                    
                    // Only wall0's join type at each core end is checked. FLE and L are exclusive
                    // per end and read different sheathing settings below.
                    bool bIsAnyStartFLE = _framingManager.WallConnectionInfo.CoreStartInfo._wall0JoinType ==
                                            WallJoinType.FLE;
                    bool bIsAnyEndFLE = _framingManager.WallConnectionInfo.CoreEndInfo._wall0JoinType ==
                                          WallJoinType.FLE;

                    bool bIsAnyStartL = _framingManager.WallConnectionInfo.CoreStartInfo._wall0JoinType == WallJoinType.L;
                    bool bIsAnyEndL = _framingManager.WallConnectionInfo.CoreEndInfo._wall0JoinType == WallJoinType.L;

                    // adjust frame start to account for external L shape
                    bool bIsAnyStartFLEorL = bIsAnyStartFLE || bIsAnyStartL;
                    bool bIsAnyEndFLEorL = bIsAnyEndFLE || bIsAnyEndL;

                    bool bIsAnyFLEorL = bIsAnyStartFLE || bIsAnyEndFLE || bIsAnyStartL || bIsAnyEndL;
                    bool bIsBothStartEndFLEorL = bIsAnyStartFLEorL && bIsAnyEndFLEorL;
                    
                    // True when the spacing type is Both and any end is FLE or L, when both ends
                    // are FLE or L, or when the type is already FreeBoth. Example: only the start
                    // is L and the type is Start, so this is false and only the common Spacing is
                    // adjusted.
                    bool bUpdateSpacingFarLCorners =
                        (bIsAnyFLEorL &&
                         _frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both)
                        || bIsBothStartEndFLEorL
                        || _frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth;
                    
                    
                    // these distances are measured along the frame line from the frame ends to the first frame part connection
                    
                    double distFromLeftStartToPartConnectionStart = 0;
                    double distFromRightStartToPartConnectionEnd = 0;
                    
                    // Summed width of the non-sheathing layers crossed before the sheathing layer;
                    // it is added to the core width at FLE ends.
                    double macroStartLayerDepth = 0;
                    
                    // reset the state if the flags say it should be reset
                    if (bIsAnyStartFLEorL == false)
                        _frame.GetLeftEndFrameSegment().PreviousSheathingState = null;
                    // Clearing the stored state for an end that is not FLE or L means a later
                    // corner at that end has no old distance to add back.
                    if (bIsAnyEndFLEorL == false)
                        _frame.GetRightEndFrameSegment().PreviousSheathingState = null;

                    bool bSheathingFound = false;

                    // Width of every layer visited, the sheathing layer included; it becomes the
                    // sheathing width at L ends.
                    double sheathingLayerDepth = 0;
                    
                    if (bIsAnyStartFLEorL || bIsAnyEndFLEorL)
                    {
                        // Never changes, so the loop ends only at a sheathing layer, when the next
                        // index would be below zero, or when an exception stops the search.
                        bool bActAsIfLookingForSheathing = true;
                        
                        try
                        {
                            HostObjectAttrbutesAndLayerInfo hostLinkVm = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                                HostObjectUtilities.GetHostObjectType(_framingManager.FrameHost.ParentHost), null);
                        
                            var allLayers = 
                                HostObjectProfileUtilities.GetAllLayers(_framingManager.FrameHost.ParentHost);
                        
                            // Index of the frame's own layer in the host's full layer list; the
                            // loop walks to lower indices from here. If it is -1 or 0, the first
                            // access throws, the catch swallows it and no sheathing is found.
                            int mainLayerIndex =
                                allLayers.FindIndex(
                                    x => LayerComparer.IsEqual(_framingManager.FrameHost.Document, _frame.LayerInfo, x));

                            int counter = 1;

                            HostObjectLayerConfigVM currentLayerVm;
                            
                            SheathingConfigurationVM currentSheathingConfigVm;

                            do
                            {
                                // counter starts at 1, so the frame's own layer is never examined;
                                // each pass looks one layer further out.
                                currentLayerVm = hostLinkVm.LayerInfo.Find(layer =>
                                    LayerComparer.IsEqual(_framingManager.FrameHost.Document, layer, allLayers[mainLayerIndex - counter]));
                                
                                // A sheathing layer with no repository configuration still ends
                                // the loop but leaves bSheathingFound false, so the depths are
                                // zeroed below.
                                if (currentLayerVm != null && currentLayerVm.FramingLayerType.IsSheathing())
                                {
                                    currentSheathingConfigVm = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                                        .GetConfiguration(currentLayerVm);
                                    
                                    if (currentSheathingConfigVm != null)
                                    {
                                        bSheathingFound = true;
                                        
                                        // FLE ends take the butt-connection part extension and L
                                        // ends the L-connection one. hasSpacingChanged is set as
                                        // soon as a value is read, before any spacing is written.
                                        if (bIsAnyStartFLE)
                                        {
                                           distFromLeftStartToPartConnectionStart 
                                               = currentSheathingConfigVm.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                           hasSpacingChanged = true;
                                        }
                                            
                                        if (bIsAnyEndFLE)
                                        {
                                           distFromRightStartToPartConnectionEnd
                                               = currentSheathingConfigVm.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                           hasSpacingChanged = true;
                                        }

                                        if (bIsAnyStartL)
                                        {
                                            distFromLeftStartToPartConnectionStart 
                                                = currentSheathingConfigVm.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                            hasSpacingChanged = true;
                                        }
                                            
                                        if (bIsAnyEndL)
                                        {
                                            distFromRightStartToPartConnectionEnd
                                                = currentSheathingConfigVm.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                            hasSpacingChanged = true;
                                        }
                                    } 
                                }
                                else
                                {
                                    // Only non-sheathing layers add to this depth.
                                    macroStartLayerDepth += allLayers[mainLayerIndex - counter].Layer.Width;
                                }

                                // Example: layers 12 and 9 wide, then a 15 sheathing layer, give
                                // macroStartLayerDepth 21 and sheathingLayerDepth 36.
                                sheathingLayerDepth += allLayers[mainLayerIndex - counter].Layer.Width;

                                counter++;
                            } while (!currentLayerVm.FramingLayerType.IsSheathing() && (bActAsIfLookingForSheathing && (mainLayerIndex - counter) >= 0));

                            // Without a configured sheathing layer, the depths are zeroed; since
                            // bSheathingFound is false, no spacing is changed.
                            if (bSheathingFound == false)
                            {
                                sheathingLayerDepth = 0;

                                macroStartLayerDepth = 0;
                            }

                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    // Everything below needs a sheathing configuration; otherwise only the state
                    // clearing above has taken effect.
                    if (bSheathingFound)
                    {
                        double currentLeftEndConnectionClearance = 0;
                        
                        double currentRightEndConnectionClearance = 0;
                        
                        // States stored on the end segments by the previous run; their distance is
                        // added back before the new one is subtracted.
                        FrameEndPreviousSheathingState leftEndFleExtension = null;
                        
                        FrameEndPreviousSheathingState rightEndFleExtension = null;
                        
                        // States built in this run and stored on the end segments at the end, for
                        // the next run to undo.
                        FrameEndPreviousSheathingState newLeftEndExtensionStruct = null;
                        
                        FrameEndPreviousSheathingState newRightEndExtensionStruct = null;

                        if (bIsAnyStartFLEorL)
                        {
                            // Find virtual minimum studs end location
                            bool bIsPartStart = true;

                            double sheathingCoreWidth;
                            
                            // bIsPartStart stays true except at butted FLE ends.
                            if (bIsAnyStartFLE)
                            {
                                // -----------------------------------------------------------------------
                                // ----------------------- START CENTRE B -------------------------
                                // -----------------------------------------------------------------------
                                // Find new centre width: Step 1/2 - Centre width
                                HostObjectProfileUtilities.GetCoreLayerCurve(_framingManager.WallConnectionInfo.CoreStartInfo._wall1, out sheathingCoreWidth);
                                // Wood components keep wall1's core width from GetCoreLayerCurve;
                                // other configurations use the frame's current layer width. The
                                // crossed non-sheathing depth is then added.
                                if (!bComponentIsWood) sheathingCoreWidth = wallCoreWidth;
                                sheathingCoreWidth += macroStartLayerDepth;
                                
                                // if this is a butt connection
                                
                                if (_framingManager.WallConnectionInfo.CoreStartInfo._connectionType == WallConnectionType.Butted)
                                {
                                    // Clearance is the 2D distance from wall0's location-curve end
                                    // at this join to the real core start, less half the sheathing
                                    // core width. Example: a distance of 100 and a width of 140
                                    // give 100 - 70 = 30.
                                    currentLeftEndConnectionClearance = 
                                        CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(_framingManager.WallConnectionInfo.CoreStartInfo._wall0), _framingManager.WallConnectionInfo.CoreStartInfo._wall0End)
                                            .Get2DDistance(_framingManager.WallConnectionInfo.RealCoreStart) - (sheathingCoreWidth / 2);
                                    bIsPartStart = false;
                                }
                            }
                            else
                            {
                                // At an L end, the width is the depth from the frame's layer
                                // through the sheathing layer.
                                sheathingCoreWidth = sheathingLayerDepth;
                            }
                            
                            // Step 2/2 - Existing host wall width extension if exists      
                            try { leftEndFleExtension = _frame.GetLeftEndFrameSegment().PreviousSheathingState; } catch { }
                            
                            // Records the part extension, width, left side offset, clearance and
                            // part-start flag. Its GetDistanceFromWallEndToSheetEnd result is what
                            // shifts the spacing.
                            newLeftEndExtensionStruct = new FrameEndPreviousSheathingState(distFromLeftStartToPartConnectionStart, sheathingCoreWidth, _frame.GetSideOffset(FrameSide.Left), currentLeftEndConnectionClearance, bIsPartStart);
                        }
                        
                        // Mirrors the start branch with CoreEndInfo, RealCoreEnd, the right side
                        // offset and the right-end part extension.
                        if (bIsAnyEndFLEorL)
                        {
                            // Find virtual minimum studs end location
                            bool bIsPartStart = true;

                            double sheathingCoreWidth;
                            
                            if (bIsAnyEndFLE)
                            {
                                // -----------------------------------------------------------------------
                                // ----------------------- START CENTRE B -------------------------
                                // -----------------------------------------------------------------------
                                // Find new centre width: Step 1/2 - Centre width
                                HostObjectProfileUtilities.GetCoreLayerCurve(_framingManager.WallConnectionInfo.CoreEndInfo._wall1, out sheathingCoreWidth);
                                if (!bComponentIsWood) sheathingCoreWidth = wallCoreWidth;
                                sheathingCoreWidth += macroStartLayerDepth;
                                
                                // if this is a butt connection
                                if (_framingManager.WallConnectionInfo.CoreEndInfo._connectionType == WallConnectionType.Butted)
                                {
                                    currentRightEndConnectionClearance = 
                                            CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(_framingManager.WallConnectionInfo.CoreEndInfo._wall0), _framingManager.WallConnectionInfo.CoreEndInfo._wall0End)
                                                .Get2DDistance(_framingManager.WallConnectionInfo.RealCoreEnd) - (sheathingCoreWidth / 2);
                                    bIsPartStart = false;
                                }
                            }
                            else
                            {
                                sheathingCoreWidth = sheathingLayerDepth;
                            }
                            
                            // Step 2/2 - Existing host wall width extension if exists    
                            try { rightEndFleExtension = _frame.GetRightEndFrameSegment().PreviousSheathingState; } catch { }
                            
                            newRightEndExtensionStruct = new FrameEndPreviousSheathingState(distFromRightStartToPartConnectionEnd, sheathingCoreWidth, _frame.GetSideOffset(FrameSide.Right), currentRightEndConnectionClearance, bIsPartStart);
                        }

                        if (bUpdateSpacingFarLCorners)
                        {
                            // Forces FreeBoth. When the type was different, the first gaps are
                            // rebuilt from the common Spacing rather than their old DGL1 and DGR1
                            // values.
                            bool bSpacingTypeChanged = AssignStudSpacingType(_frame, DataClasses.DefaultConfig.Config.SpacingType.FreeBoth);
                         
                            if (bIsAnyStartFLEorL)
                            {
                                // Assign spacing
                                double dLeftSpacing = _frame.CommonWallFrameInfo.DGL1;
                                if (bSpacingTypeChanged)
                                    dLeftSpacing = _frame.CommonWallFrameInfo.Spacing;
                                
                                if (leftEndFleExtension != null)
                                    dLeftSpacing += leftEndFleExtension.GetDistanceFromWallEndToSheetEnd();
                                
                                // Undo the previous distance, then subtract the new one. Example:
                                // DGL1 600, previous distance 40 and new distance 55 give 600 + 40
                                // - 55 = 585. A second run with the same 55 gives 585 + 55 - 55 =
                                // 585 again.
                                _frame.CommonWallFrameInfo.DGL1 = dLeftSpacing - newLeftEndExtensionStruct.GetDistanceFromWallEndToSheetEnd();
                            }
                            
                            if (bIsAnyEndFLEorL)
                            {
                                // Assign spacing
                                double dRightSpacing = _frame.CommonWallFrameInfo.DGR1;
                                if (bSpacingTypeChanged)
                                    dRightSpacing = _frame.CommonWallFrameInfo.Spacing;
                                
                                if (rightEndFleExtension != null)
                                    dRightSpacing += rightEndFleExtension.GetDistanceFromWallEndToSheetEnd();
                                    
                                // Same undo-then-apply step for the right end's first gap.
                                _frame.CommonWallFrameInfo.DGR1 = dRightSpacing - newRightEndExtensionStruct.GetDistanceFromWallEndToSheetEnd();

                            }
                            
                            // Called after both first gaps are written, as in each of the three
                            // branches.
                            _frame.RecalculateDGR1(_framingManager.FrameHost.Document,_frame.SideSegments, _framingManager.FrameHostProfile, _frame);
                        }
                        else if (bIsAnyStartFLEorL)    // added all wall conditional to address sheathing frame having a lesser width than its host
                        {
                            // With only the start cornered, the common Spacing is shifted instead
                            // of DGL1 and the type becomes Start; the same undo-then-subtract rule
                            // applies.
                            double dNewSpacing = _frame.CommonWallFrameInfo.Spacing;
                            
                            if (leftEndFleExtension != null)
                                dNewSpacing += leftEndFleExtension.GetDistanceFromWallEndToSheetEnd();
                            
                            AssignStudSpacingType(_frame, DataClasses.DefaultConfig.Config.SpacingType.Start);
                            
                            _frame.CommonWallFrameInfo.Spacing = dNewSpacing - newLeftEndExtensionStruct.GetDistanceFromWallEndToSheetEnd();
                            
                            _frame.RecalculateDGR1(_framingManager.FrameHost.Document, _frame.SideSegments, _framingManager.FrameHostProfile, _frame);
                        }
                        else if (bIsAnyEndFLEorL)    // added all wall conditional to address sheathing frame having a lesser width than its host
                        {
                            // End-only mirror: the type becomes End and Spacing is shifted by the
                            // right-end states.
                            double dNewSpacing = _frame.CommonWallFrameInfo.Spacing;
                            
                            if (rightEndFleExtension != null)
                                dNewSpacing += rightEndFleExtension.GetDistanceFromWallEndToSheetEnd();
                            
                            AssignStudSpacingType(_frame, DataClasses.DefaultConfig.Config.SpacingType.End);
                                
                            _frame.CommonWallFrameInfo.Spacing = dNewSpacing - newRightEndExtensionStruct.GetDistanceFromWallEndToSheetEnd();
                            
                            _frame.RecalculateDGR1(_framingManager.FrameHost.Document, _frame.SideSegments, _framingManager.FrameHostProfile, _frame);
                        }
                        // Stored after the spacing is written, so the next run adds back exactly
                        // the distance this run subtracted; if storing fails, the old state stays.
                        if (bIsAnyStartFLEorL)
                        {
                            try
                            {
                                _frame.GetLeftEndFrameSegment().PreviousSheathingState = newLeftEndExtensionStruct;
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    
                        if (bIsAnyEndFLEorL)
                        {
                            try
                            {
                                _frame.GetRightEndFrameSegment().PreviousSheathingState = newRightEndExtensionStruct;
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Also true when a sheathing configuration was read but a later step threw.
            return hasSpacingChanged;
        }

        /// <summary>
        /// Sets the frame's stud spacing type and reports whether it differed; setting the same
        /// value again returns false.
        /// </summary>
        private bool AssignStudSpacingType(TotalFrame totalWallFrame, DataClasses.DefaultConfig.Config.SpacingType spacingType)
        {
            bool hasChanged = !(totalWallFrame.CommonWallFrameInfo.StudSpacingType == spacingType);
            
            totalWallFrame.CommonWallFrameInfo.StudSpacingType = spacingType;

            return hasChanged;
        }

        /// <summary>
        /// True only when the frame is non-null, RecalculateFirstLastStudSpacing has the value
        /// true, and the configuration is Wood or SecondaryFrame. An unset setting or any exception
        /// gives false.
        /// </summary>
        public static bool IsRecalculateLCornersEnabled(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame != null)
                {
                    var configType = totalWallFrame.GetConfigurationType();
                    
                    return ((totalWallFrame.CommonWallFrameInfo.ToolsSettings.RecalculateFirstLastStudSpacing.HasValue
                             && totalWallFrame.CommonWallFrameInfo.ToolsSettings.RecalculateFirstLastStudSpacing
                                              .Value) &&
                            (configType == DataClasses.DefaultConfig.Config.ConfigurationType.Wood ||
                             (configType == DataClasses.DefaultConfig.Config.ConfigurationType.SecondaryFrame)));
                }
            }
            catch {}
            return false;
        }
    }
}
