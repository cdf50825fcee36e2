using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>The gaps of a joined opening from left to right, its outer sides first and last.</summary>
    public class JoinedOpeningInBetweens
    {
        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();
    }
}
