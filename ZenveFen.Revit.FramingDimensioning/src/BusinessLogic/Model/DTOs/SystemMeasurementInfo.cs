/*
 * Carries what is needed to add total dimensions and their text notes for a system of measured
 * elements. It holds the elements to total, the per-element measurement infos, which totals to
 * add, the dimension and text note types and texts, shared text note settings and the total
 * directions. The constructor copies each argument to a property, and every property except
 * MainTextNoteSettings is read-only afterwards.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class SystemMeasurementInfo
    {
        public SystemMeasurementInfo(IEnumerable<ElementMeasureBase> totalMeasurables, IEnumerable<MeasurementInfo> measureInfos,
            bool addHorizontalTotal, bool addVerticalTotal, bool addDiagonalTotal, DimensionType verticalDimensionType,
            DimensionType horizontalDimensionType, DimensionType diagonalDimensionType, TextNoteType verticalTextNoteType,
            TextNoteType horizontalTextNoteType, TextNoteText verticalTextNoteText, TextNoteText horizontalTextNoteText,
            MainTextNoteSettings mainTextNoteSettings, HorizontalDirection verticalTotalDirection, VerticalDirection horizontalTotalDirection)
        {
            TotalMeasurables = totalMeasurables;
            // ToList takes a snapshot of measureInfos, so later changes to the source do not show
            // here, and a null measureInfos throws ArgumentNullException. TotalMeasurables keeps
            // the passed sequence itself, so a lazy query behind it runs again each time it is
            // enumerated.
            MeasureInfos = measureInfos.ToList();
            AddHorizontalTotal = addHorizontalTotal;
            AddVerticalTotal = addVerticalTotal;
            AddDiagonalTotal = addDiagonalTotal;
            VerticalDimensionType = verticalDimensionType;
            HorizontalDimensionType = horizontalDimensionType;
            DiagonalDimensionType = diagonalDimensionType;
            VerticalTextNoteType = verticalTextNoteType;
            HorizontalTextNoteType = horizontalTextNoteType;
            VerticalTotalDirection = verticalTotalDirection;
            HorizontalTotalDirection = horizontalTotalDirection;
            VerticalTextNoteText = verticalTextNoteText;
            HorizontalTextNoteText = horizontalTextNoteText;
            MainTextNoteSettings = mainTextNoteSettings;
        }
        
        public IEnumerable<ElementMeasureBase> TotalMeasurables { get; private set; }
        public List<MeasurementInfo> MeasureInfos { get; private set; }
        public bool AddHorizontalTotal { get; private set; }
        public bool AddVerticalTotal { get; private set; }
        public bool AddDiagonalTotal { get; private set; }
        public DimensionType VerticalDimensionType { get; private set; }
        public DimensionType HorizontalDimensionType { get; private set; }
        public DimensionType DiagonalDimensionType { get; private set; }
        /// <summary>
        /// Text note types and texts are stored only for vertical and horizontal totals, none for
        /// diagonal.
        /// </summary>
        public TextNoteType VerticalTextNoteType { get; private set; }
        public TextNoteType HorizontalTextNoteType { get; private set; }

        public TextNoteText VerticalTextNoteText { get; private set; }
        public TextNoteText HorizontalTextNoteText { get; private set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        /// <summary>
        /// VerticalTotalDirection is typed HorizontalDirection and HorizontalTotalDirection is
        /// typed VerticalDirection, matching the constructor parameters they are copied from.
        /// </summary>
        public HorizontalDirection VerticalTotalDirection { get; private set; }
        public VerticalDirection HorizontalTotalDirection { get; private set; }
    }
}
