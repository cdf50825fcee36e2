/*
 * Gathers the oriented boxes a wall frame must work around: openings, T-joins with adjoining
 * walls, wall ends and ridges. GetBoxes fills one instance for a framing manager, merging
 * openings, gap T-joins, wall ends and ridges into ProtectionBoxes and adding element-based
 * opening boxes, which AddMiddleStudBoxes can extend afterwards. The static helpers return
 * narrower lists by calling OrientedXyzBoxUtils.GetOpeningBoxes with different flag sets, some of
 * them appending the gap T-join boxes. Wall-end and T-join boxes are produced only when the frame
 * host's parent is a Revit Wall; otherwise those lists stay empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class FrameBoxes
    {
        /// <summary>
        /// Element-based opening boxes, assigned by GetBoxes or GetBoxesForStudCreationBoxes and
        /// extended with a middle-stud box by AddMiddleStudBoxes.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> OpeningBoxesFromElements { get; set; } = new List<OrientedBoundingBoxFromElements>();
        public List<OrientedXYZBox> TJoinBoxes { get; set; } = new List<OrientedXYZBox>();
        /// <summary>
        /// In GetBoxes this is the subset of TJoinBoxes whose IsGap is true;
        /// GetBoxesForStudCreationBoxes instead stores the caller's list itself.
        /// </summary>
        public List<OrientedXYZBox> TJoinBoxesFromGaps { get; set; } = new List<OrientedXYZBox>();
        public List<OrientedXYZBox> WallEndBoxes { get; set; } = new List<OrientedXYZBox>();
        /// <summary>
        /// Union built by GetBoxes in this order: opening boxes, gap T-join boxes, wall-end boxes,
        /// ridge boxes.
        /// </summary>
        public List<OrientedXYZBox> ProtectionBoxes { get; set; } = new List<OrientedXYZBox>();
        
        public List<OrientedXYZBox> OpeningBoxes { get; set; } = new List<OrientedXYZBox>();


        public static FrameBoxes GetBoxes(WallFramingManager frameManager)
        {
            
            var rebar = new FrameBoxes();

            // Any exception is caught and the partly filled instance is returned: for example, if
            // GetRidgeBoxes throws, ProtectionBoxes holds only the opening boxes and the other
            // lists stay empty.
            try
            {
                
                rebar.OpeningBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame,
                                                                               frameManager.FrameHost.Document,
                                                                               false, true, false, true);
                rebar.ProtectionBoxes.AddRange(rebar.OpeningBoxes);


                // Ridge boxes are computed before the wall check but appended after it, so they
                // are kept even when the parent host is not a Wall.
                var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(
                    frameManager.FrameHost.Document,
                    frameManager.Frame.TopProfileNodes,
                    frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), 
                    frameManager.FrameHost.Fv.Normal,
                    frameManager.FrameHost);
                
                
                
               

                if (frameManager.FrameHost.ParentHost is Wall wall)
                {
                    rebar.WallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(frameManager.FrameHost.Document,
                        wall,
                        frameManager.Frame.SideSegments, frameManager.Frame, frameManager.FrameHostProfile);
                    
                    rebar.TJoinBoxes = OrientedXyzBoxUtils.GetTJoinBoxes(frameManager.FrameHost.Document,
                        wall,
                        frameManager.Frame.TJoinsManger, frameManager.Frame, frameManager.CurrentLayerWidth);
                    rebar.TJoinBoxesFromGaps = rebar.TJoinBoxes.FindAll(x => x.IsGap == true);
                    
                    // Only gap T-join boxes enter ProtectionBoxes; all T-join boxes stay in
                    // TJoinBoxes, which GetBoxesForRidgeCreation uses.
                    rebar.ProtectionBoxes.AddRange(rebar.TJoinBoxesFromGaps);
                    
                    rebar.ProtectionBoxes.AddRange(rebar.WallEndBoxes);
                }

                rebar.ProtectionBoxes.AddRange(ridgeBoxes);
                // Element-based boxes take the layer width from the host profile, while the T-join
                // boxes above use frameManager.CurrentLayerWidth.
                rebar.OpeningBoxesFromElements = GetOpeningBoxesFromElements(frameManager);
                
            }
            catch
            {
                // ignored
            }
            
            return rebar;
        }


        /// <summary>
        /// Adds one box enclosing all beams of the middle stud segment, aligned to the frame's
        /// normal, left-to-right and bottom-to-top directions. It does nothing when any link in the
        /// chain to the segment is null or the segment has no beams. Call it after GetBoxes or
        /// GetBoxesForStudCreationBoxes, because those reassign OpeningBoxesFromElements and would
        /// drop the added box.
        /// </summary>
        public void AddMiddleStudBoxes(WallFramingManager frameManager)
        {
            if (frameManager?.Frame?.MiddleStudManager?.Segment != null)
            {
                var middleStud = frameManager.Frame.MiddleStudManager.Segment.GetAllBeams(frameManager.FrameHost.Document);
                if (middleStud.Any())
                {
                    var v = frameManager.Frame.CommonWallFrameInfo.FrameV;
                    var box = new OrientedBoundingBoxFromElements(v.Normal, v.LeftToRight, v.BottomToTop);
                    
                   box.Add(middleStud);
                   if (OpeningBoxesFromElements == null)
                   {
                       OpeningBoxesFromElements = new List<OrientedBoundingBoxFromElements>();
                   }

                   OpeningBoxesFromElements.Add(box);
                }
                
            }
        }


        /// <summary>
        /// Returns a new list of opening, wall-end and all T-join boxes, gap or not. Ridge boxes
        /// and element-based boxes are left out, and the stored lists are not modified.
        /// </summary>
        public List<OrientedXYZBox> GetBoxesForRidgeCreation()
        {
            var list = new List<OrientedXYZBox>(OpeningBoxes);
            list.AddRange(WallEndBoxes);
            list.AddRange(TJoinBoxes);
            return list;
        }



        /// <summary>
        /// Fills only TJoinBoxesFromGaps, which holds the caller's list by reference, and
        /// OpeningBoxesFromElements; every other list stays empty. An exception from the element
        /// lookup leaves OpeningBoxesFromElements empty.
        /// </summary>
        public static FrameBoxes GetBoxesForStudCreationBoxes(WallFramingManager frameManager, List<OrientedXYZBox> tJoinBoxesFromGaps)
        {
            var rebar = new FrameBoxes();

            try
            {
                rebar.TJoinBoxesFromGaps = tJoinBoxesFromGaps;
                rebar.OpeningBoxesFromElements = GetOpeningBoxesFromElements(frameManager);

            }
            catch
            {
                // ignored
            }

            return rebar;

        }

        
        /// <summary>
        /// Unlike its two callers in this class, this method catches no exceptions.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(WallFramingManager frameManager)
        {
            return
                OrientedXyzBoxUtils.GetBoxesFromElements(frameManager.Frame, frameManager.FrameHost.Document,
                    frameManager.FrameHostProfile.GetCurrentLayerWidth());
        }
        
        
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager)
        {
            return GetOpeningBoxesNoHeightWidth(frameManager, out _);
        }
        
        /// <summary>
        /// Returns the opening boxes for this flag set with the gap T-join boxes appended. The out
        /// parameter receives every T-join box, gap or not, so callers can reuse them without
        /// recomputing.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager, out List<OrientedXYZBox> tJoinBoxes)
        {
            bool noStudsCreation = true;
            
            List<OrientedXYZBox> openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document,
                false, false, noStudsCreation, true);
            tJoinBoxes = GetTJoinBoxes(frameManager);
            openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap == true));


            return openingBoxes;
        }
        
        /// <summary>
        /// Returns an empty list rather than null when the parent host is not a Wall, so callers
        /// can run FindAll on the result directly.
        /// </summary>
        public static List<OrientedXYZBox> GetTJoinBoxes(WallFramingManager frameManager)
        {
            var tJoinBoxes = new List<OrientedXYZBox>();
            if (frameManager.FrameHost.ParentHost is Wall wall)
            {
                tJoinBoxes = OrientedXyzBoxUtils.GetTJoinBoxes(frameManager.FrameHost.Document, wall, frameManager.Frame.TJoinsManger, frameManager.Frame, frameManager.CurrentLayerWidth);
                
            }

            return tJoinBoxes;
        }
        /// <summary>
        /// Makes the same utility call as GetRealOpeningBoxesForFrameEndsDeletion, but without the
        /// opening filter.
        /// </summary>
        public static List<OrientedXYZBox> GetRealOpeningBoxes(WallFramingManager frameManager)
        {
            List<OrientedXYZBox> openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document,
                false, true, true, false);
            return openingBoxes;
        }
        
        public static List<OrientedXYZBox> GetRealOpeningBoxesForFrameEndsDeletion(WallFramingManager frameManager)
        {
            // Keeps null openings and openings set to delete the frame end; openings set to
            // DeleteOpeningElements are collected by GetSeparateOpeningElementsProtectionBoxes.
            Predicate<FrameOpening> predicate = fOpening => fOpening == null || fOpening.InstanceSettings.FrameEndIntersectionResolveType == OpeningFrameEndIntersectsResolveType.DeleteFrameEnd;
            List<OrientedXYZBox> openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document,
                false, true, true, false, predicate);
            return openingBoxes;
        }
        
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager)
        {
            
            return GetOpeningBoxesRealHeight(frameManager, GetTJoinBoxes(frameManager), out _);
        }
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, out bool reupdateSide)
        {
            
            return GetOpeningBoxesRealHeight(frameManager, GetTJoinBoxes(frameManager), out reupdateSide);
        }
        
        /// <summary>
        /// Returns an empty list with reupdateSide false unless at least one non-null nogging
        /// manager has InsertNoggings set. In that case it returns the opening boxes for this flag
        /// set plus the gap boxes from tJoinBoxes, and sets reupdateSide to true.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, List<OrientedXYZBox> tJoinBoxes, out bool reupdateSide)
        {
            bool noStudsCreation = true;
            var frameOpenings = new List<OrientedXYZBox>();
            reupdateSide = false;
                
            List<NoggingsManager> noggingsForCreation = frameManager.Frame.GetNoggingManagers(true, true, true, false);
        
            if (noggingsForCreation.Any(nm => nm != null && nm.Settings.Settings.InsertNoggings))
            {
                reupdateSide = true;          
                frameOpenings = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame,frameManager.FrameHost.Document, 
                    true, false, noStudsCreation, true);
                        
                frameOpenings.AddRange(tJoinBoxes.FindAll(x => x.IsGap == true));
            }

            return frameOpenings;
        }
        /// <summary>
        /// Returns the unfiltered real opening boxes, but first writes into
        /// frameManager.ProtectionBounds, in order: the frame-end-deletion boxes with the separate
        /// king and trimmer boxes, then the vertical block boxes.
        /// </summary>
        public static List<OrientedXYZBox> GetRealOpeningBoxesAndSetProtectionBounds(WallFramingManager frameManager)
        {
            
            List<OrientedXYZBox> openingBoxes = GetRealOpeningBoxes(frameManager);
            frameManager.ProtectionBounds.SetOpeningElementBoxes(GetRealOpeningBoxesForFrameEndsDeletion(frameManager), GetSeparateOpeningElementsProtectionBoxes(frameManager));
            frameManager.ProtectionBounds.SetVerticalBlockBoxes(frameManager.Frame, frameManager.FrameHost.Document);
            return openingBoxes;
        }
        
        /// <summary>
        /// Collects separate king and trimmer boxes, in the frame's V axes, for each opening whose
        /// resolve type is DeleteOpeningElements. An exception stops the loop, and the boxes
        /// gathered so far are returned.
        /// </summary>
        private static List<OrientedBoundingBoxFromElements> GetSeparateOpeningElementsProtectionBoxes(WallFramingManager frameManager)
        {
            var list = new List<OrientedBoundingBoxFromElements>();
            try
            {
                foreach (FrameOpening frameOpening in frameManager.Frame.FrameOpenings)
                {
                    if (frameOpening.InstanceSettings.FrameEndIntersectionResolveType ==
                        OpeningFrameEndIntersectsResolveType.DeleteOpeningElements)
                    {
                        list.AddRange(OrientedXyzBoxUtils.GetOpeningKingAndTrimmerSeparateBoxes(frameOpening,
                            frameManager.FrameHost.Document,
                            frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                            frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop)); 
                    }
                }
            }
            catch
            {
                // ignored
            }
            return list;
        }


        /// <summary>
        /// Copies realOpeningBoxes into a new list so the caller's list is unchanged, then appends
        /// wall-end boxes when the parent host is a Wall.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes)
        {
            var boundingBoxes = new List<OrientedXYZBox>();
            boundingBoxes.AddRange(realOpeningBoxes);
                    
            
            if (frameManager.FrameHost.ParentHost is Wall wall)
            {
                List<OrientedXYZBox> wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(frameManager.FrameHost.Document,
                    wall,
                    frameManager.Frame.SideSegments, frameManager.Frame, frameManager.FrameHostProfile);
                boundingBoxes.AddRange(wallEndBoxes);
            }

            return boundingBoxes;
        }
    }
}
