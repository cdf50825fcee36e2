using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>The brace groups of a frame and the settings new groups are made with.</summary>
    public class BraceGroupManager
    {
        public BraceGroupManager()
        {
        }

        public List<BraceGroup> Groups { get; set; } = new List<BraceGroup>();

        public BraceGroupSettings Settings { get; set; }
    }
}
