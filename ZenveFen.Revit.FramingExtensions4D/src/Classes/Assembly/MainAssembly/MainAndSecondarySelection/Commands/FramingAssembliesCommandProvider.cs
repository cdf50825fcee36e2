/*
 * Exposes framing commands to a command host: a provider that turns Revit tool functions into
 * named actions, and a helper that builds isolate and unhide entries bound to an
 * IdenticalFrameHostIsolateCommands instance. Isolate asks the user to pick host objects, gathers
 * each host together with the beams of its main frame, and hands that set to an
 * ElementViewControl. Unhide and UnhideWithoutTask reverse the isolation through that same
 * controller. The controller given to the constructor is shared by all three methods, so isolate
 * and unhide calls reach the same controller object only when made on the same instance.
 */
using System;
using System.Collections.Generic;
using ZenveFen.CommonControls.Models.Commands;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.BIDGUI.ElementViewController;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
 

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    #region FramingAssembliesCommandProvider

    public class FramingAssembliesCommandProvider : ActionCommandProvider
    {
        public FramingAssembliesCommandProvider()
        {
            InitCommands();
        }

        private void InitCommands()
        {
        }


        /// <summary>
        /// Wraps a function taking a UIApplication into an action command; the UIApplication comes
        /// from the callback argument's Application, and the Result the function returns is
        /// discarded.
        /// </summary>
        public void AddToolCommandAction(Func<UIApplication, Result> toolCommandItem, string name, string displayName, string tooltip)
        {
            base.AddCommand(name, displayName, tooltip,
                x =>
                {
                    toolCommandItem(x.Application);
                });

        }


        /// <summary>
        /// Returns an empty list when no controller is given; otherwise it returns exactly two
        /// entries, isolate then unhide, whose callbacks are that controller's Isolate and Unhide
        /// methods, with captions and tooltips taken from localized strings.
        /// </summary>
        public static List<ActionCommandItem> SetIsolateController(IdenticalFrameHostIsolateCommands isolateController)
        {
            List<ActionCommandItem> commands = new List<ActionCommandItem>();

            if (isolateController != null)
            {
                commands.Add(new ActionCommandItem
                {
                    Name = "cIsolateSelectedAssemblies",
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionIsolateWallFrames"),
                    CommandActionCallback = isolateController.Isolate,
                    Tooltip = FramingLocalizationUtils.GetString("globalCaptionIsolateWallFramesTooltip"),
                });

                commands.Add(new ActionCommandItem
                {
                    Name = "cUnhideAssemblies",
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionUnhideWallFrames"),
                    CommandActionCallback = isolateController.Unhide,
                    Tooltip = FramingLocalizationUtils.GetString("globalCaptionUnhideWallFramesTooltip"),
                });
            }
            return commands;
        }


    }
    #endregion 




    #region IdenticalFrameHostIsolateCommands
 
    public class IdenticalFrameHostIsolateCommands
    {
        #region Fields

        private readonly ElementViewControl _isolateController;

        #endregion

        #region Constructors

        public IdenticalFrameHostIsolateCommands(ElementViewControl isolateController)
        {
            _isolateController = isolateController;
        }
        #endregion


        /// <summary>
        /// Runs both unhide steps in order inside one try block, so if the first throws, the second
        /// is skipped and the exception is caught and ignored.
        /// </summary>
        public void Unhide(UIDocument uiDoc)
        {
            try
            {
                _isolateController.UnhideHiddenElementsWithoutTask();
                _isolateController.UnhideHiddenElementsWithTask();

            }
            catch
            {


            }            
        }

        /// <summary>
        /// Runs only the first of the two unhide steps; exceptions are caught and ignored.
        /// </summary>
        public void UnhideWithoutTask()
        {
            try
            {
                _isolateController.UnhideHiddenElementsWithoutTask();

            }
            catch
            {


            }
        }
        /// <summary>
        /// If the user picks nothing, or the prompt throws, nothing is isolated and the current
        /// selection is left as it was.
        /// </summary>
        public void Isolate(UIDocument uiDoc)
        {
 
            try
            {

                List<HostObject> hosts = FramedHostObjectSelectionManager.PrompToSelectHostObjects(uiDoc);

                if(hosts.IsNullOrEmptyIList() == false)
                {
                    // Clearing the selection here leaves none of the prompted hosts selected once
                    // the view is isolated.
                    SelectionUtils.ClearSelection(uiDoc);

                    List<Element> elements = new List<Element>();
                    foreach (Element host in hosts)
                    {

                        elements.Add(host);

                        // Each host is kept even when it has no main frame, and beams are added
                        // only when a frame is found; for example, three picked walls, one framed
                        // with twelve beams, give fifteen elements.
                        TotalFrame frame = TotalFrameUtils.GetMainFrame(new FramingHost(host));
                        if (frame != null)
                            elements.AddRange(frame.GetAllFrameBeams(uiDoc.Document));
                    }
                     // The whole collected set of hosts and beams is passed in a single call.
                     _isolateController.InitIsolateElements(elements);
                }
            }
            catch
            {
 
            } 
        }    
    }

    #endregion  


}
