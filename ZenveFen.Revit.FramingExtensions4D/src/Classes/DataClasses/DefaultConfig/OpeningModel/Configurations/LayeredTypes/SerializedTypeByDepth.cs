using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A stored beam type whose depth may come from the layer it is placed in instead of the
    /// type.
    /// </summary>
    public class SerializedTypeByDepth : SerializedType
    {
        public SerializedTypeByDepth()
        {
        }

        public SerializedTypeByDepth(string typeFamilyName, string typeName, string typeUid, double width, double depth, bool rotate180, bool isDepthDefinedByExternalSources)
            : base(typeFamilyName, typeName, typeUid, width, depth, rotate180)
        {
            IsDepthDefinedByExternalSources = isDepthDefinedByExternalSources;
        }

        /// <summary>The family type as it stands, its depth its own.</summary>
        public SerializedTypeByDepth(FamilySymbol fs)
            : base(fs)
        {
        }

        /// <summary>
        /// A copy of the stored type; from a plain SerializedType the depth stays the type's own.
        /// </summary>
        public SerializedTypeByDepth(SerializedType serializedType)
            : base(serializedType.TypeFamilyName, serializedType.TypeName, serializedType.TypeUID, serializedType.Width, serializedType.Depth, serializedType.Rotate180)
        {
            FoundInCurrentProject = serializedType.FoundInCurrentProject;
            OriginallyNotFoundInProject = serializedType.OriginallyNotFoundInProject;
            if (serializedType is SerializedTypeByDepth byDepth)
            {
                IsDepthDefinedByExternalSources = byDepth.IsDepthDefinedByExternalSources;
            }
        }

        /// <summary>
        /// The type of a group's stored settings; the depth comes from the layer where the group
        /// uses the core data.
        /// </summary>
        public SerializedTypeByDepth(CommonTypeInfoBase info)
            : base(info.TypeFamilyName, info.TypeName, info.TypeUID, info.Width, info.Depth, info.Rotate180)
        {
            IsDepthDefinedByExternalSources = info.UseCoreData;
        }

        /// <summary>
        /// Whether the depth is the width of the layer the beam is placed in.
        /// </summary>
        public bool IsDepthDefinedByExternalSources { get; set; }

        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
            IsDepthDefinedByExternalSources = ruleParameters.UpdateBoolean(groupName + "ruleDepthByCore" + index, IsDepthDefinedByExternalSources);
        }

        /// <summary>
        /// The same type as stud settings hold one (the depth from the layer as UseCoreData).
        /// </summary>
        public CommonTypeInfoBase ToCommonTypeInfoBase()
        {
            return new CommonTypeInfoBase
            {
                TypeFamilyName = TypeFamilyName,
                TypeName = TypeName,
                TypeUID = TypeUID,
                Width = Width,
                Depth = Depth,
                Rotate180 = Rotate180,
                UseCoreData = IsDepthDefinedByExternalSources,
                IsTypeFoundInCurrentProject = FoundInCurrentProject,
            };
        }

        /// <summary>
        /// The type to place: the stored one, or, when the depth comes from the layer, the type of
        /// its family with that depth (made when the family has none). Null when the document
        /// lacks the type.
        /// </summary>
        public FamilySymbol GetSymbol(Document doc, double currentLayerWidth)
        {
            FamilySymbol fs = FindSymbol(doc);
            if (fs == null || !IsDepthDefinedByExternalSources)
            {
                return fs;
            }

            return FramingSymbolUtils.GetOrCreateFamilyType(doc, fs, 0, currentLayerWidth) ?? fs;
        }
    }
}
