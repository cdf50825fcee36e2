using ZenveFen.CommonControls.UI.ItemsSelection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The project's beam types (or face based detail types) by structural material, as the
    /// settings pages list them, and the filling of the type and material rows from them.
    /// </summary>
    public static partial class DefaultSettingsUtilities
    {
        private const string BeamTypesKey = "DefaultSettingsUtilities.BeamTypes.";
        private const string DetailTypesKey = "DefaultSettingsUtilities.DetailTypes.";

        /// <summary>
        /// The materials under which a detail type (of no material of its own) is listed.
        /// </summary>
        private static readonly StructuralMaterialType[] AllMaterials =
            (StructuralMaterialType[])Enum.GetValues(typeof(StructuralMaterialType));

        /// <summary>
        /// The types of the document by material: with makeDetails (the default) its structural
        /// framing types, each under its family's material (one of no material under wood);
        /// without, its structural connection (face based detail) types, each under every
        /// material. With useCached the list made before for the document is given again. The
        /// section sizes of framing types are kept for <see cref="Utils.FramingBeamUtils"/>.
        /// </summary>
        public static BeamTypesCahce InitMaterialClassTypes(Document doc, bool useCached = false, bool makeDetails = true)
        {
            if (doc == null)
            {
                return new BeamTypesCahce();
            }

            string key = (makeDetails ? BeamTypesKey : DetailTypesKey) + RuntimeHelpers.GetHashCode(doc);
            if (useCached)
            {
                var cached = GlobalCache.CacheManager.Get<BeamTypesCahce>(key);
                if (cached != null)
                {
                    return cached;
                }
            }

            var category = makeDetails ? BuiltInCategory.OST_StructuralFraming : BuiltInCategory.OST_StructConnections;
            var symbols = new FilteredElementCollector(doc)
                .OfCategory(category)
                .OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>()
                .OrderBy(x => x.Family?.Name)
                .ThenBy(x => x.Name)
                .ToList();

            var result = new BeamTypesCahce();
            foreach (var fs in symbols)
            {
                if (makeDetails)
                {
                    var material = fs.Family?.StructuralMaterialType ?? StructuralMaterialType.Undefined;
                    result.Add(fs, material == StructuralMaterialType.Undefined ? StructuralMaterialType.Wood : material);
                }
                else
                {
                    foreach (var material in AllMaterials)
                    {
                        result.Add(fs, material);
                    }
                }
            }

            if (makeDetails)
            {
                var sizes = new MaterialClassAndTypesCahce();
                sizes.Add(symbols);
                GlobalCache.CacheManager.Remove<MaterialClassAndTypesCahce>();
                GlobalCache.CacheManager.Get(() => sizes);
            }

            GlobalCache.CacheManager.Set(key, result);
            return result;
        }

        /// <summary>
        /// Forgets the lists made before for the document (and the kept section sizes), then makes
        /// the list of its framing types anew.
        /// </summary>
        public static BeamTypesCahce ResetThenInitMaterialClassTypes(Document doc)
        {
            if (doc != null)
            {
                GlobalCache.CacheManager.Remove(BeamTypesKey + RuntimeHelpers.GetHashCode(doc));
                GlobalCache.CacheManager.Remove(DetailTypesKey + RuntimeHelpers.GetHashCode(doc));
            }

            GlobalCache.CacheManager.Remove<MaterialClassAndTypesCahce>();
            return InitMaterialClassTypes(doc);
        }

        /// <summary>
        /// The material row: the materials that have types (and the current one), by name; it
        /// shows the current material.
        /// </summary>
        public static void FillMaterialClass(RuleParameterExtended rule, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (rule == null)
            {
                return;
            }

            var materials = (beamCache?.BeamTypesByStrMaterial.Where(x => x.Value.Count > 0).Select(x => x.Key)
                             ?? Enumerable.Empty<StructuralMaterialType>())
                .Union(new[] { materialType })
                .OrderBy(x => (int)x);
            rule.KeyValues = null;
            foreach (var material in materials)
            {
                rule.AddKeyValue(material.ToString(), material.ToString());
            }

            rule.ValueString = materialType.ToString();
        }

        /// <summary>
        /// The beam type row's choices: the types of the material that the types filter allows,
        /// by UniqueId, named "family: type". With names in familyFilter the types of the families
        /// whose names hold one of them come first, and with strict they alone are listed (an
        /// empty familyFilter lists all). The row keeps its value when the choices have it, else
        /// it takes the first. is2x4 and window2x are taken for the callers' sake; the list does
        /// not depend on them.
        /// </summary>
        public static void FillBeamTypes(Document doc, TypesFilter typesFilter, BeamTypesCahce beamCache,
            StructuralMaterialType materialType, RuleParameterExtended rule, List<string> familyFilter,
            ConfigurationType ct, bool strict, bool is2x4 = false, bool window2x = false)
        {
            if (rule == null)
            {
                return;
            }

            var types = GetTypesForRule(beamCache, materialType, typesFilter, familyFilter, strict);
            string value = rule.ValueString;
            rule.KeyValues = null;
            foreach (var fs in types)
            {
                rule.AddKeyValue(fs.UniqueId, (fs.Family?.Name ?? fs.FamilyName) + ": " + fs.Name);
            }

            if (types.Count > 0 && types.All(x => x.UniqueId != value))
            {
                value = types[0].UniqueId;
            }

            rule.ValueString = value;
        }

        /// <summary>
        /// Fills the beam type row as <see cref="FillBeamTypes"/> does and gives its combo box the
        /// same types, the row's value chosen. fillAllBeamsByMaterial lists every type of the
        /// material, with no family filter; allowMetalAndWoodPlusFilter is taken for the callers'
        /// sake.
        /// </summary>
        public static void FillBeamTypesWithFamilySymbols(Document doc, TypesFilter typesFilter, BeamTypesCahce beamCache,
            StructuralMaterialType materialType, RuleParameterExtended rule, List<string> familyFilter,
            ConfigurationType ct, bool strict, bool is2x4 = false, bool window2x = false,
            bool fillAllBeamsByMaterial = false, bool allowMetalAndWoodPlusFilter = false)
        {
            if (rule == null)
            {
                return;
            }

            if (fillAllBeamsByMaterial)
            {
                familyFilter = null;
                strict = false;
            }

            FillBeamTypes(doc, typesFilter, beamCache, materialType, rule, familyFilter, ct, strict, is2x4, window2x);
            var items = GetTypesForRule(beamCache, materialType, typesFilter, familyFilter, strict)
                .Select(fs => new ComboBoxRevitItemModel { TypeUID = fs.UniqueId, Name = fs.Name, FamilyName = fs.Family?.Name ?? fs.FamilyName })
                .ToList();
            rule.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(items, rule.ValueString);
        }

        /// <summary>
        /// The types that a type row lists (see <see cref="FillBeamTypes"/>).
        /// </summary>
        public static List<FamilySymbol> GetTypesForRule(BeamTypesCahce beamCache, StructuralMaterialType materialType,
            TypesFilter typesFilter, List<string> familyFilter, bool strict)
        {
            if (beamCache == null || !beamCache.BeamTypesByStrMaterial.TryGetValue(materialType, out var all))
            {
                return new List<FamilySymbol>();
            }

            List<FamilySymbol> allowed = typesFilter == null
                ? all.ToList()
                : all.Where(x => beamCache.FindType(x.UniqueId, null, null, materialType, typesFilter) != null).ToList();

            var names = familyFilter?.Where(x => !string.IsNullOrWhiteSpace(x)).ToList() ?? new List<string>();
            if (names.Count == 0)
            {
                return allowed;
            }

            bool Matches(FamilySymbol fs) =>
                names.Any(n => (fs.Family?.Name ?? string.Empty).IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0);

            var matching = allowed.Where(Matches).ToList();
            return strict ? matching : matching.Concat(allowed.Where(x => !Matches(x))).ToList();
        }
    }
}
