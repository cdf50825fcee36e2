using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service
{
    /// <summary>
    /// Sets the offset of a horizontal additional element from a line-based element that the user
    /// picks: the element then lies on that line, moved by its offset from the selected element.
    /// </summary>
    public class AdditionalHorizontalPickElementRecalculateOffset
    {
        private readonly FrameVectors _fv;
        private readonly AdditionalElementCreateData _createData;
        private readonly UIDocument _uiDoc;
        private readonly TotalFrame _frame;

        public AdditionalHorizontalPickElementRecalculateOffset(FrameVectors fv, AdditionalElementCreateData createData, UIDocument uiDoc, TotalFrame frame)
        {
            _fv = fv;
            _createData = createData;
            _uiDoc = uiDoc;
            _frame = frame;
        }

        /// <summary>
        /// Only elements whose location line runs along the frame's left-to-right direction can be
        /// picked; cancelling or failing leaves the offset unchanged.
        /// </summary>
        public void SelectElementRecalculateOffset()
        {
            try
            {
                var line = _uiDoc.PromptUserToSelectInModel(ObjectType.Element,
                    new LocationLineByVectorSelectionFilter(_fv.LeftToRight),
                    FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"));
                if (line != null)
                {
                    RecalculateOffset(line.GetLocationCurveLineAsCopy());
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The array offset becomes the distance, along the array's direction, from the start member's
        /// picked point (the point the elements are placed from) to the picked line, plus the offset
        /// from the selected element.
        /// </summary>
        private void RecalculateOffset(Line selectedLineToRecalculateFrom)
        {
            var start = _createData.StartSegment;
            start.GetSegmentBeamAndRefreshInfo(_uiDoc.Document, _frame);
            var basePoint = start.PickedSegmentPoint ?? start.SegmentLine.GetEndPoint(0);
            var array = _createData.NoggingSettings.Settings.Array1;
            var direction = array.ArrayDirection.IsFromTop() ? _fv.BottomToTop.Negate() : _fv.BottomToTop;
            var projected = selectedLineToRecalculateFrom.MakeLineUnbound().GetPointProjected(basePoint);
            array.Offset = basePoint.GetDistanceInVerctorWithSign(projected, direction) + _createData.OffsetFromSelectedElement;
        }
    }
}
