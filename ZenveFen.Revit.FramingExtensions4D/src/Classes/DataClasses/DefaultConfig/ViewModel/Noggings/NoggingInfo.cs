using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The settings of one kind of noggings of a frame: the member type, two arrays (one from each
    /// end, or from the middle), which bays get noggings, how they are cut and turned, and where
    /// they may go.
    /// </summary>
    public class NoggingInfo : CommonTypeInfoBase
    {
        public NoggingInfo()
        {
        }

        /// <summary>The settings of the noggings laid through the openings that cut the frame.</summary>
        public NoggingInfo(bool isCutOpenings) : this()
        {
            if (isCutOpenings)
            {
                StudsType = StudType.CutOpeningStud;
                InsertNoggings = false;
            }
        }

        /// <summary>A copy of other, the arrays and options included.</summary>
        public NoggingInfo(NoggingInfo other) : base(other)
        {
            if (other == null)
            {
                return;
            }
            StudsType = other.StudsType;
            InsertNoggings = other.InsertNoggings;
            Description = other.Description;
            Array1 = new ArrayNoggings(other.Array1);
            Array2 = new ArrayNoggings(other.Array2);
            RotateBySlope = other.RotateBySlope;
            UseShortNoggings = other.UseShortNoggings;
            CutLastRow = other.CutLastRow;
            CutType = other.CutType;
            CutEndsType = other.CutEndsType;
            CutBracing = other.CutBracing;
            ForFirstAndLast = other.ForFirstAndLast;
            ExceptFirstAndLast = other.ExceptFirstAndLast;
            NumberOfBays = other.NumberOfBays;
            StartBaysFromIndex = other.StartBaysFromIndex;
            BayPossition = other.BayPossition;
            UseAlternatingOffset = other.UseAlternatingOffset;
            UseOffsetForTP = other.UseOffsetForTP;
            DeltaY = other.DeltaY;
            AlignWithProjectBasePoint = other.AlignWithProjectBasePoint;
            CrossTopBottomToStud = other.CrossTopBottomToStud;
            CrossVerticalCrippleStuds = other.CrossVerticalCrippleStuds;
            CrossDiagonalCrippleStuds = other.CrossDiagonalCrippleStuds;
            OtherElementsSplitsThisNogging = other.OtherElementsSplitsThisNogging;
            ExternalInternalType = other.ExternalInternalType;
            FrameHostJoinTypeFilter = other.FrameHostJoinTypeFilter;
            StructuralFilter = other.StructuralFilter;
            AddToSide = other.AddToSide;
            Limits = new NoggingLimits
            {
                PlacementLimits = other.Limits?.PlacementLimits ?? NoggingPlacementLimits.All,
                AllowedLengthFrom = other.Limits?.AllowedLengthFrom ?? 0,
                AllowedLengthTo = other.Limits?.AllowedLengthTo ?? 0,
                JoinOpeningsIfDistanceLessThan = other.Limits?.JoinOpeningsIfDistanceLessThan ?? 0,
            };
            DiagonalSettings = new DiagonalNoggingSettings { PlacementType = other.DiagonalSettings?.PlacementType ?? DiagonalNoggingPlacementType.None };
            DeleteOtherIntersectedElementsOptions = new DeleteOtherIntersectedElementsOptions
            {
                DeleteOtherElementsThenNoggingIntersectsThemResolveType =
                    other.DeleteOtherIntersectedElementsOptions?.DeleteOtherElementsThenNoggingIntersectsThemResolveType ?? default,
            };
        }

        /// <summary>The kind of member these noggings make (first or second row of noggings, vertical...).</summary>
        public StudType StudsType { get; set; } = StudType.NoggingStud;

        public bool InsertNoggings { get; set; } = true;

        public string Description { get; set; } = "";

        /// <summary>The first array: from the bottom by default.</summary>
        public ArrayNoggings Array1 { get; set; } = new ArrayNoggings { ArrayDirection = ArrayFromTopBottom.FromBottom };

        /// <summary>The second array: none by default.</summary>
        public ArrayNoggings Array2 { get; set; } = new ArrayNoggings();

        /// <summary>Whether the noggings of a sloped frame turn with the slope.</summary>
        public bool RotateBySlope { get; set; } = true;

        /// <summary>Noggings of a bay's width only (each between two members), not a row run through.</summary>
        public bool UseShortNoggings { get; set; } = true;

        /// <summary>Whether the last row may be cut where it would leave the frame.</summary>
        public bool CutLastRow { get; set; }

        public BridgingCutType CutType { get; set; }

        public BridgingCutType CutEndsType { get; set; }

        public bool CutBracing { get; set; }

        /// <summary>Noggings only in the first and last bays (of NumberOfBays each).</summary>
        public bool ForFirstAndLast { get; set; }

        /// <summary>Noggings in every bay but the first and the last.</summary>
        public bool ExceptFirstAndLast { get; set; }

        public int NumberOfBays { get; set; } = 1;

        public int StartBaysFromIndex { get; set; } = 1;

        public BaysPossitionType BayPossition { get; set; }

        /// <summary>Noggings of neighbouring bays alternately shifted by DeltaY.</summary>
        public bool UseAlternatingOffset { get; set; }

        public bool UseOffsetForTP { get; set; }

        public double DeltaY { get; set; }

        public bool AlignWithProjectBasePoint { get; set; }

        public bool CrossTopBottomToStud { get; set; }

        public bool CrossVerticalCrippleStuds { get; set; }

        public bool CrossDiagonalCrippleStuds { get; set; }

        public bool OtherElementsSplitsThisNogging { get; set; }

        public ExternalInternalType ExternalInternalType { get; set; }

        /// <summary>The kind of wall join at which these noggings are laid (ALL: at any).</summary>
        public WallJoinType FrameHostJoinTypeFilter { get; set; } = WallJoinType.ALL;

        public FrameHostStructuralFilter StructuralFilter { get; set; }

        /// <summary>The side of the frame that added members go to.</summary>
        public BraceAddPossiton AddToSide { get; set; }

        public NoggingLimits Limits { get; set; } = new NoggingLimits();

        public DiagonalNoggingSettings DiagonalSettings { get; set; } = new DiagonalNoggingSettings();

        public DeleteOtherIntersectedElementsOptions DeleteOtherIntersectedElementsOptions { get; set; } = new DeleteOtherIntersectedElementsOptions();

        /// <summary>The default settings: one array from the bottom, noggings inserted.</summary>
        public static NoggingInfo GetConfig()
        {
            return new NoggingInfo();
        }

        /// <summary>The array other than the one with the number given (1 or 2).</summary>
        /// <summary>The configuration type of the frame that the noggings are laid in.</summary>
        public Config.ConfigurationType GetConfigurationType(TotalFrame frame)
        {
            return frame.GetConfigurationType();
        }

        public ArrayNoggings GetOtherArray(int arrayNumber)
        {
            return arrayNumber == 1 ? Array2 : Array1;
        }

        /// <summary>Whether the noggings go only to some bays.</summary>
        public bool BaySettingsAreActive()
        {
            return ForFirstAndLast || ExceptFirstAndLast;
        }

        /// <summary>
        /// Gives the settings the parts that stored settings may lack, so that the tabs of the
        /// additional element editor have each of them.
        /// </summary>
        public void InitAdditionaTabs()
        {
            Array1 = Array1 ?? new ArrayNoggings { ArrayDirection = ArrayFromTopBottom.FromBottom };
            Array2 = Array2 ?? new ArrayNoggings();
            Limits = Limits ?? new NoggingLimits();
            DiagonalSettings = DiagonalSettings ?? new DiagonalNoggingSettings();
            DeleteOtherIntersectedElementsOptions = DeleteOtherIntersectedElementsOptions ?? new DeleteOtherIntersectedElementsOptions();
        }
    }
}
