using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The kinds of frame members (<see cref="StudType"/>) by group, and their names as the
    /// settings show them.
    /// </summary>
    public static class StudTypeUtilities
    {
        private static readonly Dictionary<StudType, string> Names = new Dictionary<StudType, string>
        {
            { StudType.BottomStud, "Bottom Plate" },
            { StudType.TopStud, "Top Plate" },
            { StudType.WallEndStud, "Frame End" },
            { StudType.VerticalStud, "Stud" },
            { StudType.KingStud, "King Stud" },
            { StudType.TrimmerStud, "Trimmer" },
            { StudType.TopTrimmerStud, "Top Trimmer" },
            { StudType.BottomTrimmerStud, "Bottom Trimmer" },
            { StudType.TopCrippleStud, "Top Cripple" },
            { StudType.BottomCripleStud, "Bottom Cripple" },
            { StudType.SillStud, "Sill" },
            { StudType.HeaderStud, "Header" },
            { StudType.TJoinStud, "T Join" },
            { StudType.RidgeStud, "Ridge" },
            { StudType.NoggingStud, "Nogging" },
            { StudType.NoggingStud2, "Nogging" },
            { StudType.BracingStud, "Bracing" },
            { StudType.BracingGroupStud, "Bracing Group" },
            { StudType.VJoinStud, "V Join" },
            { StudType.BlockStud, "Block" },
            { StudType.HorAdditionalElementStud, "Additional Horizontal Element" },
            { StudType.VerAdditionalElementStud, "Additional Vertical Element" },
            { StudType.VerAdditionalElementSupportStud, "Support Stud" },
            { StudType.AdditionalVerticalBlock, "Additional Vertical Block" },
            { StudType.VerticalBlockStud, "Vertical Block" },
            { StudType.VerHoleElement, "Holes" },
            { StudType.DetailsOnHorizontal, "Details On Plates" },
            { StudType.DetailsOnVerticalFace, "Details On Vertical Face" },
            { StudType.DetailsOnStud, "Details On Studs" },
            { StudType.VerticalNoggingStud, "Vertical Nogging" },
            { StudType.VerticalFreeNoggingStud, "Vertical Free Nogging" },
            { StudType.HeaderFrameBottom, "Header Frame Bottom" },
            { StudType.HeaderFrameStud, "Header Frame Stud" },
            { StudType.TopSupportHeaderStud, "Top Support Header" },
            { StudType.TopCover, "Top Cover" },
            { StudType.BottomPad, "Bottom Pad" },
            { StudType.TopCrippleRidgeStud, "Top Cripple Ridge" },
            { StudType.SillFrameStud, "Sill Frame Stud" },
            { StudType.SillFrameBottom, "Sill Frame Bottom" },
            { StudType.WallStartSegmentStud, "Frame Start Segment" },
            { StudType.WallEndSegmentStud, "Frame End Segment" },
        };

        /// <summary>
        /// The name of the member kind as the settings show it ("enumStudType" + kind, in the
        /// host's wording); the sloped and flat plate tabs ("SlopedPlate", "NonSlopedPlate") say
        /// so, and battens, sidings and logs name their noggings after themselves.
        /// </summary>
        public static string GetEnumName(StudType st, ConfigurationType ct, StructuralMaterialType mt, string tabTag = "")
        {
            Names.TryGetValue(st, out string name);
            if (name == null)
            {
                name = st.ToString();
            }

            if (IsHorizontalNogging(st) || IsVerticalNogging(st))
            {
                string noggingOf = ct == ConfigurationType.Batting ? "Batten "
                    : ct == ConfigurationType.WoodLog ? "Log "
                    : ct == ConfigurationType.Siding || ct == ConfigurationType.VerticalSiding ? "Siding "
                    : string.Empty;
                name = noggingOf + name;
            }

            string key = "enumStudType" + st;
            if (tabTag == "SlopedPlate")
            {
                key += "Sloped";
                name = "Sloped " + name;
            }
            else if (tabTag == "NonSlopedPlate")
            {
                key += "NonSloped";
                name = "Flat " + name;
            }

            if (mt == StructuralMaterialType.Steel && st == StudType.VerticalStud)
            {
                key += "Steel";
            }

            return FramingLocalizationUtils.GetString(key, name);
        }

        /// <summary>
        /// Horizontal noggings (either row).
        /// </summary>
        public static bool IsHorizontalNogging(this StudType st)
        {
            return st == StudType.NoggingStud || st == StudType.NoggingStud2;
        }

        /// <summary>
        /// The members that an opening is framed with: kings, trimmers, cripples, headers, sills
        /// and their frames.
        /// </summary>
        public static bool IsOpeningElement(this StudType st)
        {
            switch (st)
            {
                case StudType.KingStud:
                case StudType.TrimmerStud:
                case StudType.TopTrimmerStud:
                case StudType.BottomTrimmerStud:
                case StudType.TopCrippleStud:
                case StudType.BottomCripleStud:
                case StudType.TopCrippleRidgeStud:
                case StudType.SillStud:
                case StudType.HeaderStud:
                case StudType.TopSupportHeaderStud:
                case StudType.HeaderFrameStud:
                case StudType.HeaderFrameBottom:
                case StudType.SillFrameStud:
                case StudType.SillFrameBottom:
                case StudType.PreassembledOpening:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Vertical noggings: between frame members or free.
        /// </summary>
        public static bool IsVerticalNogging(StudType st)
        {
            return st == StudType.VerticalNoggingStud || st == StudType.VerticalFreeNoggingStud;
        }

        /// <summary>
        /// Vertical noggings between frame members only.
        /// </summary>
        public static bool IsVerticalNoggingSingle(StudType st)
        {
            return st == StudType.VerticalNoggingStud;
        }

        public static bool IsTopBottomCripplesAntTrimmers(this StudType st)
        {
            return st == StudType.TopCrippleStud || st == StudType.BottomCripleStud
                   || st == StudType.TopTrimmerStud || st == StudType.BottomTrimmerStud;
        }

        public static bool IsTopBottomCripples(this StudType st)
        {
            return st == StudType.TopCrippleStud || st == StudType.BottomCripleStud;
        }

        public static bool IsTopBottomTrimmers(this StudType st)
        {
            return st == StudType.TopTrimmerStud || st == StudType.BottomTrimmerStud;
        }

        public static bool IsKingTrimmer(this StudType st)
        {
            return st == StudType.KingStud || st == StudType.TrimmerStud;
        }

        public static bool IsTopSupportHeader(this StudType st)
        {
            return st == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// The horizontal members over an opening: its header, the bottom of its header frame and
        /// its top support header.
        /// </summary>
        public static bool IsHeaderLikeStud(this StudType st)
        {
            return st == StudType.HeaderStud || st == StudType.HeaderFrameBottom || st == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// The horizontal members under an opening: its sill and the bottom of its sill frame.
        /// </summary>
        public static bool IsSillLikeStud(this StudType st)
        {
            return st == StudType.SillStud || st == StudType.SillFrameBottom;
        }

        public static bool IsTopCoverOrBottomPad(this StudType st)
        {
            return st == StudType.TopCover || st == StudType.BottomPad;
        }

        /// <summary>
        /// The plate that a top cover or bottom pad lies on: the top plate or the bottom plate.
        /// </summary>
        public static StudType GetTopBottomPlateFromPadCover(this StudType st)
        {
            return st == StudType.TopCover ? StudType.TopStud : st == StudType.BottomPad ? StudType.BottomStud : st;
        }

        public static bool IsBottomPlateOrBottomPad(StudType st)
        {
            return st == StudType.BottomStud || st == StudType.BottomPad;
        }

        public static bool IsTopOrBottomPlate(StudType st)
        {
            return st == StudType.TopStud || st == StudType.BottomStud;
        }

        public static bool IsTopBottomPlate(StudType st)
        {
            return IsTopOrBottomPlate(st);
        }

        /// <summary>
        /// The opening's verticals (kings and trimmers), which the members that meet them are
        /// trimmed to.
        /// </summary>
        public static bool IsStudTypeValidForRotateElementsLikeKings(StudType st)
        {
            return st == StudType.KingStud || st == StudType.TrimmerStud
                   || st == StudType.TopTrimmerStud || st == StudType.BottomTrimmerStud;
        }

        /// <summary>
        /// A plate (or cover, pad) meeting a frame end or stud, or a header or sill meeting a king
        /// or trimmer: the horizontal member is trimmed to the vertical one.
        /// </summary>
        public static bool IsStudTypeValidForTopBottomPlateAndOpeningRecalculation(StudType horizontal, StudType vertical)
        {
            bool plate = IsTopOrBottomPlate(horizontal) || IsTopCoverOrBottomPad(horizontal);
            bool frameVertical = vertical == StudType.WallEndStud || vertical == StudType.WallEndLEnd
                                 || vertical == StudType.WallEndFEnd || vertical == StudType.WallStartSegmentStud
                                 || vertical == StudType.WallEndSegmentStud;
            bool openingHorizontal = horizontal == StudType.HeaderStud || horizontal == StudType.SillStud
                                     || horizontal == StudType.TopSupportHeaderStud;
            return (plate && frameVertical)
                   || (openingHorizontal && IsStudTypeValidForRotateElementsLikeKings(vertical));
        }

        /// <summary>
        /// A top plate (or cover) meeting a ridge stud.
        /// </summary>
        public static bool IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(StudType horizontal, StudType vertical)
        {
            return (horizontal == StudType.TopStud || horizontal == StudType.TopCover)
                   && (vertical == StudType.RidgeStud || vertical == StudType.TopCrippleRidgeStud);
        }
    }
}
