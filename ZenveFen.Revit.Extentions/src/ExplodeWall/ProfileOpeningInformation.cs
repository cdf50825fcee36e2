namespace ZenveFen.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// An opening that the wall's edited profile leaves, such as a curtain system in the wall.
    /// </summary>
    public class ProfileOpeningInformation : OpeningInformation
    {
    }
}
