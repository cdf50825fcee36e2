namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class SerializedTypeByDepth : SerializedType
    {
    }
}
