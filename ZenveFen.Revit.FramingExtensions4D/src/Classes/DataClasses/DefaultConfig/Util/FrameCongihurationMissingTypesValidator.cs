using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// Keeps a framing configuration window honest about the types its configuration names: each
    /// time another configuration is chosen, its types are looked up again in the project (through
    /// the global beam caches) and the window's OK button and missing-types warning follow the
    /// result. Windows that show other kinds of configurations are left alone.
    /// </summary>
    public class FrameCongihurationMissingTypesValidator
    {
        private readonly MainWindow _window;
        private readonly Document _doc;

        /// <summary>Attaches to the window's configuration change.</summary>
        public FrameCongihurationMissingTypesValidator(MainWindow window, Document doc)
        {
            _window = window;
            _doc = doc;
            if (_window != null)
            {
                _window.ConfigurationChanged += OnConfigurationChanged;
            }
        }

        /// <summary>
        /// Whether every type the configuration names is in the project; the result is kept on
        /// the configuration (IsValid). A null configuration counts as valid; without a beam cache
        /// the configuration's own flag stands.
        /// </summary>
        public bool Validate(FrameConfigurationInfo config)
        {
            if (config == null)
            {
                return true;
            }
            try
            {
                var beamCache = GLOBAL_SETTINGS.GlobalBeamsCache;
                if (beamCache != null)
                {
                    config.IsValid = config.IsAllTypesValid(_doc, beamCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                }
            }
            catch
            {
                // ignored: the configuration keeps the flag it had
            }
            return config.IsValid;
        }

        /// <summary>Stops following the window.</summary>
        public void Detach()
        {
            if (_window != null)
            {
                _window.ConfigurationChanged -= OnConfigurationChanged;
            }
        }

        private void OnConfigurationChanged(FrameConfigurationInfo config)
        {
            if (config == null)
            {
                return;
            }
            Validate(config);
            try
            {
                _window?.ShowWariningLabelIfConfigHasInvalidTypes(config);
            }
            catch
            {
                // ignored
            }
        }
    }
}
