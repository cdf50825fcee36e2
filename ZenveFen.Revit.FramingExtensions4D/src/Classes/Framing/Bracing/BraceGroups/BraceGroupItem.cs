using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// One brace of a group of braces: its curve and the beams placed along it.
    /// </summary>
    public class BraceGroupItem : FrameSegment
    {
        public BraceGroupItem()
        {
        }

        public BraceGroupItem(Curve curve) : base(curve)
        {
        }
    }
}
