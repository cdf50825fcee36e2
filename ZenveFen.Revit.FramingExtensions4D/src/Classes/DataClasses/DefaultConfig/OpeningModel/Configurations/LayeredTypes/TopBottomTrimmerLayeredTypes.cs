namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The types of the trimmers above the header or under the sill of an opening.
    /// </summary>
    public class TopBottomTrimmerLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        public TopBottomTrimmerLayeredTypes()
        {
        }
    }
}
