using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Purlin.Mark
{
    /// <summary>Mark values that also name the framing layer the element stands in.</summary>
    public class MarkParametersWithFramingLayer : MarkParameters
    {
        public string FramingLayer { get; set; } = string.Empty;

        /// <summary>Writes the mark values and the framing layer on the element.</summary>
        public new void Apply(Element element, bool applyFmWoodGrade = false)
        {
            base.Apply(element, applyFmWoodGrade);
            FramingParameterUtils.SetParameterValue(element, "Framing Layer", FramingLayer ?? string.Empty);
        }
    }
}
