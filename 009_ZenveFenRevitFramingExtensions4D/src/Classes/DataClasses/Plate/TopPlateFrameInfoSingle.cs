namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    public class TopPlateFrameInfoSingle
    {
    }
}
