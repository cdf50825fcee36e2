/*
 * Persists objects as XML strings in one Guid-to-string dictionary field, named "name", of an
 * extensible storage entity attached to a single Revit element. The element and its document are
 * resolved once in the constructor. Every operation reads the whole dictionary and changes it in
 * memory. Changes are written back through SetMapping, which replaces the element's entity and so
 * needs an open Revit transaction. Save inserts or overwrites by the id from idProvider, while the
 * private Add refuses duplicates. Delete is virtual so subclasses can also remove related document
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.Utilities;
using SerializationUtils = ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository
{
    public class EntityRepository<T> : IRepository<T> where T : class
    {
        /// <summary>
        /// Fixed for the lifetime of the repository; later changes in what the provider returns are
        /// not seen.
        /// </summary>
        private Element _element;
        private IProvider<Schema> _schemaProvider;

        /// <summary>
        /// Exposed to subclasses so their Delete can remove elements from the same document.
        /// </summary>
        protected readonly Document _doc;

        /// <summary>
        /// Gives the storage key for Save; it is not checked for null.
        /// </summary>
        private Func<T, Guid> _idProvider;

        /// <summary>
        /// Defaults to the schema built under the name "DimensionRepository".
        /// </summary>
        public EntityRepository(IProvider<Element> elementProvider, Func<T, Guid> idProvider)
            : this(elementProvider, new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), idProvider)
        {
        }

        public EntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<T, Guid> idProvider)
        {
            if (elementProvider == null)
                throw new ArgumentNullException("element");

            if (schemaProvider == null)
                throw new ArgumentNullException("schemaFactory");

            // The provider is asked once, here; a null element would fail on the next line.
            _element = elementProvider.Provide();
            _schemaProvider = schemaProvider;

            _doc = _element.Document;
            _idProvider = idProvider;
        }

        public List<T> Get()
        {
            var mapping = GetMapping();

            List<T> result = new List<T>(mapping.Count);
            foreach (var item in mapping.Values)
            {
                // Objects come back in the dictionary's value order, and each is deserialized anew
                // on every call.
                T desereializeDimension = SerializationUtils.Serializer.DeserializeXml(item, typeof(T), true) as T;

                result.Add(desereializeDimension);
            }

            return result;
        }

        public Maybe<T> Get(string id)
        {
            // Text that is not a valid Guid makes Guid.Parse throw FormatException before storage
            // is read.
            Guid dimensionId = Guid.Parse(id);

            var mapping = GetMapping();

            if (!mapping.ContainsKey(dimensionId))
                return Maybe<T>.None();

            return Maybe<T>.Some(
                SerializationUtils.Serializer.DeserializeXml(mapping[dimensionId], typeof(T), true) as T);
        }

        public virtual void Delete(object id)
        {
            Guid dimensionId = (Guid)id;

            var mapping = GetMapping();

            if (mapping.ContainsKey(dimensionId))
            {
                mapping.Remove(dimensionId);
            }

            // The mapping is written back even when the id was absent.
            SetMapping(mapping);
        }

        public virtual void Save(T obj)
        {
            var mapping = GetMapping();

            // Indexer assignment overwrites an object with the same id, unlike Add.
            mapping[_idProvider(obj)] = SerializationUtils.Serializer.SerializeXml(obj);

            SetMapping(mapping);
        }

        protected IDictionary<Guid, string> GetMapping()
        {
            // The schema must define a Guid-to-string map field called "name" for this read to
            // work.
            return GetEntity().Get<IDictionary<Guid, string>>("name");
        }


        protected Entity GetEntity()
        {
            var schema = _schemaProvider.Provide();
            
            Entity entity = _element.GetEntity(schema);

            // An element with no stored data returns an entity without a schema, so a new entity
            // of the schema is made for reads and writes.
            if (entity.Schema == null)
            {
                entity = new Entity(schema);
            }

            return entity;
        }

        protected void SetMapping(IDictionary<Guid, string> mapping)
        {
            var entity = GetEntity();

            entity.Set<IDictionary<Guid, string>>("name", mapping);

            // This replaces the element's stored entity for this schema with the updated one.
            _element.SetEntity(entity);
        }

        private void Add(T obj, Guid id)
        {
            var mapping = GetMapping();

            if (mapping.ContainsKey(id))
            {
                // Add throws on an existing id instead of overwriting it, which is the difference
                // from Save.
                throw new InvalidOperationException("Cannot add object. Another object already exist with same id");
            }

            mapping.Add(id, SerializationUtils.Serializer.SerializeXml(obj));

            SetMapping(mapping);
        }
    }
}
