namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public interface IBeamProvider<T>
    {
    }
}
