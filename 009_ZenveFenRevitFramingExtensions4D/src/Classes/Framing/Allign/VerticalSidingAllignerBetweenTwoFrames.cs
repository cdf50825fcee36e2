using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Lines the vertical siding of one frame up with that of another, parallel frame: the siding
    /// laid from the frame's start moves along the frame so that the board picked in it stands in
    /// line with the board picked in the other frame.
    /// </summary>
    public class VerticalSidingAllignerBetweenTwoFrames
    {
        private readonly FamilyInstance _sidingAlignTo;
        private readonly FamilyInstance _sidingToAlign;
        private readonly TotalFrame _frameToAlign;

        public VerticalSidingAllignerBetweenTwoFrames(FamilyInstance sidingAlignTo, TotalFrame frameAlignTo, FamilyInstance sidingToAlign, TotalFrame frameToAlign)
        {
            _sidingAlignTo = sidingAlignTo;
            _sidingToAlign = sidingToAlign;
            _frameToAlign = frameToAlign;
        }

        /// <summary>
        /// Moves the first board of the frame to align (its distance from the frame's start, kept
        /// within one spacing) by how far the two picked boards stand apart along the frame; false
        /// when they stand in line already or a board has no location line.
        /// </summary>
        public bool Allign()
        {
            XYZ alignTo = ((_sidingAlignTo?.Location as LocationCurve)?.Curve)?.GetEndPoint(0);
            XYZ toAlign = ((_sidingToAlign?.Location as LocationCurve)?.Curve)?.GetEndPoint(0);
            var info = _frameToAlign?.CommonWallFrameInfo;
            if (alignTo == null || toAlign == null || info == null)
            {
                return false;
            }
            double shift = (alignTo - toAlign).DotProduct(info.FrameV.LeftToRight);
            if (Math.Abs(shift) < 1e-9)
            {
                return false;
            }
            double first = info.DGL1 + shift;
            if (info.SPLM > 0)
            {
                first = (first % info.SPLM + info.SPLM) % info.SPLM;
            }
            info.DGL1 = first;
            return true;
        }
    }
}
