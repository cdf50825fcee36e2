namespace ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall
{
    public class CurtainWallProfileCurveModelCalculator
    {
    }
}
