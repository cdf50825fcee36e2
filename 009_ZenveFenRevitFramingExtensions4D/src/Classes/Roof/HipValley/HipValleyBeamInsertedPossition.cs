namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public enum HipValleyBeamInsertedPossition
    {

    }
}
