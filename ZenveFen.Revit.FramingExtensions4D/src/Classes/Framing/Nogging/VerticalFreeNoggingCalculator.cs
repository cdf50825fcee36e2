/*
 * Collects the vertical lines and beams of a frame for vertical free noggings, taken from either
 * the frame given to the constructor or the host's main frame. The settings always come from the
 * given frame's nogging manager.
 */
using System.Collections.Generic;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class VerticalFreeNoggingCalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private TwoArrayNoggingsManager _twoArrayManager;

        public VerticalFreeNoggingCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;

            _frame = frame;
        }




        /// <summary>
        /// When isByCurrentFrame is true, _frame itself is read; otherwise the main frame of
        /// _frameHost is looked up.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetMainFrameLines(bool isByCurrentFrame)
        {

            List<LineBeamAndSegmentUID> lines = new List<LineBeamAndSegmentUID>();
            // Any exception is swallowed and the list built so far, normally empty, is returned; a
            // null main frame also yields an empty list.
            try
            {
                TotalFrame mainFrame;
                if (isByCurrentFrame)
                {
                    mainFrame = _frame;
                }
                else
                {
                    mainFrame = TotalFrameUtils.GetMainFrame(_frameHost);
                }
                if (mainFrame != null)
                {
                    // The settings are read from _frame even when lines come from the main frame;
                    // if they are not a VerticalFreeNogingInfo, nothing is queried and the empty
                    // list is returned.
                    if (_frame.VerticalFreeNoggingManager.Settings.Settings is VerticalFreeNogingInfo settings)
                    {
                        var zSettings = settings.Settings;
                        zSettings.OpeningSettings.DontTakeBuildInPlace = false;
                        lines = mainFrame.GetVerticalLinesAndBeams(_frameHost.Document, null, zSettings,true);
                    }
                }
            }
            catch
            {
                // Ignore
            }

            return lines;
        }
    }
}
