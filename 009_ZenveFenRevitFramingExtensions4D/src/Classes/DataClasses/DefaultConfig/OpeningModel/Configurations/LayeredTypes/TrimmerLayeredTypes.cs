namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class TrimmerLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
    }
}
