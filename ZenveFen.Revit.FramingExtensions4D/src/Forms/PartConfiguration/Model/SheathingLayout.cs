using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How a sheathing layer (or the parts of a layer) is laid out in sheets: the direction of the
    /// sheets and rows, their alignment with studs, the gaps and division profiles between them, the
    /// splits near openings, the offsets of the layer's faces, and how split parts are merged back.
    /// The configuration window sets it; the part splitting reads it.
    /// </summary>
    public class SheathingLayout : UiGroupCaption
    {
        /// <summary>Sheets laid with their length along the studs (joists), or across them.</summary>
        public bool ParallelToStudJoist { get; set; } = true;

        public bool PerpendicularToStudJoist { get; set; }

        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection { get; set; } = HorizontalSheathingDirection.FromStart;

        /// <summary>Sheet edges split on studs, or freely at the sheet size.</summary>
        public bool AllignWithStuds { get; set; } = true;

        public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenter { get; set; }

        /// <summary>Whether the first row holds whole sheets only.</summary>
        public bool CompleateSheetsinFirstRow { get; set; } = true;

        /// <summary>By how much the joints of the second row are shifted from those of the first.</summary>
        public double SecondRowOverlapDistance { get; set; }

        /// <summary>The offset of the first split line from the start of the part, across and along.</summary>
        public double DivisionOffset { get; set; }

        public double HorizontalDivisionOffset { get; set; }

        /// <summary>Special split lines at the start, and at the end, of the part.</summary>
        public bool SpecialStartEndSplitLines { get; set; }

        public bool SpecialStartEndSplitLinesEnd { get; set; }

        /// <summary>The gap between sheets along a horizontal joint.</summary>
        public double Gap { get; set; }

        /// <summary>The gap between sheets along a vertical joint.</summary>
        public double VerticalGap { get; set; }

        /// <summary>The unique ids (and names) of the profile families that shape vertical and horizontal joints; empty for none.</summary>
        public string VerticalDivisionProfileUID { get; set; } = "";

        public string VerticalDivisionProfileName { get; set; } = "";

        public string HorizontalDivisionProfileUID { get; set; } = "";

        public string HorizontalDivisionProfileName { get; set; } = "";

        public bool VerticalDivisionProfileMirror { get; set; }

        public bool VerticalDivisionProfileAlongFlip { get; set; }

        public bool HorizontalDivisionProfileMirror { get; set; }

        public bool HorizontalDivisionProfileAlongFlip { get; set; }

        /// <summary>Whether a joint on a split stud takes the division profile of the stud.</summary>
        public bool ApplyDivisionProfileFromSplitStud { get; set; }

        public SplitVerticalyNearOpeningType SplitVerticalyNearOpeningType { get; set; } = SplitVerticalyNearOpeningType.None;

        public VerticalPartSplitThroughOpeningType VerticalSplitThroughOpeningType { get; set; } = VerticalPartSplitThroughOpeningType.Throughtout;

        /// <summary>Whether the sheets are split horizontally on the sides of openings too.</summary>
        public bool HorizontalSplitOnOpeningSide { get; set; }

        /// <summary>Openings narrower than this get no split lines.</summary>
        public double MinimalWidthOfOpeningForSplit { get; set; }

        /// <summary>Whether the kings next to the opening count when the nearest element is looked for.</summary>
        public bool IncludeInnerKing { get; set; } = true;

        public bool VerticalSplitByElementSplitParameter { get; set; }

        public bool HorizontalSplitByElementSplitParameter { get; set; }

        public bool SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds { get; set; }

        public bool SplitBySteepedTopRidge { get; set; }

        public bool SplitBySteepedBottomRidge { get; set; }

        public bool CutPartsWithVerticalFrameElements { get; set; }

        public bool CutPartsWithHorizontalFrameElements { get; set; }

        /// <summary>Whether the parts are split in one round with all their split lines.</summary>
        public bool SplitInSingleRound { get; set; }

        public bool BuildInPlace { get; set; }

        public PartMergeType PartMergeType { get; set; } = PartMergeType.None;

        public bool IncludingPartsWithDifferentEdges { get; set; }

        /// <summary>The offsets of the layer's top and bottom (and sloped top and bottom) faces, and whether each is applied horizontally.</summary>
        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double TopSlopedOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        public bool ApplyHorizontallyTop { get; set; }

        public bool ApplyHorizontallyBottom { get; set; }

        public bool ApplyHorizontallyTopSloped { get; set; }

        public bool ApplyHorizontallyBottomSloped { get; set; }

        [XmlIgnore]
        public UiGroupCaption AttachToStudsUiGroup { get; set; } = new UiGroupCaption();

        [XmlIgnore]
        public UiGroupCaption AttachFreelyUiGroup { get; set; } = new UiGroupCaption();

        /// <summary>The document in which the division profiles were last looked up.</summary>
        private Document _doc;

        public bool SplitOnOpeningSideIsRequired() => SplitVerticalyNearOpeningType.IsSplitRequired();

        public FamilySymbol GetVerticalDivisionSymbol() => GetSymbol(VerticalDivisionProfileUID);

        public FamilySymbol GetHorizontalDivisionSymbol() => GetSymbol(HorizontalDivisionProfileUID);

        /// <summary>
        /// Looks the division profiles up in the document, keeping their names, and keeps the
        /// document for later look-ups.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            _doc = doc;
            VerticalDivisionProfileName = GetSymbol(VerticalDivisionProfileUID)?.Name ?? "";
            HorizontalDivisionProfileName = GetSymbol(HorizontalDivisionProfileUID)?.Name ?? "";
        }

        /// <summary>
        /// A copy of the layout for splitting parts that are merged back afterwards: the sheets touch
        /// (no gaps) and their joints take no division profile, so the pieces can be merged.
        /// </summary>
        public SheathingLayout GetModifiedSheathingLayoutForMerger()
        {
            var copy = (SheathingLayout)MemberwiseClone();
            copy.Gap = 0;
            copy.VerticalGap = 0;
            copy.VerticalDivisionProfileUID = "";
            copy.HorizontalDivisionProfileUID = "";
            return copy;
        }

        private FamilySymbol GetSymbol(string uniqueId)
        {
            Document doc = _doc ?? GLOBAL_SETTINGS.DocumentStatic;
            if (doc == null || string.IsNullOrWhiteSpace(uniqueId)) return null;
            return doc.GetElement(uniqueId) as FamilySymbol;
        }
    }
}
