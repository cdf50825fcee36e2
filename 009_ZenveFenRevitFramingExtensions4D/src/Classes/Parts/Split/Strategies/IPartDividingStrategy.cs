namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Divides a sheathing part into the sheets of its layout.
    /// </summary>
    public interface IPartDividingStrategy
    {
    }
}
