/*
 * A WPF binding whose constructors point it two-way at the application's default settings, so
 * markup using it reads and writes those settings without naming a source.
 */
using System.Windows.Data;
using ZenveFen.Revit.FramingExtensions4D.Properties;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SettingBindingExtension : Binding
    {
        public SettingBindingExtension()
        {
            Initialize();
        }

        public SettingBindingExtension(string path)
            : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            Source = Settings.Default;
            Mode = BindingMode.TwoWay;
        }
    }
}
