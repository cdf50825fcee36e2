namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    /// <summary>
    /// Gives the text of a key in the current language; null when it has none.
    /// </summary>
    public interface ITranslationProvider
    {
        object Translate(string key);
    }
}
