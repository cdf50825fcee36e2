/*
 * Computes frame areas for the area calculation types: the outer contour area, the area of the
 * frame's openings, and their difference. Each calculator holds a host and a frame, and the
 * excluding-openings calculator builds the other two and subtracts. Opening profiles are gathered
 * after the frame's opening data is refreshed against the host. An opening or profile that throws
 * is skipped, so it adds zero area instead of stopping the sum.
 */
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    /// <summary>
    /// Frame area - total frame area (area of frame material) minus area of openings.
    /// </summary>
    public class FrameAreaExcludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaExcludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// Example: an outer area of 20 and openings totalling 3.5 give 16.5; a negative difference
        /// is clamped to 0.
        /// </summary>
        public double Calculate()
        {
            double frameAreaWithoutOpenings = new FrameAreaIncludingOpeningsCalculator(_frameHost, _frame).Calculate();
            double framOpeningsArea = new FrameOpeningsAreaCalculator(_frameHost, _frame).Calculate();
            double frameArea = frameAreaWithoutOpenings - framOpeningsArea;

            if (frameArea < 0)
            {
                //its just safety place - should never go here
                frameArea = 0;
            }

            return frameArea;
        }
    }

    /// <summary>
    /// Frame area = area of a polygon defined by outer contour of a frame.
    /// </summary>
    public class FrameAreaIncludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaIncludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            // Area of the polygon formed by the frame's outer profile curves, with openings not
            // cut out.
            var polCalc = new PolygonAreaCalculator(new FrameOuterProfileWithoutOpenings(_frameHost, _frame).GetProfile());
            return polCalc.Calculate();
        }
    }

    /// <summary>
    /// Frame openings area - openings of a single frame. 
    /// </summary>
    public class FrameOpeningsAreaCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameOpeningsAreaCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// Sums the polygon area of each opening profile; a profile that throws adds nothing, and a
        /// failure while collecting profiles leaves the total at 0.
        /// </summary>
        public double Calculate()
        {
            double totalArea = 0;
            try
            {
                var openingsCurveModels = GetOpeningProfileModels();

                foreach (var p in openingsCurveModels)
                {
                    try
                    {
                        var pCalc = new PolygonAreaCalculator(p.GetAllCurvesInContiniousManerLikeInCurveArray());
                        var cArea = pCalc.Calculate();
                        totalArea += cArea;
                    }
                    catch
                    {
                        //just safety
                    }
                }
            }
            catch
            {
                //just safety
            }

            return totalArea;
        }

        /// <summary>
        /// Builds one offset profile per single-frame sub-opening. GetOpeningChanges first compares
        /// the host's current openings with the frame's stored openings on the host profile plane,
        /// before the frame openings are read.
        /// </summary>
        private List<ProfileCurveModel> GetOpeningProfileModels()
        {
            var openingsCuves = new List<ProfileCurveModel>();

            try
            {
                var wfm = WallFramingManager.GetFrameManager(_frameHost, _frame);
                OpeningUpdater.GetOpeningChanges(wfm.FrameHostOpenings.ToList(), wfm.Frame.FrameOpenings, out var erasedOpenings, out var changedOpenings, out var newOpenings, _frameHost.Document, _frameHost, _frame, wfm.FrameHostProfile.ProfilePlane);

                foreach (var op in _frame.FrameOpenings)
                {
                    var opSubs = op.GetSingleFrameOpenings(false);

                    foreach (var opSub in opSubs)
                    {
                        try
                        {
                            // The top point is set from the frame's bottom-to-top direction and
                            // the parent opening is refreshed before the profile is taken, so the
                            // profile uses the updated opening data.
                            opSub.OpeningInfo.SetTopPoint(_frame.CommonWallFrameInfo.FrameV.BottomToTop);
                            OpeningUpdater.RefreshOpeningInfo(op, _frameHost.Document, _frame, wfm);
                            // The profile is offset by this sub-opening's own top and bottom
                            // offsets.
                            var profileCurveModel = opSub.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(opSub, _frame.CommonWallFrameInfo.FrameV, true, opSub.GetTopOffset(true), opSub.GetBottomOffset(true));
                            openingsCuves.Add(profileCurveModel);
                        }
                        catch
                        {
                            //just safety
                        }
                    }
                }
            }
            catch
            {
                //just safety
            }

            return openingsCuves;
        }
    }
}
