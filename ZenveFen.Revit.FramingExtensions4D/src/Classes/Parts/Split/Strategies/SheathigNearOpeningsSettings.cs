/*
 * Public flags and a bottom-to-top direction selecting which elements near openings are included;
 * the direction starts null.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SheathigNearOpeningsSettings
    {
        public bool IncludeElementMostInsideToOpening;
        public bool IncludeElementsAfterMostInsideToOpening;
        public bool IncludeTRotatedElement;
        public XYZ BottomToTopDirection;

    }
}
