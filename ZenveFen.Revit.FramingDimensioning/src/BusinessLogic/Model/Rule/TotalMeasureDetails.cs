/*
 * Settings for overall dimensions. By default horizontal and vertical totals are on and diagonal
 * totals are off. Horizontal totals are placed at the top and vertical totals at the right.
 * Dimension types and text notes start as empty objects, so none is null.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class TotalMeasureDetails
    {
        public TotalMeasureDetails()
        {
            HorizontalTotalDimensionSide = VerticalDirection.Top;
            VerticalTotalDimensionSide = HorizontalDirection.Right;
            HorizontalDimensionType = new DisplayModel();
            VerticalDimensionType = new DisplayModel();
            DiagonalDimensionType = new DisplayModel();

            MeasureVerticalTotal = true;
            MeasureHorizontalTotal = true;
            HorizontalTextNote = new TextNoteText();
            VerticalTextNote = new TextNoteText();
        }

        public bool MeasureVerticalTotal { get; set; }

        public bool MeasureHorizontalTotal { get; set; }

        /// <summary>
        /// Not set in the constructor, so it stays false by default, unlike the other two totals.
        /// </summary>
        public bool MeasureDiagonalTotal { get; set; }

        /// <summary>
        /// Horizontal totals are placed above or below, so their side is a VerticalDirection;
        /// vertical totals use HorizontalDirection.
        /// </summary>
        public VerticalDirection HorizontalTotalDimensionSide { get; set; }

        public HorizontalDirection VerticalTotalDimensionSide { get; set; }

        /// <summary>
        /// MeasureConfigurationRefreshDimensionTypesHelper replaces these three types with matching
        /// types from the document.
        /// </summary>
        public DisplayModel HorizontalDimensionType { get; set; }

        public DisplayModel VerticalDimensionType { get; set; }
        public DisplayModel DiagonalDimensionType { get; set; }

        public TextNoteText HorizontalTextNote { get; set; }

        public TextNoteText VerticalTextNote { get; set; }
    }
}
