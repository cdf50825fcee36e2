using System.Collections.Generic;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes
{
    /// <summary>
    /// The text note settings of the rule being edited, with the text note types that can be
    /// chosen.
    /// </summary>
    public class MainTextNoteSettingsViewModel : BindableBase
    {
        private MainTextNoteSettingsWrapper _model;

        public MainTextNoteSettingsViewModel(IGetRepositoryWithMaybe<DisplayModel> textNotesTypesRepository)
        {
            TextNoteTypes = textNotesTypesRepository?.Get() ?? new List<DisplayModel>();
        }

        public List<DisplayModel> TextNoteTypes { get; }

        public MainTextNoteSettingsWrapper Model
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }
    }
}
