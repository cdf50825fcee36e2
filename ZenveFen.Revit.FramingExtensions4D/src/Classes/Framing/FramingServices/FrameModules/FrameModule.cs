using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    /// <summary>A module of a frame: its members, its mark, its kind and the side of the frame it is at.</summary>
    public class FrameModule
    {
        public FrameModule(List<FamilyInstance> elements, string fmModuleMark, string fmModuleType, FrameModuleSide side)
        {
            Elements = elements ?? new List<FamilyInstance>();
            FmModuleMark = fmModuleMark;
            FmModuleType = fmModuleType;
            Side = side;
        }

        public List<FamilyInstance> Elements { get; }

        public string FmModuleMark { get; }

        public string FmModuleType { get; }

        public FrameModuleSide Side { get; }

        /// <summary>The module's members as elements.</summary>
        public List<Element> GetAllElements() => Elements.ConvertAll(x => (Element)x);
    }
}
