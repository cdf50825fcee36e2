/*
 * Gives translations by looking each key up through Localization.GetString.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    public class ResxTranslationProvider:ITranslationProvider

    {
        public object Translate(string key)
        {
            return Localization.GetString( key);
        }
    }
}
