/*
 * Tracks the legend views copied onto a sheet as a list of ViewTemplateConfigItem and stores the
 * whole list as XML in the SheetInfo map of the sheet's entity. GetPersisted rebuilds it from that
 * entity. Add and DeleteViewPortsNotPresentInPassedViews only change the list in memory, so
 * PersistOn must run afterwards to keep the change.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
  public class SheetExtendedData {

    /// <summary>
    /// Starts empty, so a new instance can take Add calls at once.
    /// </summary>
    private List<ViewTemplateConfigItem> copiedViews = new List<ViewTemplateConfigItem>();

    public List<ViewTemplateConfigItem> CopiedViews {
      get {
        return copiedViews;
      }
      set {
        copiedViews = value;
      }
    }

    public SheetExtendedData() {}
    #region Persistance
    /// <summary>
    /// Stores this data on the given element.
    /// </summary>
    /// <param name="element"></param>
    public void PersistOn(Element element) {
      try {
        var schema = SheetDataPersistance.GetOrCreateSchema();

        if(schema != null) {
          var entity = new Entity(schema);
          var dataStorage = element.GetEntity(schema);
          IDictionary<string, string> data = new Dictionary<string, string>();
          var field = schema.GetField(SheetDataPersistance.FieldName);

          // An existing entity is reused so other keys in its map are kept; the SheetInfo key is
          // then overwritten or added.
          if(dataStorage.IsValid()) {
            entity = dataStorage;
            data = entity.Get<IDictionary<string, string>>(field);
          }

          // If it already exists, OVERRIDE
          if(data.ContainsKey(SheetDataPersistance.FieldName)) {
            data[SheetDataPersistance.FieldName] = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(this);
          }else { // else, save value.
            data.Add(SheetDataPersistance.FieldName, ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(this));
          }

          entity.Set(field, data);
          element.SetEntity(entity);
        }
      } catch {
        // ignored
      }
    }

    /// <summary>
    /// A null element, an unregistered schema or no entity on the element all give null.
    /// </summary>
    public static SheetExtendedData GetPersisted(Element element) {
      SheetExtendedData data = null;

      try {
        if(element != null) {
          var schema1 = SheetDataPersistance.GetSchema();

          if(schema1 != null) {
            var dataStorage1 = element.GetEntity(schema1);

            if(dataStorage1 != null && dataStorage1.IsValid()) {
              // A missing SheetInfo key or bad XML throws inside the inner try and leaves null.
              IDictionary<string, string> stream1 = dataStorage1.Get<IDictionary<string, string>>(SheetDataPersistance.FieldName);

              try {
                data = ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(stream1[SheetDataPersistance.FieldName],
                  typeof(SheetExtendedData), true) as SheetExtendedData;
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

    /// <summary>
    /// Deletes the viewports of previously copied views that are not among the passed views.
    /// </summary>
    /// <param name="sheet"></param>
    /// <param name="viewsToCopyFromTemplate"></param>
    public void DeleteViewPortsNotPresentInPassedViews(ViewSheet sheet, List<View> viewsToCopyFromTemplate) {
      try {
        if(CopiedViews.Count > 0) {
          // Every item gets the project's legends and its own view type before GetViewTemplate is
          // asked below to resolve it.
          var legends = LegendConfigItem.GetAllLegendsInProject(sheet.Document, false);
          CopiedViews.ForEach(x => {
            x.SetAllViewTemplates(sheet.Document, legends, x.AssViewType);
          });

          // Walks backwards so RemoveAt does not shift items not yet visited: with three items,
          // removing index 2 and then 1 leaves index 0 untouched.
          for(int i = CopiedViews.Count - 1; i >= 0; i--) {
            var ct = CopiedViews[i];
            var copiedViewPreviously =  ct.GetViewTemplate(sheet.Document);

            // Items whose view cannot be resolved stay in the list; only resolved views that are
            // missing from the passed list are dropped.
            if(copiedViewPreviously != null &&
                viewsToCopyFromTemplate.Any(x => {
                  return x.Id == copiedViewPreviously.Id;
                }) ==
                false) {
              Element viewPort = SheetUtilities.GetViewport(copiedViewPreviously, sheet);
              if(viewPort != null) {
                DocumentUtils.DeleteElement(viewPort);
              }

              // The entry is removed even when the sheet has no viewport for that view.
              CopiedViews.RemoveAt(i);
            }
          }
        }
      } catch {
        // ignored
      }
    }

    public void Add(View vToCopy) {
      try {
        if(vToCopy != null &&
            CopiedViews.Any(x => {
              // Duplicates are found by resolving each stored item to a view and comparing element
              // ids; new entries are always of Legend type.
              return x.GetViewTemplate(vToCopy.Document)?.Id == vToCopy.Id;
            }) ==
            false) {
          CopiedViews.Add(new ViewTemplateConfigItem(RevitAssemblyViewType.Legend, vToCopy, false));
        }
      } catch {
        // ignored
      }
    }
    #endregion

  }
}
