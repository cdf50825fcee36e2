/*
 * Carries a computed girder location curve together with an error message text from the same
 * calculation.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

public class GirderLocationCalculationResult
{
    public Curve LC { get; set; }
    public string ErrorMessage { get; set; }
}
