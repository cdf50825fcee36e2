/*
 * Splits a joined frame opening into its separate openings and turns each into a frame module that
 * carries a type and a mark. GetSeparateFmModules maps the joined opening to separate openings
 * with their framing elements, flags those elements as preassembled, and composes each module's
 * mark. SetFmModuleParameters then passes each module's elements, type and mark to FmModuleWriter.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class JoinedOpeningSeparateOpeningsFmModuleWriter
    {
        /// <summary>
        /// Any exception, while building or while writing, is swallowed. Modules after a failing
        /// one are left unwritten.
        /// </summary>
        public static void SetFmModuleParameters(JoinedFrameOpening jOpening, Document doc, TotalFrame frame, string wallMark, JoinedOpeningUpdater jUpdater, string fmModuleType, string fmModuleMark, string openingMark, string fmModuleMarkOpeningNumber, FrameOpeningsNumberer openingNumberer)
        {
            try
            {
                List<FrameModule> modules = GetSeparateFmModules(jOpening, doc, frame, wallMark, jUpdater, fmModuleType, fmModuleMark, openingMark, fmModuleMarkOpeningNumber, openingNumberer);

                foreach (FrameModule module in modules)
                {
                    FmModuleWriter.SetFmModuleParameters<FamilyInstance>(module.Elements, module.FmModuleType, module.FmModuleMark);
                }
            }
            catch { }
        }

        public static List<FrameModule> GetSeparateFmModules(JoinedFrameOpening jOpening, Document doc, TotalFrame frame, string wallMark, JoinedOpeningUpdater jUpdater, string fmModuleType, string fmModuleMark, string openingMark, string fmModuleMarkOpeningNumber, FrameOpeningsNumberer openingNumberer)
        {
            List<FrameModule> frameModules = new List<FrameModule>();
            try
            {
                string space = " ";

                // Each mapped entry pairs one separate opening with the beams that belong to it
                // inside the joined opening.
                List<SeparateOpeningElementsInJoinedOpening> separateElements
                    = new JoinedOpeningToSeparateOpeningsWithElementsMapper(doc, frame).Map(jOpening, jUpdater);

                foreach (SeparateOpeningElementsInJoinedOpening mappedElements in separateElements)
                {
                    // The number is looked up per separate opening. Because strings are passed by
                    // value, this overwrites only the local copy of the parameter, as do the later
                    // assignments to openingMark, fmModuleType and fmModuleMark.
                    fmModuleMarkOpeningNumber = openingNumberer.GetOpeningNumber(mappedElements.SeparateOpening).ToString();

                    List<Element> openings = new List<Element>()
                            {
                                mappedElements.SeparateOpening.OpeningInfo.GetOpening(doc)
                            };

                    // The list always holds exactly one opening, so Aggregate returns that
                    // opening's mark unchanged and never sees an empty sequence.
                    openingMark = openings.
                        Select(op => op.GetMark()).
                        Aggregate((a, b) => (a + ", " + b));

                    List<Element> beams = mappedElements.Elements;

                    beams.ForEach(beam =>
                    {
                        Classes.Framing.CustomJoins.CustomJoinFmModuleManager.SetPreassembledParameter(beam, true);
                    });

                    fmModuleType = "JoinedOpening";
                    // For wall mark "W1", opening mark "D2" and number 3, the mark is
                    // "JoinedOpening W1 D2 3".
                    fmModuleMark = (fmModuleType + space + wallMark + space + openingMark + space + fmModuleMarkOpeningNumber);

                    // Cast throws if a beam is not a FamilyInstance. The catch then returns only
                    // the modules already added.
                    frameModules.Add(new FrameModule(
                        beams.
                        Cast<FamilyInstance>().
                        ToList(),
                        fmModuleMark,
                        fmModuleType, 
                        FrameModuleSide.Undefined));
                }
            }
            catch { }

            return frameModules;
        }
    }
}
