using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The identity of an opening's element as stored on the element: its UniqueId when the frame
    /// was made, so that a copy of the element (which gets a new UniqueId) is matched to the
    /// opening it was copied from. Kept as XML in the element's extensible storage.
    /// </summary>
    [Serializable]
    public class FrameOpeningidentityInfo
    {
        private static readonly Guid SchemaGuid = new Guid("6D2F8A41-3B7C-4E95-A0D1-7C8E9F0A1B2C");
        private const string SchemaName = "tools4Revit_FrameOpeningIdentity";
        private const string FieldName = "FrameOpeningIdentity";

        public string OpeningUID { get; set; } = "";

        /// <summary>Records on the opening's element its own UniqueId.</summary>
        public static void Persist(Element opening)
        {
            if (opening != null)
            {
                new FrameOpeningidentityInfo { OpeningUID = opening.UniqueId }.PersistOn(opening);
            }
        }

        /// <summary>The identity stored on the element; null when it holds none or it can't be read.</summary>
        public static FrameOpeningidentityInfo GetStudInfoFromElement(Element element)
        {
            try
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (element == null || schema == null) return null;
                Entity entity = element.GetEntity(schema);
                if (entity == null || !entity.IsValid()) return null;
                IDictionary<string, string> data = entity.Get<IDictionary<string, string>>(FieldName);
                if (data == null || !data.ContainsKey(FieldName)) return null;
                return Serializer.DeserializeXml(data[FieldName], typeof(FrameOpeningidentityInfo), true) as FrameOpeningidentityInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>Writes this identity on the element, over what it held (in an open transaction).</summary>
        public void PersistOn(Element element)
        {
            try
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
                Entity entity = new Entity(schema);
                IDictionary<string, string> data = new Dictionary<string, string> { { FieldName, Serializer.SerializeXml(this) } };
                entity.Set(schema.GetField(FieldName), data);
                element.SetEntity(entity);
            }
            catch
            {
                // ignored
            }
        }
    }
}
