using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>What the cutting of noggings takes from the frame and does to them first.</summary>
    public static class NoggingCutter
    {
        /// <summary>The members of the frame's openings, which cut the noggings with their voids.</summary>
        public static List<FamilyInstance> GetOpeningElementsToCutWithVoid(TotalFrame frame, Document doc)
        {
            return (frame?.FrameOpenings ?? Enumerable.Empty<DataClasses.Opening.FrameOpening>())
                .SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>Steel noggings get no start or end extension, so that their cut ends stay where they are cut.</summary>
        public static void NullifyExtensionsIfSteelTool(List<FamilyInstance> beams)
        {
            if (!GLOBAL_STATE.IsSteelTool())
            {
                return;
            }
            foreach (var beam in beams)
            {
                BeamCreator.SetStartExtension(beam, 0);
                BeamCreator.SetEndExtension(beam, 0);
            }
        }
    }
}
