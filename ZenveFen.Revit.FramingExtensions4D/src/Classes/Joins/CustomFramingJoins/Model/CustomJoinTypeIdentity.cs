using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// What a custom join is made for: the members of a wall join (an end of a frame, a T or L
    /// join), or a kind of member (a stud, trimmer, king, cripple, header, sill, plate, ridge,
    /// nogging) of an opening or frame; with the kind of frame, the side it is drawn to and
    /// whether its members may be lengthened at their ends. Its configurations are kept apart by
    /// it.
    /// </summary>
    public class CustomJoinTypeIdentity
    {
        public CustomJoinTypeIdentity()
        {
        }

        /// <summary>The members of a wall join of the kind.</summary>
        public CustomJoinTypeIdentity(WallJoinType connectionType, bool extendEndsEnabled, ConfigurationType frameType)
        {
            ConnectionType = connectionType;
            ExtendEndsEnabled = extendEndsEnabled;
            FrameType = frameType;
            StudType = connectionType == WallJoinType.T ? StudType.TJoinStud : StudType.WallEndStud;
            IsWallJoin = true;
        }

        /// <summary>A kind of member of an opening or a frame.</summary>
        public CustomJoinTypeIdentity(StudType studType, CustomJoinDrawDirection drawDirection, bool extendEndsEnabled, FrameOpeningType openingType,
            ConfigurationType frameType, bool isJoinedBottomTrimmerWindowWindow = false)
        {
            StudType = studType;
            DrawDirection = drawDirection;
            ExtendEndsEnabled = extendEndsEnabled;
            OpeningType = openingType;
            FrameType = frameType;
            JoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
        }

        public CustomJoinTypeIdentity(CustomJoinTypeIdentity other)
        {
            if (other == null)
            {
                return;
            }
            ConnectionType = other.ConnectionType;
            StudType = other.StudType;
            DrawDirection = other.DrawDirection;
            ExtendEndsEnabled = other.ExtendEndsEnabled;
            OpeningType = other.OpeningType;
            FrameType = other.FrameType;
            JoinedBottomTrimmerWindowWindow = other.JoinedBottomTrimmerWindowWindow;
            IsWallJoin = other.IsWallJoin;
        }

        /// <summary>The kind of wall join (for a kind of member, the join it stands at).</summary>
        public WallJoinType ConnectionType { get; set; } = WallJoinType.L;

        public StudType StudType { get; set; } = StudType.WallEndStud;

        public CustomJoinDrawDirection DrawDirection { get; set; }

        public bool ExtendEndsEnabled { get; set; }

        public FrameOpeningType OpeningType { get; set; }

        public ConfigurationType FrameType { get; set; } = ConfigurationType.NONE;

        public bool JoinedBottomTrimmerWindowWindow { get; set; }

        /// <summary>The identity is that of a wall join's members, not of a kind of member.</summary>
        public bool IsWallJoin { get; set; }

        public bool IsCustomHeadersSills() => !IsWallJoin && (StudType == StudType.HeaderStud || StudType == StudType.SillStud || StudType == StudType.TopSupportHeaderStud);

        public bool IsKing() => !IsWallJoin && StudType == StudType.KingStud;

        public bool IsTrimmer() => !IsWallJoin && StudType == StudType.TrimmerStud;

        public bool IsSimpleTopBottomTrimmer() => !IsWallJoin && !JoinedBottomTrimmerWindowWindow && (StudType == StudType.TopTrimmerStud || StudType == StudType.BottomTrimmerStud)
                                                  && OpeningType != FrameOpeningType.JoinedOpening;

        public bool IsSimpleTopBottomCripple() => !IsWallJoin && (StudType == StudType.TopCrippleStud || StudType == StudType.BottomCripleStud);

        /// <summary>The bottom trimmers between the openings of a joined opening.</summary>
        public bool IsJoinedBottomTrimmer() => !IsWallJoin && StudType == StudType.BottomTrimmerStud && (OpeningType == FrameOpeningType.JoinedOpening || JoinedBottomTrimmerWindowWindow);

        public bool IsJoinedBottomTrimmerWindowWindow() => IsJoinedBottomTrimmer() && JoinedBottomTrimmerWindowWindow;

        public bool IsVerticalAdditional() => !IsWallJoin && (StudType == StudType.VerAdditionalElementStud || StudType == StudType.AdditionalVerticalBlock || StudType == StudType.VerticalBlockStud);

        /// <summary>The cripple ridges of a stepped top, placed like studs.</summary>
        public bool IsCrippleRidgePlacesAsStud() => !IsWallJoin && StudType == StudType.TopCrippleRidgeStud;

        public bool IsRidge() => !IsWallJoin && StudType == StudType.RidgeStud;

        /// <summary>The studs of a wall join, or the frame's studs.</summary>
        public bool IsStud() => IsWallJoin || StudType == StudType.VerticalStud || StudType == StudType.WallEndStud || StudType == StudType.TJoinStud || StudType == StudType.VJoinStud;

        public bool IsPlate() => !IsWallJoin && (StudType == StudType.TopStud || StudType == StudType.BottomStud || StudType == StudType.TopCover || StudType == StudType.BottomPad);

        public bool IsNogging() => !IsWallJoin && (StudTypeUtilities.IsHorizontalNogging(StudType) || StudTypeUtilities.IsVerticalNogging(StudType)
                                                    || StudType == StudType.CutOpeningStud || StudType == StudType.HorAdditionalElementStud);

        /// <summary>Upright members, drawn side by side like the studs of a wall join (vertical noggings among them).</summary>
        public bool DrawLikeStud() => IsStud() || IsKing() || IsTrimmer() || IsSimpleTopBottomTrimmer() || IsSimpleTopBottomCripple() || IsVerticalAdditional()
                                      || StudTypeUtilities.IsVerticalNogging(StudType);

        /// <summary>Ridges and joined bottom trimmers take one of two set positions (the two sides).</summary>
        public bool IsRidgeLikeWithTwoPredefinedPositions() => IsRidge() || IsJoinedBottomTrimmer();

        /// <summary>Plates, headers and sills lie along the frame: only the standard position is theirs.</summary>
        public bool IsOnlyStandardPositionValid() => IsPlate() || IsCustomHeadersSills();

        /// <summary>Positions turned towards a connected wall make sense only at a join with another wall.</summary>
        public bool IsConnectedWallRotatedPositionsHidden()
        {
            if (!IsWallJoin)
            {
                return true;
            }
            switch (ConnectionType)
            {
                case WallJoinType.L:
                case WallJoinType.LI:
                case WallJoinType.T:
                case WallJoinType.V:
                case WallJoinType.VI:
                    return false;
                default:
                    return true;
            }
        }
    }
}
