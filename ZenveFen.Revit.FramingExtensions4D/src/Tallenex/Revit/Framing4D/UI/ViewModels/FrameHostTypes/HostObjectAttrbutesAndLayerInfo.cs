using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.SerializationUtils;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// A host type (wall, floor or roof type) with the configuration of each of its layers. It is
    /// kept as XML in the type's extensible storage.
    /// </summary>
    public class HostObjectAttrbutesAndLayerInfo
    {
        private static readonly Guid SchemaGuid = new Guid("8E2D4C61-3A7F-4B19-9C05-6D1E2F3A4B5C");
        private const string SchemaName = "tools4Revit_FrameHostTypeLayers";
        private const string FieldName = "LayerInfo";

        public HostObjectAttrbutesAndLayerInfo()
        {
        }

        /// <summary>A new configuration of the type: one entry, with its defaults, for each of its layers.</summary>
        public HostObjectAttrbutesAndLayerInfo(HostObjAttributes hostType)
        {
            FrameHostTypeInfo = new FrameHostTypeInfo(hostType);
            LayerInfo = HostObjectProfileUtilities.GetAllLayers(hostType).Select(l => new HostObjectLayerConfigVM(l)).ToList();
        }

        public FrameHostTypeInfo FrameHostTypeInfo { get; set; }

        public List<HostObjectLayerConfigVM> LayerInfo { get; set; } = new List<HostObjectLayerConfigVM>();

        /// <summary>The configuration kept on the type; null when none was kept.</summary>
        public static HostObjectAttrbutesAndLayerInfo GetLinkInfo(HostObjAttributes hostType)
        {
            try
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (hostType == null || schema == null) return null;
                Entity entity = hostType.GetEntity(schema);
                if (entity == null || !entity.IsValid()) return null;
                IDictionary<string, string> data = entity.Get<IDictionary<string, string>>(FieldName);
                if (data == null || !data.ContainsKey(FieldName)) return null;
                var info = Serializer.DeserializeXml(data[FieldName], typeof(HostObjectAttrbutesAndLayerInfo), true) as HostObjectAttrbutesAndLayerInfo;
                if (info != null)
                {
                    if (info.FrameHostTypeInfo == null) info.FrameHostTypeInfo = new FrameHostTypeInfo(hostType);
                    info.FrameHostTypeInfo.FrameHostType = hostType;
                }
                return info;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The configuration kept on the type, matched to the layers the type has now; null when none
        /// was kept.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjAttributes hostType, object parentFormWhoSetThisConfiguration = null)
        {
            HostObjectAttrbutesAndLayerInfo info = GetLinkInfo(hostType);
            info?.Update(hostType, null, null, null, parentFormWhoSetThisConfiguration);
            return info;
        }

        /// <summary>
        /// Matches the configuration to the layers of the type as it is now: a layer keeps its entry
        /// (by index and function), a new layer gets one with defaults, an entry of a layer the type
        /// no longer has is dropped. Given the configurations, each entry takes the name of the
        /// configuration its id names.
        /// </summary>
        public void Update(HostObjAttributes hostType,
            List<FrameConfigurationBase> allFramingConfigurations = null,
            List<FrameConfigurationBase> allSheathingConfigurations = null,
            List<FrameConfigurationBase> allPartConfigurations = null,
            object parentFormWhoSetThisConfiguration = null)
        {
            var updated = new List<HostObjectLayerConfigVM>();
            foreach (CompoundStructureLayerInfo layer in HostObjectProfileUtilities.GetAllLayers(hostType))
            {
                HostObjectLayerConfigVM config = LayerInfo?.FirstOrDefault(c => c.IsConfigOf(layer));
                if (config == null)
                {
                    config = new HostObjectLayerConfigVM(layer);
                }
                else
                {
                    config.Refresh(layer);
                }
                if (allFramingConfigurations != null)
                    config.ConfigurationName = allFramingConfigurations.FirstOrDefault(c => c.Guid == config.ConfigurationGUID)?.Name ?? config.ConfigurationName;
                List<FrameConfigurationBase> sheathingOrPart = config.FramingLayerType.IsSheathing() ? allSheathingConfigurations : allPartConfigurations;
                if (sheathingOrPart != null)
                    config.SheathingConfigurationName = sheathingOrPart.FirstOrDefault(c => c.Guid == config.SheathingConfigurationGUID)?.Name ?? config.SheathingConfigurationName;
                updated.Add(config);
            }
            LayerInfo = updated;
            if (FrameHostTypeInfo == null) FrameHostTypeInfo = new FrameHostTypeInfo(hostType);
            FrameHostTypeInfo.FrameHostType = hostType;
        }

        /// <summary>The configuration of the layer; null when the type's configuration has none for it.</summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, CompoundStructureLayerInfo layer) =>
            LayerInfo.FirstOrDefault(c => c.IsConfigOf(layer));

        /// <summary>The configurations of the layers of the kind given.</summary>
        public List<HostObjectLayerConfigVM> FindInConfig(FrameLayerType layerType) =>
            LayerInfo.FindAll(c => c.FramingLayerType == layerType);

        /// <summary>Keeps the configuration on the type, over what it held. Changing the type needs an open transaction.</summary>
        public void PersistOn(HostObjAttributes hostType)
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            if (schema == null)
            {
                var builder = new SchemaBuilder(SchemaGuid);
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.SetSchemaName(SchemaName);
                builder.AddMapField(FieldName, typeof(string), typeof(string));
                schema = builder.Finish();
            }
            var entity = new Entity(schema);
            entity.Set(schema.GetField(FieldName), (IDictionary<string, string>)new Dictionary<string, string> { { FieldName, Serializer.SerializeXml(this) } });
            hostType.SetEntity(entity);
        }
    }
}
