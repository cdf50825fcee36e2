/*
 * Wraps a MeasureConfiguration for the UI, exposing its read-only ID, an editable Name, and a
 * nested wrapper for its Settings built once in the constructor.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System;
using System.ComponentModel.DataAnnotations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureConfigurationWrapper : ModelWrapper<MeasureConfiguration>
    {
        public MeasureConfigurationWrapper(MeasureConfiguration model, bool displayFullTextNoteSettings) : base(model)
        {
            InitializeComplex();
        }

        /// <summary>
        /// ID has only a getter, so the UI can read the model's identifier but cannot change it
        /// through this wrapper.
        /// </summary>
        public Guid ID { get { return GetValue<Guid>(nameof(ID)); } }
        public string Name
        {
            get { return GetValue<string>(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }

        public MeasureConfigurationSettingsWrapper Settings { get; private set; }

        private void InitializeComplex()
        {
            // Settings is created here but is not passed to RegisterComplex.
            this.Settings = new MeasureConfigurationSettingsWrapper(Model.Settings);
        }
    }
}
