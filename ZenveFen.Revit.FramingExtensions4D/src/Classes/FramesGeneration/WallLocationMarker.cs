/*
 * Marks the log beams of selected wall frames with location marks, then fills each log's start and
 * end location marks from the marks of the members nearest its ends. MarkWallLogs collects hosts
 * and frames from the current selection, keeps wood frames and the beams whose type Usage is
 * "Log", and passes them to StructuralFramingGrids for marking. Walls whose logs got marks are
 * collected and, after a document regeneration, handed to MarkStartEndLocationMarks. For each log,
 * that method picks the nearest connected elements at each end and writes their combined marks via
 * GetLocationMarkValue. Problems from both passes go to one shared Logger, which MarkWallLogs
 * shows and disposes at the end.
 */
using Ac.Mui;
using Ac.ProgressBar;

using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using ZenveFen.Revit.Extentions.Common.EventHandlers;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.FramesGeneration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using ZenveFen.Utilities.Comparers;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.FramesGeneration
{
    public class WallLocationMarker
    {
        /// <summary>
        /// Instance parameter names looked up on log beams; Location Mark is written in the first
        /// pass and read back in the second as the source of the start and end marks.
        /// </summary>
        public static string ParameterName_LocationMark = "Location Mark";
        public static string ParameterName_StartLocationMark = "Start Location Mark";
        public static string ParameterName_EndLocationMark = "End Location Mark";

        /// <summary>
        /// Returns true only if at least one frame produced a non-empty list of marked elements.
        /// Exceptions are swallowed, the progress window is hidden in finally, and the logger is
        /// shown and disposed after the try block.
        /// </summary>
        public static bool MarkWallLogs(UIApplication uiApp)
        {
            var result = false;
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                var data = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiApp.ActiveUIDocument);
                // Sorting fixes the order in which walls are processed and counted in the progress
                // status.
                data = SortUtilities.SortByLevelAndId(data);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (data.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageMarkingFrames"), true);
                    int wallCounter = 0;
                    // The logger is initialised once here, so entries from both passes end up in
                    // the single log shown at the end of this method.
                    Logger.Init(true, false, false);
                    // Pairs each wall with the log beams that were marked; only these pairs go on
                    // to the start/end pass.
                    List<Tuple<WallAndFrames, List<FamilyInstance>>> markedWallsAndItsLogs = new List<Tuple<WallAndFrames, List<FamilyInstance>>>();
                    foreach (var wallAndFrame in data)
                    {
                        if (wallAndFrame != null)
                        {
                            wallCounter++;
                            Progress.SetStatus(string.Format(Localization.GetString("messageMarkingWallFrames"), wallCounter, data.Count, wallAndFrame.FrameHost.ParentHost.Id.IntegerValue.ToString(), wallAndFrame.FrameHost.DirectFrameHost.GetMark()));
                            // Only frames whose configuration type is Wood are processed; other
                            // frames are skipped without a log entry.
                            foreach (var frame in wallAndFrame.Frames.FindAll(x => x.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood))
                            {
                                Progress.SetComment(Localization.GetString("messageCollectingFrames"));
                                var effectedBeams = frame.GetAllFrameBeams(doc, true);
                                if (effectedBeams != null && effectedBeams.Count > 0)
                                {
                                    // Null entries are dropped before the Symbol lookups below.
                                    effectedBeams.RemoveAll(x => x == null);
                                    if (effectedBeams != null && effectedBeams.Count > 0)
                                    {
                                        // Keeps beams whose type parameter "Usage" reads exactly
                                        // "Log"; the string comparison is ordinal and
                                        // case-sensitive.
                                        effectedBeams.RemoveAll(x => x.Symbol.GetParameterValueString("Usage") != "Log");
                                        if (effectedBeams != null && effectedBeams.Count > 0)
                                        {
                                            // The count before filtering shows whether any log
                                            // lacks the parameter. If even one does, the whole
                                            // frame is logged and nothing in it is marked.
                                            // Example: 5 logs, 4 with the parameter, leaves 4,
                                            // which is not 5, so the else branch runs.
                                            var startCount = effectedBeams.Count;
                                            effectedBeams.RemoveAll(x => x.GetParameter(ParameterName_LocationMark) == null);
                                            if (effectedBeams != null && effectedBeams.Count > 0 && effectedBeams.Count == startCount)
                                            {
                                                Progress.SetComment(Localization.GetString("messageMarkingFrames"));
                                                var markedElements = new StructuralFramingGrids(uiApp).SetLocationMarks(effectedBeams.Cast<Element>().ToList(), ParameterName_LocationMark);
                                                if (markedElements != null && markedElements.Count > 0)
                                                {
                                                    result = true;
                                                    // The same list object is stored here and is later
                                                    // filtered in place by MarkStartEndLocationMarks.
                                                    markedWallsAndItsLogs.Add(new Tuple<WallAndFrames, List<FamilyInstance>>(wallAndFrame, effectedBeams));
                                                }
                                            }
                                            else
                                            {
                                                Logger.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_LocationMark, wallAndFrame.FrameHost.ParentHost.Name, wallAndFrame.FrameHost.ParentHost.Id), wallAndFrame.FrameHost.DirectFrameHost);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Regenerates once, after all first-pass writes and before the second pass
                    // reads Location Mark back.
                    DocumentRefreshUtils.RegenerateDocument(doc);
                    if (result && markedWallsAndItsLogs != null && markedWallsAndItsLogs.Count > 0)
                    {
                        // Runs only when some frame was marked, inside the same try, so the
                        // progress window is still hidden by the finally below.
                        MarkStartEndLocationMarks(markedWallsAndItsLogs);
                    }
                }
                else
                {
                    // Reached when the selection yields no hosts or frames.
                    MessageBox.Show(FramingLocalizationUtils.GetString("globalMessageSelectFrameHost"), Localization.GetString("messageMarkingFrames"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch { }
            finally
            {
                if (Progress.IsShown) Progress.Hide();
            }
            Logger.ShowLoggerWithElementSelection(Localization.GetString("messageMarkingFrames"), DataGridViewSelectionChangedEvents.LoggerDataGrid_SelectionChanged);
            Logger.Dispose();
            return result;
        }

        /// <summary>
        /// Each wall is handled in its own try block, so an exception on one wall leaves later
        /// walls unaffected. Unlike the first pass, logs missing the start or end parameter are
        /// just dropped, and a log entry is written only when none of the wall's logs have it.
        /// </summary>
        public static void MarkStartEndLocationMarks(List<Tuple<WallAndFrames, List<FamilyInstance>>> markedWallsAndItsLogs)
        {
            try
            {
                if (markedWallsAndItsLogs != null && markedWallsAndItsLogs.Count > 0)
                {
                    var wallCounter = 0;
                    foreach (var wallAndBeams in markedWallsAndItsLogs)
                    {
                        ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageMarkingWallFramesStartEndLocations"), ++wallCounter, markedWallsAndItsLogs.Count, wallAndBeams.Item1.FrameHost.ParentHost.Id.IntegerValue, wallAndBeams.Item1.FrameHost.DirectFrameHost.GetMark()));
                        try
                        {
                            if (wallAndBeams.Item2 != null && wallAndBeams.Item2.Count > 0)
                            {
                                var beams = wallAndBeams.Item2;
                                var backupCount = beams.Count;
                                // Filters the stored list in place, first by the start parameter
                                // and then by the end parameter.
                                beams.RemoveAll(x => x.GetParameter(ParameterName_StartLocationMark) == null);
                                if (beams != null && beams.Count > 0)
                                {
                                    beams.RemoveAll(x => x.GetParameter(ParameterName_EndLocationMark) == null);
                                    if (beams != null && beams.Count > 0)
                                    {
                                        var locationCurves = CncElementUtils.ExtractLocationCurvesForTrussMembers(beams, CNCElementType.None);
                                        if (locationCurves != null && locationCurves.Count > 0)
                                        {
                                            locationCurves.ForEach(x => x.CollectLengheningData(false, true));
                                            foreach (var locationCurve in locationCurves)
                                            {
                                                if (locationCurve != null && locationCurve.InstanceElement != null && locationCurve.CurveOfInstance != null)
                                                {
                                                    // Searches for elements connected to this log within
                                                    // the wall's direct frame host; the lengthened line
                                                    // and connected points used below come from this
                                                    // result.
                                                    var locationCurveFromLog = CNCElementCollection.CollectConnectedElementsForLog(wallAndBeams.Item1.FrameHost.DirectFrameHost, CNCElementType.Element, locationCurve, true);
                                                    if (locationCurveFromLog != null && locationCurveFromLog.ConnectedElements != null && locationCurveFromLog.ConnectedElements.Count > 0)
                                                    {
                                                        // Index 0 gives the start and index 1 the end of the
                                                        // lengthened line; distances for both ends are
                                                        // measured from these points.
                                                        var startPoint = CurveUtils.GetEndPoint(locationCurveFromLog.LenghtenedLine, 0);
                                                        var endPoint = CurveUtils.GetEndPoint(locationCurveFromLog.LenghtenedLine, 1);
                                                        // Starting at MaxValue lets the first qualifying
                                                        // member always be accepted.
                                                        var startDistance = double.MaxValue;
                                                        var endDistance = double.MaxValue;
                                                        // A member counts for an end only if its point lies
                                                        // within half the line length of that end, or equal
                                                        // to it within tolerance. Example: with a length of
                                                        // 10, a member 3 from the start and 7 from the end
                                                        // counts only for the start. A member at 5 and 5
                                                        // counts for both ends.
                                                        var middlePointDistances = locationCurveFromLog.LenghtenedLine.Length / 2;
                                                        List<CNCElement> startElements = new List<CNCElement>();
                                                        List<CNCElement> endElements = new List<CNCElement>();
                                                        foreach (var connectedElement in locationCurveFromLog.ConnectedElements)
                                                        {
                                                            if (connectedElement.PointOfInstance != null)
                                                            {
                                                                var startTrussDistance = startPoint.DistanceTo(connectedElement.PointOfInstance);
                                                                var endTrussDistance = endPoint.DistanceTo(connectedElement.PointOfInstance);
                                                                // Keeps the members tied for the smallest distance.
                                                                // A clearly closer member replaces the list. A
                                                                // member equal within tolerance is added to the
                                                                // list.
                                                                if (startTrussDistance < middlePointDistances || DoubleUtilities.IsDoublesEqual(startTrussDistance, middlePointDistances))
                                                                {
                                                                    if (DoubleUtilities.IsLessOrEqual(startTrussDistance, startDistance))
                                                                    {
                                                                        if (startTrussDistance < startDistance && !DoubleUtilities.IsDoublesEqual(startTrussDistance, startDistance))
                                                                        {
                                                                            startElements = new List<CNCElement>();
                                                                        }
                                                                        // Math.Min keeps the recorded distance from growing
                                                                        // when a tolerance-equal member is added. Example:
                                                                        // distance 2.0, then a member at 2.0000001 is added
                                                                        // and the distance stays 2.0. A later member at 1.5
                                                                        // replaces the list and sets the distance to 1.5.
                                                                        startDistance = Math.Min(startDistance, startTrussDistance);
                                                                        startElements.Add(connectedElement);
                                                                    }
                                                                }
                                                                if (endTrussDistance < middlePointDistances || DoubleUtilities.IsDoublesEqual(endTrussDistance, middlePointDistances))
                                                                {
                                                                    if (DoubleUtilities.IsLessOrEqual(endTrussDistance, endDistance))
                                                                    {
                                                                        if (endTrussDistance < endDistance && !DoubleUtilities.IsDoublesEqual(endTrussDistance, endDistance))
                                                                        {
                                                                            endElements = new List<CNCElement>();
                                                                        }
                                                                        endDistance = Math.Min(endDistance, endTrussDistance);
                                                                        endElements.Add(connectedElement);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // The start and end writes sit in separate try
                                                        // blocks, so a failure writing one mark does not
                                                        // stop the other.
                                                        if (startElements != null && startElements.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                var locationMarkValueStart = GetLocationMarkValue(startElements);
                                                                locationCurveFromLog.InstanceElement.SetParameterValue(ParameterName_StartLocationMark, locationMarkValueStart);
                                                            }
                                                            catch { }
                                                        }
                                                        if (endElements != null && endElements.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                var locationMarkValueEnd = GetLocationMarkValue(endElements);
                                                                locationCurveFromLog.InstanceElement.SetParameterValue(ParameterName_EndLocationMark, locationMarkValueEnd);
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached only when every remaining log lacked End
                                        // Location Mark.
                                        Logger.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_EndLocationMark, wallAndBeams.Item1.FrameHost.ParentHost.Name, wallAndBeams.Item1.FrameHost.ParentHost.Id), wallAndBeams.Item1.FrameHost.DirectFrameHost);
                                    }
                                }
                                else
                                {
                                    // Reached only when every log lacked Start Location Mark.
                                    Logger.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_StartLocationMark, wallAndBeams.Item1.FrameHost.ParentHost.Name, wallAndBeams.Item1.FrameHost.ParentHost.Id), wallAndBeams.Item1.FrameHost.DirectFrameHost);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds one mark string from the Location Mark values of the given elements, which is
        /// either the start or the end list. Duplicate values are dropped and the rest are ordered
        /// with AlphanumComparatorIvariantCultureInfo. They are then joined with no separator, so
        /// distinct marks "X" and "Y" in that order give "XY". An empty list yields an empty
        /// string.
        /// </summary>
        private static string GetLocationMarkValue(List<CNCElement> endElements)
        {
            string locationMarkValue = "";
            List<string> existingMarks = new List<string>();
            foreach (var endElement in endElements)
            {
                string markVal = endElement.InstanceElement.GetParameterValueString(ParameterName_LocationMark);
                if (existingMarks.Any(x => x == markVal) == false)
                {
                    existingMarks.Add(markVal);
                }
            }
            existingMarks = existingMarks.OrderBy(x => x, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
            foreach (var existingMark in existingMarks)
            {
                locationMarkValue += existingMark;
            }
            return locationMarkValue;
        }
    }
}
