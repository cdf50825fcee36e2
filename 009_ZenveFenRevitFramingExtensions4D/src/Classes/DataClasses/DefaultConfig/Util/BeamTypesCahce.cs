namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    public class BeamTypesCahce
    {
    }
}
