/*
 * Lists the document's text note types as display models keyed by unique id, built on first use
 * and reused afterwards.
 */
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Common.Model;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Repositories.Interfaces;

using Autodesk.Revit.DB;

namespace ZenveFen.WorkshopDrawings.TextNote
{
    public class TextNoteTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
        Document _doc;

        /// <summary>
        /// Filled once, so types added to the document later are not seen by this instance.
        /// </summary>
        private IDictionary<string, DisplayModel> _textNoteTypeModels;

        public TextNoteTypesRepository(Document doc)
        {
            _doc = doc;
        }

        public List<DisplayModel> Get()
        {
            return GetTextNoteTypes().Values.ToList();
        }


        /// <summary>
        /// An unknown id gives None rather than throwing.
        /// </summary>
        public Maybe<DisplayModel> Get(string id)
        {
            if (GetTextNoteTypes().ContainsKey(id))
                return Maybe<DisplayModel>.Some(GetTextNoteTypes()[id]);
            else
                return Maybe<DisplayModel>.None();
        }

        private IDictionary<string, DisplayModel> GetTextNoteTypes()
        {
            if (_textNoteTypeModels == null)
                _textNoteTypeModels = _doc.GetAllTextNoteTypes().Select(d => new DisplayModel(d.UniqueId, d.Name)).ToDictionary(d => d.Id, d => d);

            return _textNoteTypeModels;
        }
    }
}
