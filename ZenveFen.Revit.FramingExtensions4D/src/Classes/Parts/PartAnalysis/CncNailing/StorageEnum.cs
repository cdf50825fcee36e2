namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// How a nailing setting's value is stored.
    /// </summary>
    public enum StorageEnum
    {
        Double,
        Integer,
    }
}
