/*
 * Describes one view made for an assembly: its view type, layer type, template ids and the config
 * item it came from. PersistOn serializes the whole object to XML in the ViewInfo map of the
 * element's entity and, with caching on, also puts it in the global cache. GetPersisted reads it
 * back through that cache or straight from the entity. GetViewTemplateName resolves the config
 * item's template against a supplied template list to get a display name.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using ZenveFen.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public class AssemblyViewInfo {

    /// <summary>
    /// Static, so one switch turns caching on or off for every instance and for both the write and
    /// read paths at once.
    /// </summary>
    public static bool UseCache = true;
    public FrameLayerType LayerType;

    public AssemblyViewInfo hostView;
    public RevitAssemblyViewType AssemblieViewType = RevitAssemblyViewType.Invalid;
    /// <summary>
    /// -1 means no template; the constructor sets ViewTemplateId only when the config item has a
    /// template and never sets ScheduleTemplateId.
    /// </summary>
    public int ViewTemplateId = -1;
    public int ScheduleTemplateId = -1;
    public AssemblyViewConfigItem AssemblyViewConfigItem;
    public bool _isMakeshiftAssemblyView;

    public AssemblyViewInfo() {}

    /// <summary>
    /// Copies the view type, template id and layer type out of the config item, and also keeps the
    /// item itself, which GetViewTemplateName later needs.
    /// </summary>
    public AssemblyViewInfo(AssemblyViewConfigItem assemblyViewConfigItem, bool isMakeshifAssembly = false) {
      IsMakeshiftAssemblyView = isMakeshifAssembly;
      AssemblyViewConfigItem = assemblyViewConfigItem;
      AssemblieViewType = assemblyViewConfigItem.AssemblieViewType;
      if(assemblyViewConfigItem.ViewTemplate != null) {
        ViewTemplateId = assemblyViewConfigItem.ViewTemplate.ViewTemplateID;
      }
      LayerType = assemblyViewConfigItem.LayerType;
    }

    public bool IsMakeshiftAssemblyView {
      get {
        return _isMakeshiftAssemblyView;
      }
      set {
        _isMakeshiftAssemblyView = value;
      }
    }

    public void PersistOn(Element element) {
      try {
        var schema = AssemblyViewInfoDataPersistance.GetOrCreateSchema();

        if(schema != null) {
          var entity = new Entity(schema);
          var dataStorage = element.GetEntity(schema);
          IDictionary<string, string> data = new Dictionary<string, string>();
          var field = schema.GetField(AssemblyViewInfoDataPersistance.FieldName);

          // An existing entity on the element is reused so other keys in its map survive;
          // otherwise a new entity with an empty map is written.
          if(dataStorage.IsValid()) {
            entity = dataStorage;
            data = entity.Get<IDictionary<string, string>>(field);
          }

          // If it already exists, OVERRIDE
          if(data.ContainsKey(AssemblyViewInfoDataPersistance.FieldName)) {
            data[AssemblyViewInfoDataPersistance.FieldName] = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(this);
          }else { // else, save value.
            data.Add(AssemblyViewInfoDataPersistance.FieldName, ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(this));
          }

          entity.Set(field, data);
          // SetEntity changes the document, so this must run inside an open transaction; a failure
          // here is hidden by the catch below.
          element.SetEntity(entity);

          if(UseCache) {
            // The cache key is the element's UniqueId plus the class name, e.g. "abc" becomes
            // "abcAssemblyViewInfo"; GetPersisted builds the same key.
            GlobalCache.CacheManager.Set(element.UniqueId + nameof(AssemblyViewInfo), this);
          }
        }
      } catch {
        // ignored
      }
    }

    /// <summary>
    /// Ghe element passed can by any of assembly elements - annot, schedule, any view (drafted..etc..). The configuration instance should be stored at each one of them exlcept the assembly itself.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static AssemblyViewInfo GetPersisted(Element element) {
      AssemblyViewInfo data = null;

      try {
        if(element != null) {
          if(UseCache) {
            // GetPersistedInner is passed as the delegate that supplies the value for that key.
            return GlobalCache.CacheManager.Get(element.UniqueId + nameof(AssemblyViewInfo), () => {return GetPersistedInner(element);});
          }
          return GetPersistedInner(element);
        }
      } catch {
        // ignored
      }
      return data;
    }

    private static AssemblyViewInfo GetPersistedInner(Element element) {
      AssemblyViewInfo data = null;

      try {
        if(element != null) {
          var schema1 = AssemblyViewInfoDataPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = element.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              IDictionary<string, string> stream1 = dataStorage1.Get<IDictionary<string, string>>(AssemblyViewInfoDataPersistance.FieldName);

              try {
                // A missing ViewInfo key or invalid XML throws here and is caught, leaving null;
                // reading uses GetSchema, so it never registers the schema.
                data = ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(stream1[AssemblyViewInfoDataPersistance.FieldName],
                  typeof(AssemblyViewInfo), true) as AssemblyViewInfo;
              } catch {
                // ignored
              }
            }
          }
        }
      } catch {
        // ignored
      }
      return data;
    }

    internal string GetViewTemplateName(Document document, List<ElementAndIdAndName> AllTemplates) {
      try {
        if(AssemblyViewConfigItem != null && AssemblyViewConfigItem.ViewTemplate != null) {

          // Hands the template list and view type to the template item before asking it for the
          // template; an empty string comes back when there is no config item, no template, no
          // match or an exception.
          AssemblyViewConfigItem.ViewTemplate.
             SetAllViewTemplates(document, AllTemplates, AssemblyViewConfigItem.AssemblieViewType);

          var view = AssemblyViewConfigItem.ViewTemplate.GetTemplate(document);

          if(view != null) { return view.Name; }
        }
      }catch{}

      return "";
    }
  }
}
