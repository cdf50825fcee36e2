/*
 * Keeps a list of tag references for a view, stored as XML in the view's "AssemblyTags" parameter.
 * GetViewTags reads and deserializes that parameter, callers change TagInstances, and Persist
 * writes the serialized list back. DeleteTags removes each listed tag from the document by its
 * UniqueId. Each ViewTagInstance holds an integer id, a UniqueId and a name, and can refresh the
 * last two from the document.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using ZenveFen.ElementUtils;
using ZenveFen.Utilities.SerializationUtils;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
   public class ViewTags
   {
      public List<ViewTagInstance> TagInstances { get => _tagInstances; set => _tagInstances = value; }
      private List<ViewTagInstance> _tagInstances = new List<ViewTagInstance>();

      public ViewTags() { }
      /// <summary>
      /// Returns an empty instance when the view is null, the parameter is blank, or reading fails,
      /// because every exception is swallowed.
      /// </summary>
      public static ViewTags GetViewTags(Autodesk.Revit.DB.View view)
      {
         ViewTags viewTags = new ViewTags();
         try
         {
            if (view != null)
            {
               string xml = ParameterUtils.GetParameterValueString(view, "AssemblyTags");
               if (!string.IsNullOrWhiteSpace(xml))
               {
                  viewTags = Serializer.DeserializeXml(xml, typeof( ViewTags), deserializeBackOnErrors: true) as ViewTags;
               }
            }
         }
         catch { }
         return viewTags;
      }
      public void Persist(Autodesk.Revit.DB.View viewSectionA)
      {
         try
         {
            if (viewSectionA != null)
            {
               ParameterUtils.SetParameterValue(viewSectionA, "AssemblyTags", ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(this));
            }
         }
         catch { }
      }
      internal void DeleteTags(Document document)
      {
         try
         {
            // The catch wraps the whole loop, so an exception on one tag stops deletion of the
            // remaining tags.
            foreach (var tagInstance in TagInstances)
            {
               if (tagInstance != null)
               {
                  DocumentUtils.DeleteElement(document,tagInstance.TagUID);
               }
            }
         }
         catch { }
      }
   }

   public class ViewTagInstance
   {
      private string _tagUid;
      private string _tagName;
      private Document _doc;

      public string TagName { get => _tagName; set => _tagName = value; }
      public int TagID
      {
         get => _tagID;
         set => _tagID = value;
      }
      public string TagUID
      {
         get => _tagUid;
         set => _tagUid = value;
      }

      /// <summary>
      /// Not serialized and derived from TagID. Setting it also refreshes UID and name through the
      /// document given to SetDoc, so SetDoc should be called first.
      /// </summary>
      [XmlIgnore]
      public ElementId TagId
      {
         get => new ElementId(TagID);
         set
         {
            if (value != null)
            {
               TagID = value.IntegerValue;
               UpdateTypeInfo(_doc);
            }
         }
      }

      /// <summary>
      /// -1 stands for no element until an id is set.
      /// </summary>
      private int _tagID = -1;

      public ViewTagInstance() { }
      /// <summary>
      /// Copies the id and UniqueId but not the name, which UpdateTypeInfo fills in.
      /// </summary>
      public ViewTagInstance(Element tag)
      {
         try
         {
            TagID = tag.Id.IntegerValue;
            TagUID = tag.UniqueId;
         }
         catch { }
      }
      public void UpdateTypeInfo(Document doc)
      {
         try
         {
            var element = CollectorUtils.GetElement(doc, TagId);
            if(element != null)
            {
               TagUID = element.UniqueId;
               TagName = element.Name;
            }
         }
         catch { }
      }

      public void SetDoc(Document doc)
      {
         _doc = doc;
      }
   }
   public static class StudsDimensioningTypeUtils
   {
      /// <summary>
      /// With OnLeftSide, (1,0,0) becomes (-1,0,0); any other mode returns the input unchanged.
      /// </summary>
      public static XYZ GetMeasurementDirectionFromLeftDirection(XYZ leftToRightDirection, StudsDimensioningType mode)
      {
         if (mode == StudsDimensioningType.OnLeftSide)
         {
            return leftToRightDirection.Negate();
         }
         else return leftToRightDirection;
      }
   }
}
