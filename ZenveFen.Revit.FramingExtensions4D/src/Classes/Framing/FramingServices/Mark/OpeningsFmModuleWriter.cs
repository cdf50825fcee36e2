using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>The module that an opening's members are made in.</summary>
    public static class OpeningsFmModuleWriter
    {
        /// <summary>The kind of an opening's module: a window, a door, or a plain opening.</summary>
        public static string GetSingleOpeningFmModuleType(FrameOpening opening, Document doc)
        {
            Element element = opening?.OpeningInfo?.GetOpening(doc);
            int? category = element?.Category?.Id?.IntegerValue;
            if (category == (int)BuiltInCategory.OST_Windows)
            {
                return "Window";
            }
            if (category == (int)BuiltInCategory.OST_Doors)
            {
                return "Door";
            }
            return "Opening";
        }

        /// <summary>An opening whose trimmers come pre-made with it.</summary>
        public static bool IsOpeningPreassembled(FrameOpening opening)
        {
            return opening?.TrimmerStudsManager?.IsPreassembled == true;
        }
    }
}
