/*
 * Wraps TotalMeasureDetails, the settings for total dimensions in three directions. It holds a
 * switch per direction, a side and a text note for the horizontal and vertical totals, and a
 * dimension type for each of the three. Every property is read and written through the base
 * wrapper's GetValue and SetValue.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class TotalMeasureDetailsWrapper : ModelWrapper<TotalMeasureDetails>
    {
        #region Constructors

        public TotalMeasureDetailsWrapper(TotalMeasureDetails model) : base(model)
        {
        }

        public bool MeasureVerticalTotal
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool MeasureHorizontalTotal
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
        public bool MeasureDiagonalTotal
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
        /// <summary>
        /// The horizontal total's side is typed VerticalDirection and the vertical total's side
        /// HorizontalDirection, so each side lies across its own dimension's direction. The
        /// diagonal total has no side.
        /// </summary>
        public VerticalDirection HorizontalTotalDimensionSide
        {
            get => GetValue<VerticalDirection>();
            set => SetValue(value);
        }

        public HorizontalDirection VerticalTotalDimensionSide
        {
            get => GetValue<HorizontalDirection>();
            set => SetValue(value);
        }


        public DisplayModel HorizontalDimensionType
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }

        public DisplayModel VerticalDimensionType
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }
        /// <summary>
        /// The diagonal total gets a dimension type but, unlike the other two, no text note.
        /// </summary>
        public DisplayModel DiagonalDimensionType
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }


        /// <summary>
        /// Text notes are exposed as raw TextNoteText objects, not as TextNoteTextWrapper, so edits
        /// made inside them do not pass through this wrapper's SetValue.
        /// </summary>
        public TextNoteText HorizontalTextNote
        {
            get => GetValue<TextNoteText>();
            set => SetValue(value);
        }

        public TextNoteText VerticalTextNote
        {
            get => GetValue<TextNoteText>();
            set => SetValue(value);
        }
        #endregion Constructors
    }
}
