using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What is stored on a framing element: the frame host it belongs to, the element's own id when
    /// it was framed (a copy keeps the id of the element it was copied from), the opening it frames,
    /// and the values of its parameters. It is kept as XML in the element's extensible storage.
    /// </summary>
    [Serializable]
    public class StudInfo
    {
        private static readonly Guid SchemaGuid = new Guid("4B7C1E2A-9D35-4F60-8A1B-2C3D4E5F6A7B");
        private const string SchemaName = "tools4Revit_StudInfo";
        private const string FieldName = "StudInfo";

        public string FrameUID { get; set; } = "";

        public string StudUid { get; set; } = "";

        public string OpeningUID { get; set; } = "";

        public ElementPersistedParameters PersistedParameters { get; set; }

        /// <summary>
        /// The info stored on the element; null when it holds none or it can't be read.
        /// </summary>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            try
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (element == null || schema == null) return null;
                Entity entity = element.GetEntity(schema);
                if (entity == null || !entity.IsValid()) return null;
                IDictionary<string, string> data = entity.Get<IDictionary<string, string>>(FieldName);
                if (data == null || !data.ContainsKey(FieldName)) return null;
                return Serializer.DeserializeXml(data[FieldName], typeof(StudInfo), true) as StudInfo;
            }
            catch
            {
                return null;
            }
        }

        public static bool HasStudInfo(Element element) => GetStudInfoFromElement(element) != null;

        public static bool HasNoStudInfo(Element element) => !HasStudInfo(element);

        /// <summary>
        /// Marks the element as framed by the host of the given id (and framing the opening given);
        /// the element's own id is kept as its stud id.
        /// </summary>
        public static void PersistOn(Element element, string frameUid, string openingUid = "")
        {
            new StudInfo { FrameUID = frameUid ?? "", OpeningUID = openingUid ?? "", StudUid = element.UniqueId }.PersistOn(element);
        }

        /// <summary>
        /// Writes this info on the element, over what it held. Changing the element needs an open
        /// transaction.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                Schema schema = GetOrCreateSchema();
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

        /// <summary>
        /// Keeps, in the element's info, the values its parameters have now.
        /// </summary>
        public static void PersistElementParameters(Element element)
        {
            StudInfo info = GetStudInfoFromElement(element);
            if (info == null) return;
            info.PersistedParameters = new ElementPersistedParameters(element);
            info.PersistOn(element);
        }

        /// <summary>
        /// Takes the info off the element, which is no longer part of a frame.
        /// </summary>
        public static void Remove(Element element)
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            if (element != null && schema != null) element.DeleteEntity(schema);
        }

        public Element GetFrameHostAsElement(Document doc) =>
            string.IsNullOrWhiteSpace(FrameUID) ? null : doc.GetElement(FrameUID);

        /// <summary>
        /// The frame host the element belongs to; null when it is no longer in the document.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            Element host = GetFrameHostAsElement(doc);
            return host == null ? null : new FramingHost(host);
        }

        public Element GetOpening(Document doc) =>
            string.IsNullOrWhiteSpace(OpeningUID) ? null : doc.GetElement(OpeningUID);

        private static Schema GetOrCreateSchema()
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetSchemaName(SchemaName);
            builder.AddMapField(FieldName, typeof(string), typeof(string));
            return builder.Finish();
        }
    }
}
