/*
 * Gate checks that the identical-host commands run before changing a host and before spreading the
 * change to similar hosts. One check reads a unique-frame boolean parameter from the direct frame
 * host; the other finds the assembly instance of the frames and refuses when it is not a main
 * assembly by its owning views. Each refusal shows a localized warning and returns false. Null
 * input or any exception returns true, so the command goes on.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Utilities;
using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public static class UniqueFrameFilter
    {
        /// <summary>
        /// Reads the flag from the DirectFrameHost of the given host rather than from the host
        /// itself.
        /// </summary>
        public static bool IsUniqueFrame(FramingHost frameHost)
        {
            return ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.GetParameterValueAsBooleanNotNullable(frameHost.DirectFrameHost, GLOBAL_PARAMETERS.IsUniqueFrame);
        }
        /// <summary>
        /// Same read on any element, using the in-group flag; no caller is in this class.
        /// </summary>
        public static bool IsUniqueFrameInGroup(Element element)
        {
            return ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.IsUniqueFrameInGroup);
        }
        /// <summary>
        /// The frames identical won't work with elements in the main assembly, without all of its secondary assemblies
        /// </summary>
        /// <param name="sourceHostAndFrame"></param>
        /// <returns></returns>
        internal static bool IsCommandAllowedToProceed(WallAndFrames sourceHostAndFrame)
        {
            // Delegates to the FramingHost overload; a null source skips the check and returns
            // true.
            try
            {
                if (sourceHostAndFrame != null)
                {
                    return IsCommandAllowedToProceed(sourceHostAndFrame.FrameHost);
                }
            }
            catch
            {
            }

            return true;
        }

        internal static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(WallAndFrames sourceHostAndFrame)
        {
            try
            {
                if (sourceHostAndFrame != null)
                {
                    // The assembly instance is looked up from the frames in the host's document;
                    // when none is found there is nothing to refuse.
                    var topAssembly = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameAssemblyUtils.GetAssemblyInstanceFromFrame(sourceHostAndFrame.Frames, sourceHostAndFrame.FrameHost.Document);
                    if (topAssembly != null)
                    {
                        // Refuses only when an assembly exists and is not a main assembly by its
                        // owning views.
                        if (!FramingAssemblyManagerUtils.IsMainAssemblieByOwningViews(topAssembly))
                        {
                            MessageBoxUtilities.ShowMessage(Localization.GetString(
                                "globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly"),
                                MessageBoxIcon.Warning, true, false);
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }

            return true;
        }


        internal static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(FramingHost element)
        {
            try
            {
                if (element != null)
                {
                    // Frames are read again with WallAndFrames.Get, so the assembly lookup sees
                    // the host's current frames.
                    return IsCommandAllowedToProceedMainSecondaryAssemblySituation(WallAndFrames.Get(element));
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// returns true => proceed
        /// false => cancel command
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        internal static bool IsCommandAllowedToProceed(FramingHost element)
        {
            try
            {
                if (element != null)
                {
                    // A host flagged as unique gets a warning and false; callers then stop before
                    // touching similar hosts.
                    if (IsUniqueFrame(element))
                    {
                        MessageBoxUtilities.ShowMessage(
                            Localization.GetString("globalMessageUniqueFrameCommandDisabled"),
                            MessageBoxIcon.Warning, true, false);
                        return false;
                    }
                }
            }
            catch
            {
            }

            return true;
        }
    }
}
