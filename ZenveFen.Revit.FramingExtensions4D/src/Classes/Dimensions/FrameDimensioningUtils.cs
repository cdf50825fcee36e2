/*
 * Picks, from a list of assembly views, those that should receive frame dimensions. Each view's
 * assembly view type and layer type are read through AssemblyViewConfigItem. The global frame host
 * type then decides which combinations are accepted: wall hosts use a narrower set of layers and
 * views, and every other host type uses a wider one.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public static class FrameDimensioningUtils
    {
        /// <summary>
        /// Returns a new list typed as View whatever T is. A null list gives an empty result, and
        /// any exception ends the scan silently, returning the views accepted up to that point.
        /// </summary>
        public static List<View> GetViewsForDimension<T>(List<T> assViews) where T : View
        {

            var result = new List<View>();
            try
            {
                if (assViews != null)
                {
                    foreach (var view in assViews)
                    {
                        // T is constrained to View, so this cast only filters out null entries.
                        var assView = view as View;
                        if (assView != null)
                        {
                            RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(assView);
                            var viewLayer = AssemblyViewConfigItem.GetLayerType(assView);
                            // Both host type values are compared as integers, so the wall branch
                            // is taken whenever their underlying numbers match.
                            if ((int) GLOBAL_STATE.FRAME_HOST_TYPE == (int)FRAME_HOST_TYPE.WALL)
                            {
                                // On walls, frame, secondary frame and sheathing or paneling views
                                // are kept when they are detail section A, front, back or top
                                // elevations, or plan details.
                                if (viewLayer == FrameLayerType.Frame || viewLayer.IsSecomdaryFrame()
                                    || viewLayer.IsSheathingOrPaneling())
                                {
                                    if (viewType.IsDetailSectionA() || viewType == RevitAssemblyViewType.ElevationFront ||
                                        viewType == RevitAssemblyViewType.ElevationBack ||
                                        viewType == RevitAssemblyViewType.ElevationTop ||
                                        viewType.IsPlanDetail())
                                    {
                                        result.Add(assView);
                                    }
                                }
                                else if (viewLayer == FrameLayerType.Nailer && (viewType == RevitAssemblyViewType.ElevationFront ||
                                         viewType == RevitAssemblyViewType.ElevationBack ||
                                         viewType == RevitAssemblyViewType.ElevationTop ||
                                         viewType.IsPlanDetail()))
                                {
                                    // Reached only for nailer views on walls: they get the same
                                    // elevations and plan detail but not detail section A, and any
                                    // other layer on a wall is left out.
                                    result.Add(assView);
                                }
                            }
                            else
                            {
                                // For other host types the layer set also takes NA and Batting,
                                // and the accepted views add bottom, left and right elevations and
                                // detail section B.
                                if ((viewLayer == FrameLayerType.Frame || viewLayer.IsSecomdaryFrame()
                                     || viewLayer.IsSheathingOrPaneling() || viewLayer == FrameLayerType.NA ||
                                     viewLayer == FrameLayerType.Batting))
                                {
                                    if (viewType == RevitAssemblyViewType.ElevationTop ||
                                        viewType == RevitAssemblyViewType.ElevationBottom
                                        || viewType.IsPlanDetail() || viewType == RevitAssemblyViewType.ElevationFront ||
                                        viewType == RevitAssemblyViewType.ElevationBack ||
                                        viewType == RevitAssemblyViewType.ElevationLeft ||
                                        viewType == RevitAssemblyViewType.ElevationRight ||
                                        viewType.IsDetailSectionA() || viewType.IsDetailSectionB())
                                    {
                                        result.Add(assView);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }
    }
}
