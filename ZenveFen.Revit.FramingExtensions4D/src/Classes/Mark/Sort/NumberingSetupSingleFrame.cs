/*
 * Limits the numbering cache to one wall frame. The base cache collections are filled from a
 * single WallFramingManager instead of the whole project, so numbering covers only that frame, its
 * host and its beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class NumberingSetupSingleFrame : NumberingSetupFramesCache
    {
        private readonly WallFramingManager _frameManager;

       /// <summary>
       /// The base cache is built on the document of the frame's host.
       /// </summary>
       public NumberingSetupSingleFrame(WallFramingManager frameManager) : base(frameManager.FrameHost.Document)
       {
           _frameManager = frameManager;
       }


       /// <summary>
       /// Only this frame is listed. Its direct host is listed only when it belongs to the category
       /// of the active tool.
       /// </summary>
       protected override void InitAllFrames()
       {
           _allFramesInProject = new List<TotalFrame>{_frameManager.Frame};
           _allFramesByHost = new List<WallAndFrames> {WallAndFrames.Get(_frameManager)};

           _allFrameHostsInProjectEvenNotFramed = new List<Element>();
           if (_frameManager.FrameHost.DirectFrameHost.IsElementOfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()))
           {
               _allFrameHostsInProjectEvenNotFramed.Add(_frameManager.FrameHost.DirectFrameHost);
           }
       }

       /// <summary>
       /// The frame's beams form the single pair with the frame host, matching the per-host
       /// grouping that the project-wide collection produces.
       /// </summary>
       protected override void InitAllElementsAndHostWithElementsPairs()
       {
            List<FamilyInstance> element = _frameManager.Frame.GetAllFrameBeams(_doc, true);
            _allFrameElementsInProject = element.Cast<Element>().ToList();
            _allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>> { new Tuple<FramingHost, List<FamilyInstance>>(_frameManager.FrameHost, element) };
        }   
    }
}
