/*
 * Extension helpers for BraceAddPossiton values. They check whether a value is a side position,
 * pick the localized caption for each value, decide which values a user interface may offer for a
 * stud type, copy the side from creation data onto a beam, and choose the row number stored on an
 * element. Captions and interface checks depend on the StudType passed in, so the same value can
 * read or behave differently for bracing group studs and plain bracing studs.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace {
    public static class BraceAddPossitonUtils {
        public static bool IsExternalInternal(this BraceAddPossiton enu) {
            return enu == BraceAddPossiton.ToExternalSide || enu == BraceAddPossiton.ToInternalSide;
        }

        /// <summary>
        /// studType defaults to INVALID, so the two centered values get their "Center" captions
        /// unless the caller passes BracingGroupStud. Any value not listed gets a fixed
        /// untranslated text.
        /// </summary>
        public static string GetCaption(this BraceAddPossiton enu, StudType studType = StudType.INVALID) {
            switch (enu) {
                case BraceAddPossiton.ToCenter:
                    if (studType == StudType.BracingGroupStud) {
                        return FramingLocalizationUtils.GetString("globalCaptionOneCentered");
                    }
                    return FramingLocalizationUtils.GetString("globalCaptionCenterCentered");
                case BraceAddPossiton.ToExternalSide:
                    return FramingLocalizationUtils.GetString("globalCaptionExternal");
                case BraceAddPossiton.ToInternalSide:
                    return FramingLocalizationUtils.GetString("globalCaptionInternal");
                case BraceAddPossiton.ToCenterSided:
                    if (studType == StudType.BracingGroupStud) {
                        return FramingLocalizationUtils.GetString("globalCaptionTwoSided");
                    }
                    return FramingLocalizationUtils.GetString("globalCaptionCenterSided");
                default:
                    return "-- No Translation --";
            }
        }

        /// <summary>
        /// ToCenter is never offered. For BracingStud, ToCenterSided is also left out. The external
        /// and internal sides stay valid for every stud type.
        /// </summary>
        public static bool IsValidForUserInterface(this BraceAddPossiton enu, StudType studType) {
            var res = enu != BraceAddPossiton.ToCenter;
            if (studType == StudType.BracingStud) {
                res = enu != BraceAddPossiton.ToCenter && enu != BraceAddPossiton.ToCenterSided;
            }
            return res;
        }

        /// <summary>
        /// Reads AddToSide from the creation data and applies it through the SetSide overload that
        /// takes a position.
        /// </summary>
        internal static void SetSide(this FamilyInstance beam, AdditionalVerticalInfo createData) {
            BraceAddPossiton pos   = createData.AddToSide;
            beam.SetSide(pos);
        }

        /// <summary>
        /// Non-row elements always get 0. A row holding a single centered element also gets 0: for
        /// example isRow true, totalRowElementCount 1 and ToCenterSided give 0, while a count of 2
        /// stores rowNumber.
        /// </summary>
        public static void SetRowNumber(this Element element, bool isRow, int rowNumber,
                                              BraceAddPossiton addPosition, int totalRowElementCount) {
            if (isRow) {
                if (totalRowElementCount == 1 && 
                    (addPosition == BraceAddPossiton.ToCenter || addPosition == BraceAddPossiton.ToCenterSided)) {
                    element.SetRowNumber(0);
                } else {
                    element.SetRowNumber(rowNumber);
                }
            } else {
                element.SetRowNumber(0);
            }
        }
    }
}
