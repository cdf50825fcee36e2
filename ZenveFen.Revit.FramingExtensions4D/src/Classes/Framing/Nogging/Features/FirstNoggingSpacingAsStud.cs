/*
 * Applies the "as stud" first-spacing rule to one nogging array. When the rule is active, the
 * first row is placed from the block's own geometry rather than the configured offset, and the
 * first spacing is shortened by that distance. The noggings of that first row are then flagged for
 * the left or right side according to the array direction. Whether the rule applies is fixed at
 * construction, and the static FixOffset applies the same test without an instance.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{

    /// <summary>
    /// As stud -spacing: I.e. if using studs for spacing, then 1st spacing as wall stud spacing. First offset = 0. 
    /// Also first noggin row is positioned with its center at the first spacing - as usual. In case of nogging 
    /// is symmetric the first wall stud position would be at nogging left edge. Nogging set should has diamond type.
    /// </summary>

    public class FirstNoggingSpacingAsStud {
        private NoggingsManager _nm;
        private Document _doc;
        private TotalFrame _frame;
        private double _standardSpacing;
        /// <summary>
        /// Computed once in the constructor; later changes to the settings or the array are not
        /// reflected.
        /// </summary>
        private bool _active;
        private ArrayNoggings _currentArray;

        public FirstNoggingSpacingAsStud(NoggingsManager nm, TotalFrame frame, Document doc, ArrayNoggings currentArray, double standardSpacing) {
            _currentArray = currentArray;
            SetStandardSpacing(standardSpacing);
            _nm = nm;
            _frame = frame;
            _doc = doc;
            _active = IsActive(_nm, currentArray);

        }

        public void SetStandardSpacing(double standardSpacing) {
            _standardSpacing = standardSpacing;
        }

        /// <summary>
        /// When active, the passed offset is ignored. For example, blockVFront 0.15 plus an
        /// additional offset of 0.05 gives 0.2.
        /// </summary>
        public double RecalculateOffset(double offset) {

            if (_active){
                return GetDistanceFromStartToBlockCenter() + _currentArray.AttachToSideAdditionalOffset;
            }

            return offset;
        }

        /// <summary>
        /// When active, the result is standardOffset minus the recalculated offset, for example 2.0
        /// - 0.2 = 1.8. When inactive, the argument is ignored and the stored standard spacing is
        /// returned.
        /// </summary>
        public double GetFirstSpacing(double standardOffset) {

            if (_active) {
                return standardOffset - RecalculateOffset(0);
            }

            return _standardSpacing;
        }

        /// <summary>
        /// Measures the block at the current layer width along the frame's bottom-to-top direction
        /// and normal. Only the front distance is used.
        /// </summary>
        private double GetDistanceFromStartToBlockCenter() {

            var analyzer = new CustomJoinDimensionAnalyzer(_nm.Settings.Block.Block, _frame.GetCurrentLayerWidth(), _doc);
            analyzer.GetDistanceFromCenter(_frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.CommonWallFrameInfo.FrameV.Normal, out var blockVBack, out var blockVFront);

            return blockVFront;
        }

        public static double FixOffset(NoggingsManager nm, ArrayNoggings arrayNoggings, double offset) {

            if (IsActive(nm, arrayNoggings)){
                offset = 0;
            }

            return offset;
        }

        /// <summary>
        /// All three must hold: a single vertical nogging stud type, the array's as-stud option,
        /// and an array running from the bottom or from the top.
        /// </summary>
        private static bool IsActive(NoggingsManager nm, ArrayNoggings currentArray) {
            return StudTypeUtilities.IsVerticalNoggingSingle(nm.Settings.Settings.StudsType) &&
                currentArray.AsStudSpacingAndOffset && 
                (ArrayFromTopBottomUtils.IsFromBottom(currentArray.ArrayDirection) || ArrayFromTopBottomUtils.IsFromTop(currentArray.ArrayDirection));
        }

        public bool IsActive()
        {
            return _active;
        }

        public double GetStandardSpacing()
        {
            return _standardSpacing;

        }

        /// <summary>
        /// LEFT_SIDE follows a from-bottom array and RIGHT_SIDE a from-top one. Both flags are
        /// written on every non-null nogging.
        /// </summary>
        public void FirstRowAdded(List<HorizontalFrameSegment> noggings) {

            if (_active && noggings != null) {
                noggings.ForEachExt(nog => {
                    nog?.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE, ArrayFromTopBottomUtils.IsFromBottom(_currentArray.ArrayDirection));
                    nog?.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE, ArrayFromTopBottomUtils.IsFromTop(_currentArray.ArrayDirection));
                    });
            }
        }
    }
}
