/*
 * Resolves stored references to framing family types against a BeamTypesCahce and writes the
 * results back through CheckTypeUtils. The single-type lookup first tries the given structural
 * material, then every material key in the cache, and finally a match by family name; a name match
 * is recorded as not found in the current project. The IsAllLayeredTypesValid overloads skip the
 * material sweep and return false when any item needed the name fallback. The remaining
 * FindAndSetType overloads walk configuration objects and feed their type infos into these checks.
 * Most methods swallow exceptions and carry on.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class TypesChecker
    {
        /// <summary>
        /// Passed to every lookup; only the first two steps of the public single-type
        /// FindAndSetType can bypass it, through useFilter.
        /// </summary>
        private readonly TypesFilter _typesFilter;
        public TypesChecker(TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
        }

        /// <summary>
        /// Returns null without touching the descriptor when beamCache is null, and returns
        /// whatever was found so far if an exception occurs.
        /// </summary>
        public FamilySymbol FindAndSetType(BeamTypesCahce beamCache,
            StructuralMaterialType materialType,
            CommonTypeInfoBase commonTypeInfo, bool useFilter = true)
        {
            FamilySymbol foundFs = null;
            try
            {
                if (beamCache != null)

                {
                    // Each failed attempt still calls CheckTypeUtils.SetType with null, which
                    // stores an OriginallyNotFoundInProject record, so a miss in every step
                    // rebuilds that record several times.
                    foundFs = FindAndSetType(commonTypeInfo, beamCache, materialType,useFilter);

                    if (foundFs == null && beamCache.TypeUniqueIdToSymbolDataMapp != null)
                    {
                        // Materials are tried in the dictionary's enumeration order and the first
                        // hit wins; materialType itself is tried again if it is a key.
                        foreach (StructuralMaterialType s in beamCache.TypeUniqueIdToSymbolDataMapp.Keys)
                        {
                            foundFs = FindAndSetType(commonTypeInfo, beamCache, s, useFilter);
                            if (foundFs != null) break;
                        }
                    }
                    //Название фалимии могло быть изменено в ходе разработки, поэтому попробуем найти семейство по его имени
                    if (foundFs == null)
                    {
                        // The name fallback uses the original materialType and always applies
                        // _typesFilter, whatever useFilter says.
                        foundFs = beamCache.FindTypeByFamilyName(commonTypeInfo, materialType, _typesFilter);
                        // Passing false makes SetType mark a found symbol as coming from outside
                        // the current project and add an OriginallyNotFoundInProject record.
                        CheckTypeUtils.SetType(commonTypeInfo, foundFs, false);
                    }
                }
            }
            catch { }
            return foundFs;
        }

        /// <summary>
        /// The validity result is discarded; the only effect is the write-back of name-fallback
        /// matches onto the connection's items.
        /// </summary>
        public void FindAndSetType(FrameConfigurationInfo configuration, RotatableConnectionBase commonTypeInfo,
            BeamTypesCahce beamCache,
            StructuralMaterialType materialType)
        {
            try
            {
                IsAllLayeredTypesValid(commonTypeInfo.CustomConnection.Definition.Items, beamCache, materialType);

            }
            catch { }
        }

        /// <summary>
        /// Makes one attempt with one material. useFilter false passes a null filter, and the
        /// result, null or not, is always written back, so a hit sets the found-in-project flag to
        /// true.
        /// </summary>
        private FamilySymbol FindAndSetType(CommonTypeInfoBase commonTypeInfo,
            BeamTypesCahce beamCache, StructuralMaterialType materialType,
            bool useFilter = true)
        {
            FamilySymbol foundFs = null;
            try
            {
                if (beamCache != null)
                {
                    if (useFilter)
                    {
                        foundFs = beamCache.FindType(commonTypeInfo, materialType, _typesFilter);
                    }
                    else
                    {
                        foundFs = beamCache.FindType(commonTypeInfo, materialType, null);
                    }
                    CheckTypeUtils.SetType(commonTypeInfo, foundFs);
                }
            }
            catch { }
            return foundFs;

        }




        /// <summary>
        /// Each side is checked only when its item list exists, so a missing side counts as valid,
        /// and the right side is skipped when checkRight is false. Results are combined with AND:
        /// left false and right true gives false. An exception gives false.
        /// </summary>
        public bool IsAllLayeredTypesValid(CustomTrimmerType customTrimmerType,
            BeamTypesCahce beamCache,
            StructuralMaterialType materialType, bool checkRight = true)
        {
            var ret = true;
            try
            {
                if ((customTrimmerType?.CustomTypeLeft?.Definition?.Items) != null)
                {
                    ret = IsAllLayeredTypesValid(
                        customTrimmerType.CustomTypeLeft.Definition.Items, beamCache, materialType);
                }

                if ((customTrimmerType?.CustomTypeRight?.Definition?.Items) != null)
                {
                    if (checkRight)
                    {
                        ret &= IsAllLayeredTypesValid(
                            customTrimmerType.CustomTypeRight.Definition.Items, beamCache, materialType);
                    }
                }



            }
            catch
            {
                ret = false;
            }

            return ret;

        }

        /// <summary>
        /// Primary matches are not written back here; only misses are, through the name fallback
        /// with foundInCurrentProject false. An empty collection yields true, and a null one throws
        /// and yields false. A null beamCache makes each item throw inside the inner try, so the
        /// result stays true.
        /// </summary>
        public bool IsAllLayeredTypesValid(ICollection<CustomJoinItemWithType> layeredTypes,
            BeamTypesCahce beamCache,
            StructuralMaterialType materialType)
        {
            var ret = true;
            try
            {
                foreach (var ltd in layeredTypes)
                {
                    try
                    {
                        var foundFs = beamCache.FindType(ltd.TypeDefinition, materialType, _typesFilter);

                        if (foundFs == null)
                        {
                            ret = false;
                            //Название фалимии могло быть изменено в ходе разработки, поэтому попробуем найти семейство по его имени
                            foundFs = beamCache.FindTypeByFamilyName(ltd.TypeDefinition, materialType, _typesFilter);
                            CheckTypeUtils.SetType(ltd.TypeDefinition, foundFs, false);
                        }

                    }
                    catch { }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }


        public bool IsAllLayeredTypesValid(ICollection<ItemInJoinVm> layeredTypes,
            BeamTypesCahce beamCache,
            StructuralMaterialType materialType)
        {
            var ret = true;
            try
            {
                foreach (var ltd in layeredTypes)
                {
                    try
                    {
                        // A null item or missing TypeDefinition counts as invalid and is skipped
                        // rather than looked up.
                        if (ltd == null || ltd.TypeDefinition == null)
                        {
                            ret = false;
                            continue;
                        }

                        var foundFs = beamCache.FindType(ltd.TypeDefinition, materialType, _typesFilter);

                        if (foundFs == null)
                        {
                            ret = false;
                            //Название фалимии могло быть изменено в ходе разработки, поэтому попробуем найти семейство по его имени
                            foundFs = beamCache.FindTypeByFamilyName(ltd.TypeDefinition, materialType, _typesFilter);
                            CheckTypeUtils.SetType(ltd.TypeDefinition, foundFs, false);
                        }

                    }
                    catch { }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Unlike the other list checks, the fallback is recorded with foundInCurrentProject left
        /// at true, so a successful name match stores no OriginallyNotFoundInProject record; a
        /// failed one still does.
        /// </summary>
        public bool IsAllLayeredTypesValid<T>(List<T> layeredTypes, BeamTypesCahce beamCache,
            StructuralMaterialType materialType) where T : SerializedType
        {
            var ret = true;
            try
            {
                foreach (var ltd in layeredTypes)
                {
                    try
                    {
                        var foundFs = beamCache.FindType(ltd, materialType, _typesFilter);

                        if (foundFs == null)
                        {
                            ret = false;
                            foundFs = beamCache.FindTypeByFamilyName(ltd, materialType, _typesFilter);
                            CheckTypeUtils.SetType(ltd, foundFs);
                        }

                    }
                    catch { }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Serves callers that hold the type reference in three separate fields. isAllTypesValid is
        /// only ever set to false, so it should start as true and can collect results over several
        /// calls.
        /// </summary>
        public void CheckType(BeamTypesCahce materialTypes, StructuralMaterialType mt,
            ref string TypeUID, ref string TypeFamilyName, ref string TypeName, ref bool isAllTypesValid)
        {
            try
            {
                FamilySymbol fs;
                // In this mode a hit refreshes the names, while a miss leaves every ref unchanged,
                // with no name fallback and no change to isAllTypesValid.
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    fs = materialTypes.FindType(TypeUID, TypeFamilyName, TypeName, mt, _typesFilter);
                    if (fs != null)
                    {
                        TypeFamilyName = fs.Family.Name;
                        TypeName = fs.Name;
                    }
                }
                else
                {
                    fs = materialTypes.FindType(TypeUID, TypeFamilyName, TypeName, mt, _typesFilter);
                    if (fs != null)
                    {
                        TypeUID = fs.UniqueId;
                    }
                    else
                    {
                        //Название фалимии могло быть изменено в ходе разработки, поэтому попробуем найти семейство по его имени
                        fs = materialTypes.FindTypeByFamilyName(TypeFamilyName, mt, _typesFilter);
                        if (fs != null)
                        {
                            TypeUID = fs.UniqueId;
                        }
                        // The flag drops even when the name fallback finds a type, because the
                        // stored reference itself no longer resolved.
                        isAllTypesValid = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The configuration object itself is resolved as a type info first, then each entry of
        /// AdditionalTabs.
        /// </summary>
        public void FindAndSetType(VerticalHolesInfo detailsConfiguration, BeamTypesCahce beamCacheFaceBased, StructuralMaterialType materialType)
        {
            try
            {
                if (detailsConfiguration != null)
                {
                    FindAndSetType(beamCacheFaceBased, materialType, detailsConfiguration);
                    if (detailsConfiguration.AdditionalTabs != null)
                    {
                        foreach (var svi in detailsConfiguration.AdditionalTabs)
                        {
                            FindAndSetType(beamCacheFaceBased, materialType, svi);
                        }
                    }
                }
            }
            catch { }
        }

        public void FindAndSetType(AdditionalDetails additionalDetails, BeamTypesCahce beamCacheFaceBased, StructuralMaterialType materialType)
        {
            try
            {
                if (additionalDetails?.AdditionalTabs != null)
                {
                    foreach (var svi in additionalDetails.AdditionalTabs)
                    {
                        FindAndSetType(beamCacheFaceBased, materialType, svi.TypeInfo);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// One try surrounds all seven blocks, so an exception on one skips the blocks after it. A
        /// missing settings object or ridge passes null.
        /// </summary>
        public void FindAndSetType(FrameRidgeSettings ridgeSettings, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            try
            {
                FindAndSetType(ridgeSettings?.SteppedTopPlateRidge?.Block, beamCache, materialType);
                FindAndSetType(ridgeSettings?.SimpleTopPlateRidge?.Block, beamCache, materialType);
                FindAndSetType(ridgeSettings?.CrippleTopPlateRidge?.Block, beamCache, materialType);

                FindAndSetType(ridgeSettings?.SteppedBottomPlateRidge?.Block, beamCache, materialType);
                FindAndSetType(ridgeSettings?.SimpleBottomPlateRidge?.Block, beamCache, materialType);
                FindAndSetType(ridgeSettings?.CrippledBottomPlateRidge?.Block, beamCache, materialType);

                FindAndSetType(ridgeSettings?.MiddleStudRidge?.Block, beamCache, materialType);
            }
            catch { }
        }

        /// <summary>
        /// As in the connection overload above, the result of the item check is dropped and
        /// exceptions are swallowed.
        /// </summary>
        public void FindAndSetType(CustomConnectionBase customConnection,
                    BeamTypesCahce beamCache,
                    StructuralMaterialType materialType)
        {
            try
            {
                try
                {
                    IsAllLayeredTypesValid(customConnection.Definition.Items, beamCache, materialType);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Same cascade as the public single-type FindAndSetType, except that the first two steps
        /// always use _typesFilter.
        /// </summary>
        private FamilySymbol FindAndSetType(BeamTypesCahce beamCache,
            StructuralMaterialType materialType,
            CommonTypeInfoBase commonTypeInfo)
        {
            FamilySymbol foundFs = null;
            try
            {
                if (beamCache != null)
                {
                    foundFs = FindAndSetType(commonTypeInfo, beamCache, materialType, true);

                    if (foundFs == null && beamCache.TypeUniqueIdToSymbolDataMapp != null)
                    {
                        foreach (StructuralMaterialType s in beamCache.TypeUniqueIdToSymbolDataMapp.Keys)
                        {
                            foundFs = FindAndSetType(commonTypeInfo, beamCache, s, true);
                            if (foundFs != null) break;
                        }
                    }
                    //Название фалимии могло быть изменено в ходе разработки, поэтому попробуем найти семейство по его имени
                    if (foundFs == null)
                    {
                        foundFs = beamCache.FindTypeByFamilyName(commonTypeInfo, materialType, _typesFilter);
                        CheckTypeUtils.SetType(commonTypeInfo, foundFs, false);
                    }
                }
            }
            catch { }
            return foundFs;
        }

    }
}
