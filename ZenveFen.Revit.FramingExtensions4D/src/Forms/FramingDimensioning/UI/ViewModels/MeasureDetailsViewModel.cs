using System.Collections.Generic;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The measure details of one view type of the rule being edited, with the dimension types
    /// and the text note parameters (of the rule's category) that can be chosen.
    /// </summary>
    public class MeasureDetailsViewModel : BindableBase
    {
        private readonly IGetRepositoryWithCategory<DisplayModel> _textNoteParametersRepository;
        private MeasureDetailsWrapper _model;
        private List<DisplayModel> _textNoteParameters = new List<DisplayModel>();

        public MeasureDetailsViewModel(GroupingViewModel grouping, IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
            IGetRepositoryWithCategory<DisplayModel> textNoteParametersRepository, bool displayTextNoteSettings)
        {
            Grouping = grouping;
            DimensionTypes = dimensionTypesRepository?.Get() ?? new List<DisplayModel>();
            _textNoteParametersRepository = textNoteParametersRepository;
            DisplayTextNoteSettings = displayTextNoteSettings;
        }

        public GroupingViewModel Grouping { get; }

        public List<DisplayModel> DimensionTypes { get; }

        public bool DisplayTextNoteSettings { get; }

        public List<DisplayModel> TextNoteParameters
        {
            get => _textNoteParameters;
            private set => SetProperty(ref _textNoteParameters, value);
        }

        public MeasureDetailsWrapper Model
        {
            get => _model;
            set
            {
                SetProperty(ref _model, value);
                Grouping.Grouping = value?.Grouping;
            }
        }

        /// <summary>
        /// Lists the text note parameters of the category of the rule being edited.
        /// </summary>
        public void SetCategory(int categoryId)
        {
            TextNoteParameters = _textNoteParametersRepository?.GetForCatagory(categoryId) ?? new List<DisplayModel>();
        }
    }
}
