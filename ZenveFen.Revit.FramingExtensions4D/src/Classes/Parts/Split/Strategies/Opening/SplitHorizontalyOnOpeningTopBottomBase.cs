/*
 * Generates a top and a bottom horizontal splitting curve, tagged HorizontalSplittingThroughout,
 * for every single opening of each frame that has openings. The constructor stores the frames and
 * the optional extra offsets. The derived strategies call CreateOpeningSplitLines and then
 * post-process its list.
 */
using System.Collections.Generic;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;

public class SplitHorizontalyOnOpeningTopBottomBase
{
    private readonly IEnumerable<SplitByFrame> _splitByFrames;
    private readonly OpeningOffsets _additionalOffsets;

    public SplitHorizontalyOnOpeningTopBottomBase(IEnumerable<SplitByFrame> splitByFrames,
                                                                         OpeningOffsets additionalOffsets = null)
    {
        _splitByFrames = splitByFrames;
        _additionalOffsets = additionalOffsets;
    }

    protected virtual List<SplittingCurve> CreateOpeningSplitLines()
    {
            // Stays empty when no frame has openings.
            List<SplittingCurve> result = new List<SplittingCurve>();

            // An exception anywhere abandons the remaining openings, but curves added so far are
            // still returned.
            try
            {
                foreach (SplitByFrame item in _splitByFrames)
                {
                    if (item.Frame.HasFrameOpenings())
                    {
                        foreach (FrameOpening frameOpening in item.Frame.FrameOpenings)
                        {
                            foreach (FrameOpening singleOpening in frameOpening.GetSingleFrameOpenings())
                            {
                                // The opening's top point is set at its height above its
                                // location, along the frame's BottomToTop, before the curves are
                                // read.
                                XYZ newTopPoint = item.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
                                singleOpening.OpeningInfo.SetTopPoint(
                                    newTopPoint);

                                var topLine = singleOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(item.Frame.CommonWallFrameInfo.FrameV, singleOpening );
                                var bottomLine = singleOpening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(item.Frame.CommonWallFrameInfo.FrameV, singleOpening );
                                // Extra offsets move the top line up by TopOffset and the bottom
                                // line down by BottomOffset along BottomToTop, widening the gap.
                                // With a unit BottomToTop, offsets 0.5 and 0.25 move lines at
                                // heights 7 and 3 to 7.5 and 2.75.
                                if (_additionalOffsets != null)
                                {
                                    topLine = LineUtils.MoveLine(topLine,item.Frame.CommonWallFrameInfo.FrameV.BottomToTop*_additionalOffsets.TopOffset);
                                    bottomLine = LineUtils.MoveLine(bottomLine,item.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate()*_additionalOffsets.BottomOffset);
                                    
                                }
                                // Top and bottom are added as a pair, top first, so the list holds
                                // two curves per single opening.
                                result.Add(new SplittingCurve(topLine,         "HorizontalSplittingThroughout"));
                                result.Add(new SplittingCurve(bottomLine, "HorizontalSplittingThroughout"));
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
