namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    public class VJoinsData
    {
    }
}
