/*
 * Wraps MainTextNoteSettings by building one child wrapper for its formula and one for its general
 * text note settings, so each part binds through its own wrapper.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class MainTextNoteSettingsWrapper : ModelWrapper<MainTextNoteSettings>
    {
        #region Constructors

        /// <summary>
        /// The model must not be null, since its Formula and TextNoteSettings are read here. The
        /// flag passes untouched to the general settings wrapper, and both children are fixed here
        /// because their setters are private.
        /// </summary>
        public MainTextNoteSettingsWrapper(MainTextNoteSettings model, bool displayFullTextNoteSettings) : base(model)
        {
            Formula = new TextNoteFormulaWrapper(model.Formula);
            TextNoteSettings = new TextNoteGeneralSettingsWrapper(model.TextNoteSettings, displayFullTextNoteSettings);
        }

        public TextNoteFormulaWrapper Formula { get; private set; }
        public TextNoteGeneralSettingsWrapper TextNoteSettings { get; private set; }

        #endregion
    }
}
