using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// The settings of one tab of face based details or holes (on studs, on plates, on horizontal
    /// members): the family type to place, which members it cuts, on which face of each, where it
    /// is placed along them and when. A main tab holds four more tabs of the same kind.
    /// </summary>
    public class VerticalHolesInfo : CommonTypeInfoBase
    {
        /// <summary>
        /// How many tabs a main tab holds besides itself.
        /// </summary>
        public const int AdditionalTabsCount = 4;

        public VerticalHolesInfo()
        {
        }

        public VerticalHolesInfo(StudType studsType)
        {
            StudsType = studsType;
        }

        /// <summary>
        /// Which kind of details these are: on studs, on plates (horizontal) or holes.
        /// </summary>
        public StudType StudsType { get; set; } = StudType.INVALID;

        /// <summary>
        /// The further tabs of a main tab (each of the same kind); null in the further tabs.
        /// </summary>
        public List<VerticalHolesInfo> AdditionalTabs { get; set; }

        /// <summary>The holes are laid again with each update of the frame, not only by their own command.</summary>
        public bool UpdateHolesPositions { get; set; }

        public bool IncludeOpenings { get; set; } = true;

        public bool CutBottom { get; set; }

        public InsertLocation BottomInsertLocation { get; set; } = InsertLocation.Bottom;

        public bool CutTop { get; set; }

        public InsertLocation TopInsertLocation { get; set; } = InsertLocation.Top;

        public bool CutSill { get; set; }

        public InsertLocation SillInsertLocation { get; set; } = InsertLocation.Top;

        public bool CutHeader { get; set; }

        public InsertLocation HeaderInsertLocation { get; set; } = InsertLocation.Bottom;

        public bool CutTopSupportHeader { get; set; }

        public InsertLocation TopSupportHeaderInsertLocation { get; set; } = InsertLocation.Bottom;

        public bool CutTopCover { get; set; }

        public InsertLocation TopCoverInsertLocation { get; set; } = InsertLocation.Top;

        public bool CutBottomPad { get; set; }

        public InsertLocation BottomPadInsertLocation { get; set; } = InsertLocation.Bottom;

        public bool CutAdditionalHor { get; set; }

        public InsertLocation AdditionalHorInsertLocation { get; set; } = InsertLocation.Top;

        public bool CutNogging { get; set; }

        public InsertLocation NoggingInsertLocation { get; set; } = InsertLocation.Top;

        /// <summary>
        /// Only the sloped top and bottom plates are cut.
        /// </summary>
        public bool CutOnlySlopedTopBottom { get; set; }

        public bool CutSlopedTopBottom { get; set; }

        /// <summary>
        /// From which side of the member the offset is measured.
        /// </summary>
        public OffsetFromType OffsetFrom { get; set; } = OffsetFromType.FromCenter;

        public double Offset { get; set; }

        /// <summary>
        /// The offset is taken from the member's location line instead of its faces.
        /// </summary>
        public bool OffsetFromLocationLine { get; set; }

        /// <summary>
        /// Steel members: the details go on the web faces.
        /// </summary>
        public bool ConnectToWebFaces { get; set; }

        public bool FlipWorkPlane { get; set; }

        /// <summary>
        /// Elements nested in the frame's families count as members to cut.
        /// </summary>
        public bool UseNestedElements { get; set; }

        /// <summary>
        /// A detail goes in only where the vertical member has members on its left and right.
        /// </summary>
        public bool AddDetailsOnlyIfVerticalElementHasLeftRight { get; set; }

        public bool AllowBothSidesOfConnection { get; set; }

        public bool UseOnlyThenSupportIsCrossedTotalyByHost { get; set; }

        public bool UseOnlyThenJoistIsCrossingHost { get; set; }

        public bool UseOnlyThenLConnection { get; set; }

        /// <summary>
        /// Closer studs than this get no detail of their own.
        /// </summary>
        public double MinDistanceBetweenStuds { get; set; }

        /// <summary>
        /// Makes sure a main tab has its further tabs, of its own kind.
        /// </summary>
        public void InitAdditionalTabs(bool isDetailsOnHorizontal = false, bool isDetailsOnStud = false)
        {
            if (AdditionalTabs == null)
            {
                AdditionalTabs = new List<VerticalHolesInfo>();
            }

            while (AdditionalTabs.Count < AdditionalTabsCount)
            {
                AdditionalTabs.Add(new VerticalHolesInfo());
            }

            var kind = isDetailsOnHorizontal ? StudType.DetailsOnHorizontal
                : isDetailsOnStud ? StudType.DetailsOnStud
                : StudsType;
            foreach (var tab in AdditionalTabs.Where(x => x != null))
            {
                tab.StudsType = kind;
                tab.AdditionalTabs = null;
            }
        }

        /// <summary>
        /// Whether the header (or top support header, or sill) of the given stud kind is cut.
        /// </summary>
        public bool IsSetToCut(StudType headerStudType)
        {
            switch (headerStudType)
            {
                case StudType.TopSupportHeaderStud:
                    return CutTopSupportHeader;
                case StudType.SillStud:
                    return CutSill;
                default:
                    return CutHeader;
            }
        }

        /// <summary>
        /// On which face the header (or top support header, or sill) of the given stud kind gets
        /// its details.
        /// </summary>
        public InsertLocation GetHeaderInsertLocation(StudType headerStudType)
        {
            switch (headerStudType)
            {
                case StudType.TopSupportHeaderStud:
                    return TopSupportHeaderInsertLocation;
                case StudType.SillStud:
                    return SillInsertLocation;
                default:
                    return HeaderInsertLocation;
            }
        }

        /// <summary>
        /// Whether the tab places anything: it has a family type, and it cuts some member (details
        /// on studs always have the studs). The same rule holds when the details are added on their
        /// own, after framing.
        /// </summary>
        public bool IsAnythingToCut(bool isRunningFromSeparateAddDetailsCommand)
        {
            if (string.IsNullOrWhiteSpace(TypeUID) && string.IsNullOrWhiteSpace(TypeName))
            {
                return false;
            }

            return StudsType == StudType.DetailsOnStud
                   || CutBottom || CutTop || CutSill || CutHeader || CutTopSupportHeader
                   || CutTopCover || CutBottomPad || CutAdditionalHor || CutNogging;
        }

        /// <summary>
        /// The family type to place: by UniqueId, else by family and type names; activated when it
        /// is not yet. Null when the document has none.
        /// </summary>
        public FamilySymbol GetFramingSymbol(Document doc, HostObjectProfileInLayer wallsProfile)
        {
            if (doc == null)
            {
                return null;
            }

            FamilySymbol fs = null;
            if (!string.IsNullOrWhiteSpace(TypeUID))
            {
                fs = doc.GetElement(TypeUID) as FamilySymbol;
            }

            if (fs == null)
            {
                fs = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(x => x.Name == TypeName && x.Family?.Name == TypeFamilyName);
            }

            if (fs != null && !fs.IsActive)
            {
                fs.Activate();
            }

            return fs;
        }
    }
}
