/*
 * Finds the noggings that belong in an opening's module. These come from nogging managers whose
 * placement is limited to openings and that insert noggings, taking only segments whose serialized
 * "NoggingIsOnlyThroughOpening" setting names that opening's UID. The same manager filter is used
 * to decide whether a manager is tied to any preassembled opening.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class NoggingsThroughOpeningShouldBeInOpeningFmModule
    {

        public static List<FamilyInstance> GetAttachedNoggingThroughOpening(FrameOpening fOpening, TotalFrame frame, Document doc)
        {
            var attachedNoggings = new List<FamilyInstance>();

            try
            {
                // Exceptions are swallowed, so the returned list holds only the beams collected
                // before a failure.
                var noggingMgrs = frame.NoggingManagers.Managers.FindAll(nm => NoggingManagerShouldBeInModuleWithOpening(nm, frame));
                foreach (var nm in noggingMgrs)
                {
                    nm.GetAllSegments().ForEach(x =>
                    {
                        // Only a segment whose setting is read and whose value equals the opening
                        // UID as an exact string adds its beams.
                        if (x.GetSerializedSetting("NoggingIsOnlyThroughOpening", out string openingUid))
                        {
                            if (fOpening.OpeningInfo.OpeningUID == openingUid)
                            {
                                attachedNoggings.AddRange(x.GetAllBeams(doc));
                            }
                        }
                    });
                }
            }
            catch
            {
                //Nothing
            }

            return attachedNoggings;
        }

        public static bool NoggingManagerShouldBeInModuleWithOpening(NoggingsManager nm, TotalFrame frame)
        {
            // Both conditions are needed: a manager limited to openings that does not insert
            // noggings returns false.
            if (NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(nm.Settings.Settings.Limits.PlacementLimits))
            {
                //1. Nogging placement limits allowes placement only on some kind of opening
                //2. Nogging is inserted
                return nm.Settings.Settings.InsertNoggings;
            }
            return false;
        }


        /// <summary>
        /// Returns true at the first segment whose setting names an opening that is found in the
        /// frame and counted as preassembled. Openings that are not found are skipped, and any
        /// exception gives false.
        /// </summary>
        public static bool NoggingManagerShouldBeInModuleWithPreassembledOpening(NoggingsManager nm, TotalFrame frame)
        {
            try
            {
                if (NoggingManagerShouldBeInModuleWithOpening(nm, frame))
                {
                    var segments = nm.GetAllSegments();                   

                    foreach (var segment in segments)
                    {
                        if (segment.GetSerializedSetting("NoggingIsOnlyThroughOpening", out string openingUid))
                        {
                            var opening = FrameOpeningUtils.FindOpening(frame, openingUid);
                            if (opening != null && OpeningsFmModuleWriter.IsOpeningPreassembled(opening))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
                //Nothing
            }
            return false;
        }
    }
}
