using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    /// <summary>
    /// Divides a part along the curves given; gives the part maker of the division.
    /// </summary>
    public interface IPartSplitter
    {
        PartMaker Split(Part part, List<SplittingCurve> splitCurves);
    }
}
