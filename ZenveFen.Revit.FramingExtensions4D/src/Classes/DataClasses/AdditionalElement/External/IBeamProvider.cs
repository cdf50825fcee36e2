using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// Gives the beams it keeps, all or those of some stud types.
    /// </summary>
    public interface IBeamProvider<T>
    {
        List<T> GetAllBeams(Document doc);

        List<T> GetAllBeams(Document doc, List<StudType> studTypes);

        List<T> GetAllBeams(Document doc, StudType studType);
    }
}
