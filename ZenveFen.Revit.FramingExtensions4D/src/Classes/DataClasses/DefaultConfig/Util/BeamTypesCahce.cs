using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The beam types of a project by structural material, looked up by the identity a
    /// configuration stores (UniqueId, family and type name) and, when one is given, only among
    /// the types that a types filter allows.
    /// </summary>
    public class BeamTypesCahce
    {
        /// <summary>
        /// The types of each material, in the order they were added.
        /// </summary>
        public Dictionary<StructuralMaterialType, List<FamilySymbol>> BeamTypesByStrMaterial { get; set; } =
            new Dictionary<StructuralMaterialType, List<FamilySymbol>>();

        /// <summary>
        /// The types of each material by UniqueId.
        /// </summary>
        public Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbol>> TypeUniqueIdToSymbolDataMapp { get; set; } =
            new Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbol>>();

        /// <summary>
        /// The types filter of the last lookup that had one.
        /// </summary>
        public TypesFilter LastSeenTypesFilter { get; set; }

        /// <summary>
        /// Adds the type under the material; a type already there is not added twice.
        /// </summary>
        public void Add(FamilySymbol fs, StructuralMaterialType materialType)
        {
            if (fs == null)
            {
                return;
            }

            if (!TypeUniqueIdToSymbolDataMapp.TryGetValue(materialType, out var byId))
            {
                byId = new Dictionary<string, FamilySymbol>();
                TypeUniqueIdToSymbolDataMapp[materialType] = byId;
                BeamTypesByStrMaterial[materialType] = new List<FamilySymbol>();
            }

            if (!byId.ContainsKey(fs.UniqueId))
            {
                byId[fs.UniqueId] = fs;
                BeamTypesByStrMaterial[materialType].Add(fs);
            }
        }

        public FamilySymbol FindType(SerializedType typeInfo, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            return typeInfo == null ? null : FindType(typeInfo.TypeUID, typeInfo.TypeFamilyName, typeInfo.TypeName, materialType, typesFilter);
        }

        public FamilySymbol FindType(CommonTypeInfoBase typeInfo, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            return typeInfo == null ? null : FindType(typeInfo.TypeUID, typeInfo.TypeFamilyName, typeInfo.TypeName, materialType, typesFilter);
        }

        /// <summary>
        /// The type of the material with this UniqueId, else the one with these family and type
        /// names; only a type that the filter allows counts. Null when there is none.
        /// </summary>
        public FamilySymbol FindType(string typeUid, string familyName, string typeName, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            var allowed = GetAllowedTypes(materialType, typesFilter);
            return allowed.FirstOrDefault(x => !string.IsNullOrEmpty(typeUid) && x.UniqueId == typeUid)
                   ?? allowed.FirstOrDefault(x => x.Name == typeName && x.Family?.Name == familyName);
        }

        public FamilySymbol FindTypeByFamilyName(SerializedType typeInfo, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            return typeInfo == null ? null : FindTypeByFamilyName(typeInfo.TypeFamilyName, materialType, typesFilter);
        }

        public FamilySymbol FindTypeByFamilyName(CommonTypeInfoBase typeInfo, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            return typeInfo == null ? null : FindTypeByFamilyName(typeInfo.TypeFamilyName, materialType, typesFilter);
        }

        /// <summary>
        /// The first type of the material whose family has this name and that the filter allows;
        /// null when there is none.
        /// </summary>
        public FamilySymbol FindTypeByFamilyName(string familyName, StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            if (string.IsNullOrEmpty(familyName))
            {
                return null;
            }

            return GetAllowedTypes(materialType, typesFilter).FirstOrDefault(x => x.Family?.Name == familyName);
        }

        /// <summary>
        /// The parameters of all the types, one per parameter name, in the order first met.
        /// </summary>
        public List<Parameter> GetAllTypeParameters()
        {
            var result = new List<Parameter>();
            var names = new HashSet<string>();
            foreach (FamilySymbol fs in BeamTypesByStrMaterial.Values.SelectMany(x => x))
            {
                foreach (Parameter parameter in fs.Parameters)
                {
                    if (parameter?.Definition != null && names.Add(parameter.Definition.Name))
                    {
                        result.Add(parameter);
                    }
                }
            }

            return result;
        }

        private List<FamilySymbol> GetAllowedTypes(StructuralMaterialType materialType, TypesFilter typesFilter)
        {
            if (!BeamTypesByStrMaterial.TryGetValue(materialType, out var types))
            {
                return new List<FamilySymbol>();
            }

            if (typesFilter == null)
            {
                return types;
            }

            LastSeenTypesFilter = typesFilter;
            var filterBys = GetAllTypeParameters()
                .Select(p => (IFilterBy<Element, Parameter, object>)ElementFilterByFactory.GetParameterFilter(p, p.Element?.Document, true))
                .ToList();
            var filter = new TypesFilterInstance(typesFilter, filterBys);
            return types.Where(filter.AllowElement).ToList();
        }
    }
}
