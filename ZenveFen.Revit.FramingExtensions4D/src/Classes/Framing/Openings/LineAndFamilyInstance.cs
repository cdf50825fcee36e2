using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    /// <summary>A placed member with its location line and the kind of stud it is framed as.</summary>
    public class LineAndFamilyInstance
    {
        public LineAndFamilyInstance(FamilyInstance instance, StudType studType)
        {
            Instance = instance;
            StudType = studType;
            Line = (instance?.Location as LocationCurve)?.Curve as Line;
        }

        public FamilyInstance Instance { get; }

        public StudType StudType { get; }

        public Line Line { get; }
    }
}
