namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A stored beam type placed as a row of studs: how many on the left (and, for an
    /// unsymmetrical opening, on the right).
    /// </summary>
    public class SerializedTypeByDepthAndCount : SerializedTypeByDepth
    {
        public SerializedTypeByDepthAndCount()
        {
        }

        public SerializedTypeByDepthAndCount(string typeFamilyName, string typeName, string typeUid, double width, double depth, bool rotate180, bool isDepthDefinedByExternalSources, int studCount)
            : base(typeFamilyName, typeName, typeUid, width, depth, rotate180, isDepthDefinedByExternalSources)
        {
            StudCount = studCount;
            StudCountRight = studCount;
        }

        public int StudCount { get; set; }

        public int StudCountRight { get; set; }
    }
}
