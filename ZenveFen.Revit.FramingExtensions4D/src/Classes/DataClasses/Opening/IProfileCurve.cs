/*
 * Pairs a profile curve with a method that returns beam family instances from a document.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    using System.Collections.Generic;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
    using Autodesk.Revit.DB;

    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; set; }

        List<FamilyInstance> GetAllBeams(Document doc);
    }
}
