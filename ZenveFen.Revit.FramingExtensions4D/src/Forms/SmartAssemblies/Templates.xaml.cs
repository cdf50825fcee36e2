/*
 * Code-behind for the AA resource dictionary, whose constructor calls InitializeComponent.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public partial class AA : ResourceDictionary
    {
        public AA()
        {
            InitializeComponent();
        }
    }
}
