using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public partial class NumberingSetupTabTemplates
    {
    }
}
