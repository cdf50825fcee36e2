/*
 * Collects the framed hosts a user picks, adds the other hosts whose frame profile
 * FrameHostSameProfileFinder finds identical, and passes the whole set to a caller-supplied
 * callback that creates the assemblies. PromptToCreateAssemblyForSimilar only gathers the
 * selection and hands it to CreateAssemblyForSimilar, so both entry points end in the same
 * callback. PromptToDisassembleAssemblyForSimilar goes the other way: from one picked assembly it
 * reaches the identical hosts and disassembles their assemblies. Each method swallows exceptions
 * and then returns Failed, unless a value was already set or returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
  public class AssemblyCreatorForSimmilar
  {
    /// <summary>
    /// The hosts and frames come from the current selection, or from a prompt when nothing suitable
    /// is selected, and go unchanged into CreateAssemblyForSimilar.
    /// </summary>
    public static Result PromptToCreateAssemblyForSimilar(UIDocument uiDoc, Func<List<WallAndFrames>, Result> createAssemblyCallback)
    {
      Result result = Result.Failed;

      try
      {
        List<StudInfo> studInfos = new List<StudInfo>();
        List<WallAndFrames> hostsAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, out studInfos, "", false, true, false, false, false);
        return CreateAssemblyForSimilar(uiDoc, hostsAndFrames, createAssemblyCallback);
      }
      catch { }

      return result;
    }

    /// <summary>
    /// The caller's frameHosts list is changed in place, since similar hosts are added to it, and
    /// is then replaced by a sorted copy before the callback sees it. An empty list returns Failed
    /// without calling the callback.
    /// </summary>
    public static Result CreateAssemblyForSimilar(UIDocument uiDoc, List<WallAndFrames> frameHosts, Func<List<WallAndFrames>, Result> createAssemblyCallback)
    {
      Result result = Result.Failed;

      try
      {
        if (frameHosts.Any())
        {
          List<FramingHost> hosts = frameHosts.Select(x => x.FrameHost).ToList();

          List<FramingHost> allSameFrameHosts = frameHosts.Select(x => x.FrameHost).ToList();
          List<Element> newAssembliesToAdd = new List<Element>();
          HashSet<ElementId> addedSimmilarIds = new HashSet<ElementId>();

          foreach (FramingHost host in hosts)
          {
            // Only hosts that UniqueFrameFilter does not mark as unique are searched for identical
            // profiles, using the identical-match comparing options.
            if(!UniqueFrameFilter.IsUniqueFrame(host))
            {
              List<Element> simmilarHosts = FrameHostSameProfileFinder.GetSimmilarHosts(uiDoc, host, FrameHostComaringOptions.GetFindIdenticalOptions());

              // Leaves out hosts that are already picked. Hosts found similar to two picked walls
              // are added only once.
              IEnumerable<HostObject> parents = simmilarHosts.Where(x => hosts.All(y => y.ParentHost.Id != x.Id) && addedSimmilarIds.Add(x.Id)).Cast<HostObject>();

              List<FramingHost> simmilarFrameHosts = parents.Select(x => new FramingHost(x)).ToList();

              allSameFrameHosts.AddRange(simmilarFrameHosts);

              newAssembliesToAdd.AddRange(simmilarFrameHosts.Select(x => x.DirectFrameHost).ToList());
            }
          }

          // The foreach casts each element to HostObject, so an element of any other type throws
          // InvalidCastException, which the outer catch turns into Failed.
          foreach (HostObject hostObject in newAssembliesToAdd)
          {
            WallAndFrames wallAndFrames = WallAndFrames.Get(hostObject);

            // A similar host whose WallAndFrames has no frames is left out, so only framed hosts
            // reach the callback.
            if(wallAndFrames.Frames.Any())
              frameHosts.Add(wallAndFrames);

          }

          // Sorting by level and then by element id gives the callback the same order on every
          // run, whatever the order of picking and searching.
          frameHosts = SortUtilities.SortByLevelAndId(frameHosts);

          try
          {
            return createAssemblyCallback(frameHosts);
          }
          finally
          {
            // The finally block hides a shown progress bar even when the callback throws. The
            // exception then reaches the outer catch and the method returns Failed.
            if (Ac.ProgressBar.Progress.IsShown)
              Ac.ProgressBar.Progress.Hide(true);
          }
        }
      }
      catch { }

      return result;
    }

    public static Result PromptToDisassembleAssemblyForSimilar(UIDocument uiDoc)
    {
      Result result = Result.Failed;

      try
      {
        // The selection filter admits only elements of the Assemblies category, so the picked
        // element is expected to be an assembly instance.
        ISelectionFilter filterAssembly = new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Assemblies }, false, null);

        Element element = SelectionUtils.GetElementFromSelectionOrPrompt(uiDoc.Document, filterAssembly, Ac.Mui.Localization.GetString("globalMessageSelectAssembliesToDissaemble"), true);

        AssemblyInstance assembly = element as AssemblyInstance;

        // A null or non-assembly element skips all the work and leaves the result Failed.
        if (assembly != null)
        {
          List<FramingHost> allFrameHosts = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assembly, FrameAssemblyType.Frame);

          foreach (FramingHost frameHost in allFrameHosts)
          {
            if (frameHost != null)
            {
              if (!UniqueFrameFilter.IsUniqueFrame(frameHost))
              {
                // For a non-unique frame host, the assembly of every identical host is found
                // through that host's frames and disassembled.
                List<Element> simmilarHosts = FrameHostSameProfileFinder.GetSimmilarHosts(uiDoc, frameHost, FrameHostComaringOptions.GetFindIdenticalOptions());

                foreach (Element hostElement in simmilarHosts)
                {
                  try
                  {
                    WallAndFrames wallAndFrames = WallAndFrames.Get(hostElement as HostObject);
                    AssemblyInstance mostSimmAssembly = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(wallAndFrames.Frames, uiDoc.Document);
                    // A host with no assembly gives null here and is skipped. The inner catch
                    // keeps a failure on one host from stopping the rest.
                    mostSimmAssembly?.Disassemble();
                  }
                  catch { }
                }

                // The continue skips the direct Disassemble below for this host, so the picked
                // assembly is disassembled only through the similar-host loop.
                result = Result.Succeeded; continue;
              }

              // A frame host marked unique has no identical hosts to visit, so the picked assembly
              // itself is disassembled.
              assembly.Disassemble();

              result = Result.Succeeded;
            }
          }
        }
      }
      catch { }

      return result;
    }
  }
}
