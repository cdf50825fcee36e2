/*
 * Collects the layer width, frame host slope and a layer distance for skylight offset
 * calculations, and copies one instance onto every single frame opening of a frame. Any exception
 * in either method is swallowed, so the data may be left zeroed or partly filled.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    //1.6.4
    /// <summary>
    /// Serves as an data holder for skylight offsets computation
    /// </summary>
    public class SkylightOpeningData
    {
        public SkylightOpeningData() { }
        /// <summary>
        /// The fields are public and mutable; one instance is shared by every opening that
        /// RefreshSkylightData updates.
        /// </summary>
        public double CurrentLayerWidth;
        public double DistanceFromCurrentBottomToMeasureLayerTop;
        public double FrameHostSlope;
    }
    public static class SkylightOpeningDataUtils
    {
        public static void RefreshSkylightData(TotalFrame frame, FramingHost frameHost)
        {
            try
            {
                // The data is computed before the null checks; GetSkylightOpeningData handles a
                // null frame by returning an object with every value at zero.
                var skylightOpeningData = GetSkylightOpeningData(frame, frameHost);
                if (frame != null && frame.FrameOpenings != null)
                {
                    // Each opening with OpeningInfo gets a reference to the same object rather
                    // than its own copy, so a change made through one opening shows in all of
                    // them.
                    frame.GetSingleFrameOpenings().Where(x => x.OpeningInfo != null).
                        ForEachExt(x => x.OpeningInfo.SkylightOpeningInfo = skylightOpeningData);
                }
            }
            catch { }
        }

        public static SkylightOpeningData GetSkylightOpeningData(TotalFrame frame, FramingHost frameHost)
        {
            var skylightData = new SkylightOpeningData();
            try
            {
                if (frame != null)
                {
                    skylightData.CurrentLayerWidth = frame.LayerInfo.GetCurrentLayerWidth();
                    // The slope stored here is read from the frame's common wall info.
                    skylightData.FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope;
                    var currentBottom = frame.GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(frameHost);
                    skylightData.DistanceFromCurrentBottomToMeasureLayerTop = currentBottom;
                    skylightData.DistanceFromCurrentBottomToMeasureLayerTop = frame.LayerInfo.MainLayer.Layer.Width;
                }

            }
            catch { }
            return skylightData;
        }
    }
}
