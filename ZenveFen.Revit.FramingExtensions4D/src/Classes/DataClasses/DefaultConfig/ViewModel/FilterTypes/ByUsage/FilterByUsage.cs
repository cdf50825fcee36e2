/*
 * Provides two predicates that sort framing elements by the usage string that
 * BeamCreator.GetBeamUsage reads from them. Each predicate accepts an element only when its usage
 * exactly matches one of a fixed set of names. The match is case-sensitive, so any other spelling
 * or an unknown usage is rejected.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage
{
    public static class FilterByUsage
    {
        /// <summary>
        /// "Help", "Trimmer" and "Joist" also appear in OnlyPlate, so elements with those usages
        /// pass both predicates.
        /// </summary>
        public static bool OnlyStud(Element element)
        {
            string usage = BeamCreator.GetBeamUsage(element);
            return usage == "Stud"
                || usage == "Help"
                || usage == "Trimmer"
                || usage == "Joist"
                || usage == "Stud-Joist"
                || usage == "Post";

        }
        public static bool OnlyPlate(Element element)
        {
            string usage = BeamCreator.GetBeamUsage(element);
            return usage == "Plate"
                || usage == "Help"
                || usage == "Trimmer"
                || usage == "Joist"
                || usage == "Plate-Rim Joist"
                || usage == "Board"
                || usage == "Rim-Bridging Joist"
                || usage == "Girder"
                || usage == "Brace"
                || usage == "Bridging Joist"
                || usage == "Purlin";
        }
    }
}
