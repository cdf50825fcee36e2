namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    /// <summary>
    /// Splits a part along the curves given.
    /// </summary>
    public interface IPartSplitter
    {
    }
}
