/*
 * Frames the selected framing assemblies and adds the new framing elements to them. FrameAssemlies
 * groups the chosen instances into main assemblies with their copies. For each main assembly it
 * frames the host objects with the Frame layer through a MultiHostFramingService delegate and adds
 * every resulting frame element to the assembly. It then stores the assembly configuration,
 * commits and restarts the shared transaction, and tells a FrameAssemblyManager that the main
 * assembly changed.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.Frame
{
    public class AssemblyFramer
    {
        #region Private Fields
        private readonly UIDocument _uiDoc;
        private readonly Func<List<FramingHost>, FrameLayerType, FrameLayerType, Result>
            _frameHostObject;
        /// <summary>
        /// Supplied by the caller and committed and restarted once per assembly through
        /// CommitAndStartAgain, so changes to earlier assemblies stay committed when a later one is
        /// cancelled or fails.
        /// </summary>
        private readonly Transaction _tr;
        #endregion
        #region Constructors 
        public AssemblyFramer(UIDocument uiDoc,Transaction tr)
        {
            _uiDoc = uiDoc;
            _frameHostObject = new MultiHostFramingService(uiDoc).FrameHostObjectsTwoLayers;
            _tr = tr;
        }
        #endregion

        #region Public Methods

        public Result FrameAssemlies()
        {
            try
            {
                var assembolyInstances = GetSelected();
                if (assembolyInstances.Any())
                {
                    // Only MainAssemblie of each group is read and edited here; the copies are
                    // reached only through the FrameAssemblyManager built from the whole group.
                    List<MainAssemblyAndCopies> assemblies = assembolyInstances.GroupAssemblyInstancesFraming();
                    foreach (MainAssemblyAndCopies assembly in assemblies)
                    {
                        var mainFrameHost = assembly.MainAssemblie.GetFrameHostFromAssemblyMembers();
                        var framingHosts = mainFrameHost.Select(x => new FramingHost(x)).ToList();
                        var manager = new FrameAssemblyManager(assembly, _tr);
                        var er = _frameHostObject(framingHosts, FrameLayerType.Frame,
                            FrameLayerType.INVALID);
                        // A cancel from the framing service stops the loop at once, leaving
                        // assemblies that were already processed as they are.
                        if (er == Result.Cancelled)
                        {
                            return er;
                        }
                        var frameHostObjectElements = framingHosts
                            .SelectMany(fh => FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(fh))
                            .ToList();
                        var fAssembly = assembly.MainAssemblie;
                        // ref lets AddMembers replace fAssembly, and the configuration that is
                        // persisted is read from the variable afterwards.
                        AssemblyUtils.AddMembers(ref fAssembly, frameHostObjectElements);
                        FrameAssemblyInfo.PeristStatic(fAssembly, fAssembly.Get().AssemblyConfiguration);
                        _tr.CommitAndStartAgain();
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                        manager.MainAssemblyChanged();
                        // A user stop on the progress bar is checked only after the current
                        // assembly has been committed and the manager notified.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the run as Failed, including a selected element that is not
                // an AssemblyInstance and so fails the cast in GetSelected.
                return Result.Failed;
            }
            // Reached only when every selected assembly was processed without an exception.
            return Result.Succeeded;
            
        }
        #endregion
        #region Private Methods

        List<AssemblyInstance>  GetSelected()
        {
            var frameHostAssemblySelectionFilter =
                new FrameHostAssemblySelectionFilter();
            var assemblies = _uiDoc.GetSelectedElementsOrPrompt(frameHostAssemblySelectionFilter, Ac.Mui.Localization.GetString("messageSelectFrameAssembly"));
            return assemblies.Cast<AssemblyInstance>().ToList();
        }
        #endregion


    }
}
