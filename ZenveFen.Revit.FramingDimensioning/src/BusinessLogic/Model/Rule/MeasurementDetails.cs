/*
 * Holds a rule's measurement settings, including nested grouping and text-note settings; the
 * constructor calls Initialize to give these their defaults.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasurementDetails
    {
        public MeasurementDetails()
        {
            Initialize();
        }

        public bool Measure { get; set; }
        public MeasureSide MeasurementsSide { get; set; }
        public bool JoinMeasurements { get; set; }
        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }
        public bool DontAddReferencesFromTotalMeasurements { get; set; }
        public VerticalDirection HorizontalDimensionSide { get; set; }
        public HorizontalDirection VerticalDimensionSide { get; set; }
        public DisplayModel DimensionType { get; set; }
        public TextNoteText TextNoteText { get; set; }
        public GroupingConfiguration Grouping { get; set; }

        /// <summary>
        /// Creates DimensionType, Grouping and TextNoteText so nested settings start non-null, and
        /// sets MeasurementsSide to Left, HorizontalDimensionSide to VerticalDirection.Bottom and
        /// VerticalDimensionSide to HorizontalDirection.Left; the bool properties keep their false
        /// default, so Measure starts off.
        /// </summary>
        private void Initialize()
        {
            DimensionType = new DisplayModel();
            MeasurementsSide = MeasureSide.Left;
            HorizontalDimensionSide = VerticalDirection.Bottom;
            VerticalDimensionSide = HorizontalDirection.Left;
            Grouping = new GroupingConfiguration();
            TextNoteText = new TextNoteText();
        }

    }
}
