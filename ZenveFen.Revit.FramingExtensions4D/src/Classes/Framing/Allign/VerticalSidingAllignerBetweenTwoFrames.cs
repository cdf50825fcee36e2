using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Lines the vertical siding of one frame up with that of another, parallel frame: the siding
    /// array that the board picked in it belongs to moves along the frame so that this board stands
    /// in line with the board picked in the other frame.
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
        /// Moves the array of boards that the board to align belongs to (its offset, by less than one
        /// spacing) by how far the two picked boards stand apart along the frame; false when they
        /// stand in line already, a board has no location line or no array of the frame holds it.
        /// </summary>
        public bool Allign()
        {
            XYZ alignTo = ((_sidingAlignTo?.Location as LocationCurve)?.Curve)?.GetEndPoint(0);
            XYZ toAlign = ((_sidingToAlign?.Location as LocationCurve)?.Curve)?.GetEndPoint(0);
            ArrayNoggings array = NoggingsManagerUtils.GetArraySettingsByBeam(NoggingsManagerUtils.GetNoggingManagerByBeam(_frameToAlign, _sidingToAlign), _sidingToAlign);
            if (alignTo == null || toAlign == null || array == null)
            {
                return false;
            }
            // The boards are laid along the frame from its start (or from its end), as
            // TwoArrayNoggingsManager lays vertical noggings.
            XYZ arrayFrom = _frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            if (ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection))
            {
                arrayFrom = arrayFrom.Negate();
            }
            double shift = (alignTo - toAlign).DotProduct(arrayFrom);
            if (Math.Abs(shift) < 1e-9)
            {
                return false;
            }
            array.Offset += shift % array.Spacing;
            return true;
        }
    }
}
