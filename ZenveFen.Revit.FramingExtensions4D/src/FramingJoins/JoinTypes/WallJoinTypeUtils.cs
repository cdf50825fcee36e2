using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The families of wall end joins, as the frame configuration keeps a connection for each:
    /// L corners (L, LI), V joins (V, VI and the free VFI, VFE), T joins, and the free ends F with
    /// their kinds (FTS, FTI, FS, FE, FLI, FLE, FWS, FWE).
    /// </summary>
    public static class WallJoinTypeUtils
    {
        public static bool IsLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.L || joinType == WallJoinType.LI;
        }

        public static bool IsVJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.V || joinType == WallJoinType.VI || IsFVJoin(joinType);
        }

        /// <summary>A V join whose other wall is not framed with this one (free inner or outer).</summary>
        public static bool IsFVJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.VFI || joinType == WallJoinType.VFE;
        }

        /// <summary>An L or V corner.</summary>
        public static bool IsLVJoin(this WallJoinType joinType)
        {
            return IsLJoin(joinType) || IsVJoin(joinType);
        }

        public static bool IsTJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.T;
        }

        /// <summary>A free end that butts against a T: the end stands at the other wall's side.</summary>
        public static bool IsTButt(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FTS || joinType == WallJoinType.FTI;
        }

        /// <summary>An end that is not framed together with another wall.</summary>
        public static bool IsFJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.F:
                case WallJoinType.FTS:
                case WallJoinType.FTI:
                case WallJoinType.FS:
                case WallJoinType.FE:
                case WallJoinType.FLI:
                case WallJoinType.FLE:
                case WallJoinType.FWS:
                case WallJoinType.FWE:
                case WallJoinType.FEnd:
                case WallJoinType.FSplitted:
                case WallJoinType.FFlippedStart:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A free end at an L corner, on its inner or outer side.</summary>
        public static bool IsFreeLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FLI || joinType == WallJoinType.FLE;
        }

        /// <summary>A free end where the wall was split into panels (start or end of a split).</summary>
        public static bool IsFSplittedJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FS || joinType == WallJoinType.FE || joinType == WallJoinType.FSplitted;
        }

        /// <summary>
        /// The split end of the other side: the start of a split for its end and the other way
        /// round; a split that is neither keeps its type.
        /// </summary>
        public static WallJoinType GetOppositeFSplittedJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.FS:
                    return WallJoinType.FE;
                case WallJoinType.FE:
                    return WallJoinType.FS;
                default:
                    return joinType;
            }
        }

        /// <summary>An end that meets nothing at all.</summary>
        public static bool IsTotalyFreeEnd(this WallJoinType joinType)
        {
            return joinType == WallJoinType.F;
        }

        public static bool IsAnyKindOfFreeJoin(this WallJoinType joinType)
        {
            return IsFJoin(joinType) || IsFVJoin(joinType);
        }

        /// <summary>The join types that a nogging can be limited to: ALL (no limit) and the configured ends.</summary>
        public static bool IsValidNoggingsFilter(this WallJoinType joinType)
        {
            return joinType == WallJoinType.ALL || IsLJoin(joinType) || IsVJoin(joinType) || IsTJoin(joinType) ||
                   joinType == WallJoinType.F || joinType == WallJoinType.FTS || joinType == WallJoinType.FTI ||
                   joinType == WallJoinType.FS || joinType == WallJoinType.FE || IsFreeLJoin(joinType) ||
                   joinType == WallJoinType.FWS || joinType == WallJoinType.FWE;
        }

        public static string GetCaption(this WallJoinType joinType)
        {
            return FramingLocalizationUtils.GetString("globalCaptionWallJoinType" + joinType, GetDefaultCaption(joinType));
        }

        private static string GetDefaultCaption(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.ALL: return "All";
                case WallJoinType.L: return "L corner";
                case WallJoinType.LI: return "L corner, internal";
                case WallJoinType.T: return "T join";
                case WallJoinType.V: return "V join";
                case WallJoinType.VI: return "V join, internal";
                case WallJoinType.VFI: return "Free V join, inner";
                case WallJoinType.VFE: return "Free V join, outer";
                case WallJoinType.F: return "Free end";
                case WallJoinType.FTS: return "Free end at T, start";
                case WallJoinType.FTI: return "Free end at T";
                case WallJoinType.FS: return "Free end, split start";
                case WallJoinType.FE: return "Free end, split end";
                case WallJoinType.FLI: return "Free L corner, inner";
                case WallJoinType.FLE: return "Free L corner, outer";
                case WallJoinType.FWS: return "Free end at window, start";
                case WallJoinType.FWE: return "Free end at window, end";
                default: return joinType.ToString();
            }
        }
    }
}
