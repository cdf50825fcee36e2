/*
 * Command entry points that each gather framing elements from the active UI document and pass them
 * to a SelectInProject method that changes the selection. The elements come from
 * StudSelectionManager or FramedHostObjectSelectionManager. Each method wraps both steps in a try
 * block with an empty catch, so any exception is discarded and every method returns
 * Result.Succeeded. The methods share no state. They differ only in how the starting elements are
 * picked and which SelectInProject variant applies them, and the only order they need is gathering
 * before selecting.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class MultiHostSelectionService
    {
        /// <summary>
        /// Selects exactly the studs gathered from the current pick or selection. The message
        /// passed to StudSelectionManager is looked up by key through FramingLocalizationUtils.
        /// </summary>
        public static Autodesk.Revit.UI.Result SelectElementInFrame(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                List<FamilyInstance> totalStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, @FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
                SelectInProject.Select(uiDoc, totalStuds);
            }
            catch { }
            // Reached whether or not the try block threw, so the caller cannot tell a failed
            // selection from a successful one.
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Expands the gathered studs to every matching stud type in the project. It differs from
        /// SelectElementsInFramesByLevel only in the flag passed below.
        /// </summary>
        public static Autodesk.Revit.UI.Result SelectElementsInAllFrames(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                List<FamilyInstance> totalStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, @FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
                // Passing false to SelectSameStudTypesInProject selects across all frames without restricting to a
                // level.
                SelectInProject.SelectSameStudTypesInProject(uiDoc, totalStuds, false);
            }
            catch { }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public static Autodesk.Revit.UI.Result SelectElementsInFramesByLevel(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                // Выбирают 1 элемент стены/каркаса и/или один или несколько фамилисов и выделить все активные стойки (фермы). 
                List<FamilyInstance> totalStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, @FramingLocalizationUtils.GetString("messageSelectAnyFrameElement", ""));
                // Passing true to SelectSameStudTypesInProject restricts the selection to frames on the same level as
                // the picked elements.
                SelectInProject.SelectSameStudTypesInProject(uiDoc, totalStuds, true);
            }
            catch { }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Starts from a single stud or beam. When GetSingleStud yields null, the selection is left
        /// as it was and the method still reports success.
        /// </summary>
        public static Autodesk.Revit.UI.Result SelectFramedHostInFramesByLevel(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                FamilyInstance studOrBeam = StudSelectionManager.GetSingleStud(uiDoc);
                if (studOrBeam != null)
                {
                    SelectInProject.SelectFrameHostInSameLevelAsStuds(uiDoc, studOrBeam);
                }
            }
            catch
            {
            }
            return Autodesk.Revit.UI.Result.Succeeded;

        }

        /// <summary>
        /// Uses the GetSingleStud overload that also returns, through the out parameter, the
        /// WallAndFrames the element belongs to. SelectSameFramesByLevel then receives both the
        /// element and its frame.
        /// </summary>
        public static Autodesk.Revit.UI.Result SelectSameFramesByLevel(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                // Assigned by GetSingleStud through the out argument on the next line.
                WallAndFrames frame = null;
                FamilyInstance studOrBeam = StudSelectionManager.GetSingleStud(uiDoc, out frame, "");
                if (studOrBeam != null)
                {
                    SelectInProject.SelectSameFramesByLevel(uiDoc, studOrBeam, frame);
                }
            }
            catch { }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public static Autodesk.Revit.UI.Result SelectAllElementsInFrame(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                // Collects host and frame pairs from the picked stud or host. The boolean flags
                // are forwarded unchanged to FramedHostObjectSelectionManager.
                List<WallAndFrames> walls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", true, false, false, false, false);
                // Selects the beams of each collected frame together.
                SelectInProject.SelectAllBeamsOfFrames(uiDoc, walls);
            }
            catch { }
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
