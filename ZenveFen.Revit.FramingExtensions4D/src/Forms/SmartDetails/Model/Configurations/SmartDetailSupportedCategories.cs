/*
 * Holds the static tables that decide which Revit categories can host smart details or serve as
 * details, and maps categories to and from their localized captions. Two host sets are kept, and
 * the active one is chosen on every call from the tool type in SmartDetailsGlobalSettings: the
 * wider set applies for MEP hangers. Element-level checks start from the category result and then
 * apply geometric rules for parts, by inspecting their host wall, floor or roof, and for roofs, by
 * counting faces. The public dictionaries are mutable static state shared by every caller,
 * including the connection-type converter, which reverses a caption through
 * GetBuiltInCategoryFromName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// Класс содержит элементы списка детали
    /// </summary>
    public static class SmartDetailSupportedCategories
    {
        public static bool EnableMepFittings = false;

        /// <summary>
        /// Categories accepted as detail elements. IsSuppordedDetail checks only the keys; the
        /// SelectCategory values name the matching entry, and fabrication hangers map to the
        /// FabricationDuctwork member.
        /// </summary>
        public static Dictionary<BuiltInCategory ,SelectCategory> DetailCategoryToNameMap = new Dictionary<BuiltInCategory, SelectCategory>()
        {
            { BuiltInCategory.OST_StructuralFraming, SelectCategory.structuralframing },
             { BuiltInCategory.OST_StructConnections,SelectCategory.structuralconnections },
            { BuiltInCategory.OST_GenericModel, SelectCategory.genericmodel },
            { BuiltInCategory.OST_MechanicalEquipment, SelectCategory.MechanicalEquipment },
            { BuiltInCategory.OST_ElectricalEquipment, SelectCategory.ElectricalEquipment },
             { BuiltInCategory.OST_DuctAccessory, SelectCategory.DuctAccesories },
             { BuiltInCategory.OST_PipeAccessory, SelectCategory.PipeAccesories },
                       {BuiltInCategory.OST_CableTrayFitting, SelectCategory.CableTrayFitting},
                            { BuiltInCategory.OST_ConduitFitting, SelectCategory.ConduitFitting },
                           
                 { BuiltInCategory.OST_DuctFitting, SelectCategory.DuctFitting },
                           { BuiltInCategory.OST_PipeFitting, SelectCategory.PipeFitting },
                         { BuiltInCategory.OST_FabricationHangers, SelectCategory.FabricationDuctwork }
        };

        /// <summary>
        /// Captions are read from localization once, during static initialization. Reverse lookups
        /// compare against exactly these strings, so a caption produced under another language
        /// resolves to INVALID.
        /// </summary>
        public static Dictionary<BuiltInCategory, string> HostCategoryToNameMapFull = new Dictionary<BuiltInCategory, string>()
        {
            { BuiltInCategory.OST_Walls, Ac.Mui.Localization.GetString("globalCaptionWalls") },
            { BuiltInCategory.OST_Parts, Ac.Mui.Localization.GetString("globalCaptionParts") },
            { BuiltInCategory.OST_StructuralFraming, Ac.Mui.Localization.GetString("globalCaptionStructuralFraming") },
            { BuiltInCategory.OST_GenericModel, Ac.Mui.Localization.GetString("globalCaptionLineBasedGenericModel") },
             { BuiltInCategory.OST_CurtainWallPanels, Ac.Mui.Localization.GetString("globalCaptionCurtainPanels") },
           { BuiltInCategory.OST_StructuralColumns, Ac.Mui.Localization.GetString("globalCaptionStructuralColumns") },
             { BuiltInCategory.OST_StructuralFoundation, Ac.Mui.Localization.GetString("globalCaptionStructuralFoundations") },
            { BuiltInCategory.OST_Floors, Ac.Mui.Localization.GetString("globalCaptionFloors")},
            { BuiltInCategory.OST_Roofs, Ac.Mui.Localization.GetString("globalCaptionRoofs")},
            { BuiltInCategory.OST_DuctCurves, Ac.Mui.Localization.GetString("globalCaptionDucts") },
            { BuiltInCategory.OST_PipeCurves, Ac.Mui.Localization.GetString("globalCaptionPipes") },
            { BuiltInCategory.OST_CableTray, Ac.Mui.Localization.GetString("globalCaptionCableTrays") },
            { BuiltInCategory.OST_Conduit, Ac.Mui.Localization.GetString("globalCaptionConduits") },
            { BuiltInCategory.OST_CableTrayFitting,Ac.Mui.Localization.GetString("globalCaptionCableTrayFittings")},
            { BuiltInCategory.OST_ConduitFitting, Ac.Mui.Localization.GetString("globalCaptionConduitFittings") },
            { BuiltInCategory.OST_DuctFitting, Ac.Mui.Localization.GetString("globalCaptionDuctFittings") },
            { BuiltInCategory.OST_PipeFitting, Ac.Mui.Localization.GetString("globalCaptionPipeFittings") },
            { BuiltInCategory.OST_FabricationDuctwork, Ac.Mui.Localization.GetString("globalCaptionFabricationDuctwork") },
            { BuiltInCategory.OST_FabricationPipework, Ac.Mui.Localization.GetString("globalCaptionFabricationPipework") },
            {  BuiltInCategory.OST_FabricationContainment, Ac.Mui.Localization.GetString("globalCaptionFabricationContainment") },
        };


        /// <summary>
        /// The host set used when the tool type is not MEP hangers: building and structural
        /// categories only.
        /// </summary>
        private static readonly HashSet<BuiltInCategory> StandartSmartDetailsSupportedCategories = new HashSet<BuiltInCategory>()
            {
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Parts,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_GenericModel,
                BuiltInCategory.OST_CurtainWallPanels,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFoundation,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Roofs,
            };
        /// <summary>
        /// The host set used for MEP hangers. It is the standard set plus MEP curve and fabrication
        /// categories, and it is also the source of the gravity-point category list regardless of
        /// tool type.
        /// </summary>
        private static readonly HashSet<BuiltInCategory> FullSmartDetailsSupportedCategories = new HashSet<BuiltInCategory>()
            {
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Parts,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_GenericModel,
                BuiltInCategory.OST_CurtainWallPanels,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFoundation,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Roofs,
                BuiltInCategory.OST_DuctCurves,
                BuiltInCategory.OST_PipeCurves,
                BuiltInCategory.OST_CableTray,
                BuiltInCategory.OST_Conduit,
                 BuiltInCategory.OST_FabricationDuctwork,
                  BuiltInCategory.OST_FabricationPipework,
                    BuiltInCategory.OST_FabricationContainment,
                     BuiltInCategory.OST_FabricationContainment,
            };

        /// <summary>
        /// Maps each MEP host to the fitting category paired with it. The three fabrication hosts
        /// all map to duct fittings.
        /// </summary>
        public static Dictionary<BuiltInCategory, BuiltInCategory> MepHostToAvailableMepFittings = new Dictionary<BuiltInCategory, BuiltInCategory>()
        {
            // 1st Bim Standarts

            // Trays
            {BuiltInCategory.OST_CableTray, BuiltInCategory.OST_CableTrayFitting},
            {BuiltInCategory.OST_Conduit, BuiltInCategory.OST_ConduitFitting}  ,
            {BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctFitting},
             {BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting},
            {BuiltInCategory.OST_FabricationDuctwork, BuiltInCategory.OST_DuctFitting},
            {BuiltInCategory .OST_FabricationPipework, BuiltInCategory.OST_DuctFitting      },
            { BuiltInCategory.OST_FabricationContainment ,  BuiltInCategory.OST_DuctFitting   }
        };
        /// <summary>Part types that are allowed to set end point rule on.</summary>
        private static readonly List<PartType> ValidFittingsPartTypes = new List<PartType>(new[]
        {
            PartType.Tee,
            PartType.Transition,
            PartType.Elbow
        });

        public static HashSet<BuiltInCategory> GetSmartDetailBasedToolSupportedHostCategories()
        {
            // Evaluated on every call, so callers see the other set as soon as the tool type
            // changes.
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                return FullSmartDetailsSupportedCategories;
            }

            return StandartSmartDetailsSupportedCategories;
        }

        public static bool IfFabricationParts(BuiltInCategory bic)
        {
            // True only for the three fabrication categories; fabrication hangers are not
            // included.
            return (bic == BuiltInCategory.OST_FabricationDuctwork ||
                    bic == BuiltInCategory.OST_FabricationPipework ||
                    bic == BuiltInCategory.OST_FabricationContainment);
        }


        public static bool IsMep(this BuiltInCategory bic)
        {
            // Both hosts and their fitting categories count as MEP. For example, OST_PipeFitting
            // is true because it appears as a value.
            return MepHostToAvailableMepFittings.ContainsKey(bic) || MepHostToAvailableMepFittings.Values.Contains(bic);
        }

        public static bool IsFamilyBasedCategory(this BuiltInCategory bic)
        {
            // All three listed categories are in both host sets, so the result is true exactly for
            // framing, generic model and columns, whichever tool type is active.
            return IsCategorySupported(bic) && (bic == BuiltInCategory.OST_StructuralFraming ||
                                                bic == BuiltInCategory.OST_GenericModel ||
                                                bic == BuiltInCategory.OST_StructuralColumns);
        }

        public static BuiltInCategory GetFittingCategoryFromMepCategory(string hostCatagory)
        {
            // Takes a caption rather than a category. For example, the ducts caption gives
            // OST_DuctCurves and then OST_DuctFitting, while a fitting's own caption is not a key
            // and gives INVALID.
            var catEnum = GetBuiltInCategoryFromName(hostCatagory);
            if (MepHostToAvailableMepFittings.ContainsKey(catEnum))
            {
                return MepHostToAvailableMepFittings[catEnum];
            }

            return BuiltInCategory.INVALID;
        }

        /// <summary>Returns true if <see cref="PartType"/> is Transition, Tee or Elbow.</summary>
        public static bool IsValidFittingPartType(PartType partType)
        {
            // A linear check over the three accepted part types.
            return ValidFittingsPartTypes.Contains(partType);
        }

        public static List<int> GetAllowedDeleteUpdateGravityPointCategories()
        {
            // Built from the full set even when the standard set is active, so MEP categories are
            // always included.
            return FullSmartDetailsSupportedCategories.Select(x => (int)x).ToList();
        }

        /// <summary>
        /// Detail category name for ruleset visualization
        /// </summary>
        public static bool IsSuppordedDetail(BuiltInCategory bic)
        {
           // Looks only at detail categories; host categories are checked through
           // IsCategorySupported.
           return DetailCategoryToNameMap.ContainsKey(bic);
        }


        public static bool IsSuppordedDetail(Element detail)
        {
            // Null or deleted elements are reported as unsupported instead of throwing.
            if (detail != null && detail.IsValidObject)
            {
                BuiltInCategory bic = detail.Category.GetBuiltInCategory();
              return  IsSuppordedDetail(bic);
            }
            return false;
        }

        public static bool IsCategorySupported(Element host)
        {
            if (host is null || !host.IsValidObject)
            {
                return false;
            }

            // The category-level answer is the starting point, which the part and roof checks
            // below may replace or narrow.
            var bic = host.Category.GetBuiltInCategory();
            var isSupported = IsCategorySupported(bic);

            if (host.IsElementOfCategory(BuiltInCategory.OST_Parts))
            {
                // For parts, the result is replaced by the host check, so a part's support depends
                // entirely on what it was made from.
                isSupported = IsPartSupportedForDetails(host);
            }

            if (host is RoofBase roof)
            {
                // For roofs, the geometric check is combined with the category result using AND,
                // so it can only turn a supported roof into an unsupported one.
                isSupported = IsRoofSupportedForDetailsHost(roof, isSupported);
            }

            return isSupported;
        }

        public static bool IsRoofSupportedForDetailsHost(RoofBase host, bool isSupported)
        {
            // A roof passes only when the returned face collection has at most one entry. For
            // example, a size of 2 makes it unsupported.
            isSupported = isSupported && host.GetTopOrBottomFaces(true).Size <= 1;
            return isSupported;
        }


        public static BuiltInCategory GetBuiltInCategoryFromName(this string name)
        {
            // A linear scan using ordinal, case-sensitive string equality; the first matching pair
            // in enumeration order is returned.
            foreach (var categoryPair in HostCategoryToNameMapFull)
            {
                if (categoryPair.Value == name)
                {
                    return categoryPair.Key;
                }
            }

            // INVALID stands for an unknown caption, and callers compare against it.
            return BuiltInCategory.INVALID;
        }

        public static string GetCategoryNameFromBuiltInCategory(BuiltInCategory bic)
        {
            if (HostCategoryToNameMapFull.ContainsKey(bic))
            {
                return HostCategoryToNameMapFull[bic];
            }

            // Unmapped categories give an empty string rather than null.
            return string.Empty;
        }


        public static bool IsElementCategoryMatchingCategoryName(Element element, string categoryName)
        {
            var bic = GetBuiltInCategoryFromName(categoryName);
            // An unknown caption returns false without inspecting the element.
            if (bic != BuiltInCategory.INVALID)
            {
                var res = element.IsElementOfCategory(bic);
                // A part whose category matches is accepted only if its host also qualifies, which
                // mirrors IsCategorySupported.
                if (res && element.IsElementOfCategory(BuiltInCategory.OST_Parts))
                {
                    res = IsPartSupportedForDetails(element);
                }

                return res;
            }

            return false;
        }

        /// <summary>
        /// Returns true if Part can be host for Smart Details.
        /// </summary>
        public static bool IsPartSupportedForDetails(Element element)
        {
            var part = (element as Part).GetPartsHost();

            // Wall hosts must also pass the shape check.
            if (part is Wall wall)
            {
                return IsWallSupportedForDetails(wall);
            }

            // Floors and any RoofBase host are accepted without further checks; every other host
            // is rejected.
            return part is Floor || part is RoofBase;
        }

        /// <summary>
        /// Returns true if Wall can be host for Smart Details (is Basic, straight Line).
        /// </summary>
        public static bool IsWallSupportedForDetails(Wall wall)
        {
            // Only Basic walls qualify, so curtain and stacked walls are rejected.
            if (wall != null && wall.WallType.Kind == WallKind.Basic)
            {
                var locationCurve = wall.GetLocationCurveCurveRecalculated();
                // Only straight walls qualify; arc or other curved location curves return false.
                if (locationCurve is Line)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsCategorySupported(BuiltInCategory bic)
        {
            // The answer depends on the current tool type, so the same category can be supported
            // under MEP hangers and unsupported otherwise.
            return GetSmartDetailBasedToolSupportedHostCategories().Contains(bic);
        }

        public static HashSet<int> GetAllowedHostCategoryHashSet()
        {
            // Returns integer category values as a set for quick membership checks against raw
            // category ids.
            return GetSmartDetailBasedToolSupportedHostCategories().Select(x => (int)x).ToHashSetExt();
        }
    }
}
