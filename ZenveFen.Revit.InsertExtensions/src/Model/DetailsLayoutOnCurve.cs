namespace ZenveFen.Revit.InsertExtensions.Model
{
    /// <summary>
    /// A run of detail points along a curve; curves get no layout yet (DetailsLayouter lays out none).
    /// </summary>
    public class DetailsLayoutOnCurve
    {
    }
}
