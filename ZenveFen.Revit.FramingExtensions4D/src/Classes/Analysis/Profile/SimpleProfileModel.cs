using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile
{
    /// <summary>
    /// A closed loop of a face, as its curves, with the tag that says what it was found to be
    /// (a door loop, a plain closed loop, a side cut-out...).
    /// </summary>
    public class SimpleProfileModel
    {
        public SimpleProfileModel()
        {
        }

        public SimpleProfileModel(List<Curve> profile, string tag)
        {
            Profile = profile;
            Tag = tag;
        }

        public List<Curve> Profile { get; set; } = new List<Curve>();

        public string Tag { get; set; } = "";
    }
}
