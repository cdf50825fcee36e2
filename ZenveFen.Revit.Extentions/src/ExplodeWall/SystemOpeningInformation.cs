namespace ZenveFen.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// An opening cut into a wall by a system opening element.
    /// </summary>
    public class SystemOpeningInformation : OpeningInformation
    {
    }
}
