using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// The analysis of a roof that hip, valley and ridge beams are framed on: the roof's host model.
    /// </summary>
    public class RoofAnalyzer
    {
        public HostM HostModel { get; set; }
    }
}
