using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public class AssemblyInfo {
    private string _configurationName;
    private string _configurtaionGUID;
    public DateTime ConfigurationTypeDate = new DateTime(2000, 1, 1);
    public DateTime DateOfCreation = new DateTime(2000, 1, 1);
    private string _assemblyName = "-";


    public AssemblyInfo() {}

    public AssemblyInfo(
      DateTime dateOfCreation,
      DateTime dateOfConfigurationType,
      string configurationName,
      string configurationGUID) {
      ConfigurationTypeDate = dateOfConfigurationType;
      DateOfCreation = dateOfCreation;

      ConfigurationName = configurationName;
      ConfigurationGUID = configurationGUID;
    }

    public AssemblyInfo(
      DateTime dateOfCreation,
      string configurationGUID,
      DefaultWorkShopmanager config
    ) : this(dateOfCreation, config.Date, config.ConfigurationName, configurationGUID) {}

    public string ConfigurationName {
      get {
        return _configurationName;
      }
      set {
        _configurationName = value;
      }
    }
    public string ConfigurationGUID {
      get {
        return _configurtaionGUID;
      }
      set {
        _configurtaionGUID = value;
      }
    }

    public string AssemblyName {
      get {
        return _assemblyName;
      }
      set {
        _assemblyName = value;
      }
    }

    #region Persistance

    /// <summary>
    /// Stores this info on the given assembly.
    /// </summary>
    /// <param name="assembly"></param>
    public void Persist(AssemblyInstance assembly) {
      AssemblyName = assembly.AssemblyTypeName;
      Persist(assembly, this, AssemblyPersistance.FieldName);
    }

    /// <summary>
    /// Stores the serialized object on the element under the given field name.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="obj"></param>
    /// <param name="fieldName"></param>
    public static void Persist(Element element, object obj, string fieldName) {
      try {
        var schema = AssemblyPersistance.GetOrCreateSchema();

        if(schema != null) {
          var entity = new Entity(schema);
          var dataStorage = element.GetEntity(schema);
          IDictionary<string, string> streamOfAssemblyRepositories = new Dictionary<string, string>();
          var field = schema.GetField(AssemblyPersistance.FieldName);

          if(dataStorage.IsValid()) {
            entity = dataStorage;
            streamOfAssemblyRepositories = entity.Get<IDictionary<string, string>>(field);
          }

          // If it already exists, OVERRIDE
          if(streamOfAssemblyRepositories.ContainsKey(fieldName)) {
            streamOfAssemblyRepositories[fieldName] = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(obj);
          }else { // else, save value.
            streamOfAssemblyRepositories.Add(fieldName, ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(obj));
          }

          entity.Set(field, streamOfAssemblyRepositories);
          element.SetEntity(entity);
        }
      } catch {
        // ignored
      }
    }

    public static void PersistAsOriginal(Element element, AssemblyViewInstanceConfig originalConfig) {
      PersistConfiguration(element, originalConfig, false);
    }

    public static void PersistAsInstance(Element element, AssemblyViewInstanceConfig originalConfig) {
      PersistConfiguration(element, originalConfig, true);
    }

    public static AssemblyInfo Get(Element assembly) {
      var asmInfo = Get<AssemblyInfo>(assembly, AssemblyPersistance.FieldName);

      if(asmInfo != null)
        return asmInfo;

      return new AssemblyInfo();
    }

    public static T Get<T>(Element element, string fieldName) where T : class {
      T objAss = null;

      try {
        if(element != null) {
          var schema1 = AssemblyPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = element.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              IDictionary<string, string> stream1 = dataStorage1.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);

              try {
                if(stream1 != null && stream1.ContainsKey(fieldName)) {
                  objAss = ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(stream1[fieldName], typeof(T), true) as T;
                }
              } catch {
                // ignored
              }
            }
          }
        }
      } catch {
        // ignored
      }

      return objAss;
    }

    /// <summary>
    /// Instance configuration  
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static AssemblyViewInstanceConfig GetInstanceConfiguration(Element element) {
      var avic = Get<AssemblyViewInstanceConfig>(element, AssemblyPersistance.ConfigurationFieldName);

      if(avic == null || !avic.IsInstanceConfiguration)
        return null;

      return avic;
    }

    public static IDictionary<string, string> GetAssemblyEntityValues(Element element) {
      IDictionary<string, string> avic = null;

      try {
        if(element != null) {
          var schema1 = AssemblyPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = element.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              IDictionary<string, string> stream1 = dataStorage1.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);

              return stream1;
            }
          }
        }
      } catch {
        // ignored
      }

      return avic;
    }

    /// <summary>
    /// If there is no instance configuration assigned to the assembly we create a new one.
    /// If there is, we return it. 
    /// </summary>
    /// <param name="assembly"></param>
    /// <returns></returns>
    public static AssemblyViewInstanceConfig GetOrCreateInstanceConfiguration(AssemblyInstance assembly) {
      var iConfig = Get<AssemblyViewInstanceConfig>(assembly, AssemblyPersistance.ConfigurationFieldName);

      if(iConfig == null) {
        iConfig = new AssemblyViewInstanceConfigFactory().CreateInstanceConfiguration(assembly);

        if(iConfig == null) {
          return null;
        }
      }
      iConfig.IsInstanceConfiguration = true;
      iConfig.Element = assembly;

      return iConfig;
    }


    public static void DeleteField(IEnumerable<Element> elements, string fieldName) {
      foreach(var element in elements) {
        DeleteField(element, fieldName);
      }
    }

    public static void DeleteField(Element element, string fieldName) {
      try {
        if(element != null) {
          var schema1 = AssemblyPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = element.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              var dictionaryOfValues = dataStorage1.Get<IDictionary<string, string>>(AssemblyPersistance.FieldName);

              if(dictionaryOfValues != null && dictionaryOfValues.ContainsKey(fieldName)) {
                dictionaryOfValues.Remove(fieldName);
                var field = schema1.GetField(AssemblyPersistance.FieldName);

                dataStorage1.Set(field, dictionaryOfValues);
                element.SetEntity(dataStorage1);
              }
            }
          }
        }
      } catch {
        // ignored
      }
    }

    public static bool HasExtendedData(Element assembly) {
      try {
        if(assembly != null) {
          var schema1 = AssemblyPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = assembly.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              return true;
            }
          }
        }
      } catch {
        // ignored
      }
      return false;
    }

    public static bool HasInstanceConfiguration(Element element) {
      
      return GetInstanceConfiguration(element) != null;
    }

    private static void PersistConfiguration(Element element, AssemblyViewInstanceConfig originalConfig, bool isInstance) {
      var instance = originalConfig.IsInstanceConfiguration;
      originalConfig.IsInstanceConfiguration = isInstance;
      Persist(element, originalConfig, AssemblyPersistance.ConfigurationFieldName);
      originalConfig.IsInstanceConfiguration = instance;
    }

    /// <summary>
    /// This funcrion returns DefaultWorkshopManager for the given assembly instance.
    /// It checs both options - Old is getting this config valu directlty from the assembly instance.
    /// The new one is getting it bia AssemddlyView info, which is persisted as short string with the name of the configuration and GUID.
    /// </summary>
    /// <param name="assembly"></param>
    /// <returns></returns>
    public static DefaultWorkShopmanager GetAssemblyConfiguration(AssemblyInstance assembly) {
      DefaultWorkShopmanager result = null;

      try {
        var instanceConfiguration = GetInstanceConfiguration(assembly);
        if(instanceConfiguration != null) {
          return instanceConfiguration.Configuration;
        }

        var assInfo = Get(assembly);
        if(!string.IsNullOrWhiteSpace(assInfo.ConfigurationName)) {
          return AssemblyViewConfigRepository.GetConfigByName(assembly.Document, assInfo.ConfigurationName);
        }
      } catch {
        // ignored
      }
      return result;

    }
    #endregion
  }
}
