/*
 * Records text notes as a DimensionGroup tied to an existing group ID. The short Save overloads
 * feed the four-argument one, which builds the group with the passed GUID instead of a new one and
 * stamps it with the configuration ID and name. It writes that ID text to each note through an
 * EntityRepository that uses a text note schema, then saves the group through the injected
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class TextNotesPersister
    {
        private Guid _configID;
        private IRepository<DimensionGroup> _repository;
        private string _configName;

        public TextNotesPersister(MeasureConfiguration config, IRepository<DimensionGroup> dimensionRepository) : 
            this(config.ID, config.Name, dimensionRepository)
        {
        }

        public TextNotesPersister(Guid id, string configName, IRepository<DimensionGroup> repository)
        {
            _configID = id;
            _configName = configName;
            _repository = repository;
        }

        public void Save(IEnumerable<TextNote> textNotes, Guid assosiatedDimensionGroupGuid)
        {
            Save(textNotes, Enumerable.Empty<int>(), false, assosiatedDimensionGroupGuid);
        }

        public void Save(IEnumerable<TextNote> textNotes, IEnumerable<int> elementIds, Guid assosiatedDimensionGroupGuid)
        {
            Save(textNotes, elementIds, true, assosiatedDimensionGroupGuid);
        }

        public void Save(IEnumerable<TextNote> textNotes, IEnumerable<int> elementIds, bool saveWithElements, Guid assosiatedDimensionGroupGuid)
        {
            // Reusing the passed GUID gives the note group the same ID as the dimension group
            // returned by DimensionPersister.SaveDimensions when that value is supplied.
            DimensionGroup assocGroup = new DimensionGroup(assosiatedDimensionGroupGuid);
            assocGroup.ConfigID = _configID;
            assocGroup.ConfigName = _configName;

            if (saveWithElements)
            {
                assocGroup.Elements = elementIds.ToList();
            }

            // Note ids go into the Dimensions list, since the group has no separate list for
            // notes; an empty sequence still saves a group with an empty list.
            foreach (var textNote in textNotes)
            {
                new EntityRepository<string>(new ElementProvider<TextNote>(textNote), new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")),
                    s => Guid.Parse(s)).Save(assocGroup.ID.ToString());
                
                assocGroup.Dimensions.Add(textNote.Id.IntegerValue);
            }

            _repository.Save(assocGroup);
        }
    }
}
