using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The nogging sets of one kind that a frame holds.</summary>
    public class NoggingManagers
    {
        public NoggingManagers()
        {
        }

        public List<NoggingsManager> Managers { get; set; } = new List<NoggingsManager>();
    }
}
