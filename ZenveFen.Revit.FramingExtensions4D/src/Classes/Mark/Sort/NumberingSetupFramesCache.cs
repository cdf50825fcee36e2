using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// The frames of a document as numbering sees them: its framed hosts and their frames, its hosts
    /// framed or not, and the members and parts of each framed host. Each is collected once, when
    /// first asked for.
    /// </summary>
    public class NumberingSetupFramesCache
    {
        protected readonly Document _doc;

        protected List<TotalFrame> _allFramesInProject;
        protected List<WallAndFrames> _allFramesByHost;
        protected List<Element> _allFrameHostsInProjectEvenNotFramed;
        protected List<Element> _allFrameElementsInProject;
        protected List<Tuple<FramingHost, List<FamilyInstance>>> _allFramesElementsByHost;
        protected List<Tuple<FramingHost, List<Part>>> _allFramesPartsByHost;

        private bool _framesCollected;
        private bool _elementsCollected;

        public NumberingSetupFramesCache(Document doc)
        {
            _doc = doc;
        }

        public List<WallAndFrames> AllFramesByHost => Frames(() => _allFramesByHost);

        public List<Element> AllFrameHostsInProjectEvenNotFramed => Frames(() => _allFrameHostsInProjectEvenNotFramed);

        public List<Element> AllFrameElementsInProject => Elements(() => _allFrameElementsInProject);

        public List<Tuple<FramingHost, List<FamilyInstance>>> AllFramesElementsByHost => Elements(() => _allFramesElementsByHost);

        public List<Tuple<FramingHost, List<Part>>> AllFramesPartsByHost => Elements(() => _allFramesPartsByHost);

        /// <summary>The framed hosts of the current tool with their frames, and all its hosts.</summary>
        protected virtual void InitAllFrames()
        {
            _allFramesByHost = AllProjectFrames.GetAllProjectFramesGroupedByHost(_doc);
            _allFramesInProject = _allFramesByHost.SelectMany(x => x.Frames).ToList();
            _allFrameHostsInProjectEvenNotFramed = AllProjectFrames.GetAllFrameHostsInProjectEvenNotFramed(_doc)
                .Select(x => x.DirectFrameHost).ToList();
        }

        /// <summary>The members of all frames, with the members and the parts of each framed host.</summary>
        protected virtual void InitAllElementsAndHostWithElementsPairs()
        {
            _allFrameElementsInProject = AllProjectFrames.GetAllFrameElements(_doc, ValidFrameHostTypes.GetValidFrameHostTypes(),
                out _allFramesElementsByHost, out _allFramesPartsByHost).Cast<Element>().ToList();
        }

        private List<T> Frames<T>(Func<List<T>> field)
        {
            if (!_framesCollected)
            {
                InitAllFrames();
                _framesCollected = true;
            }
            return field() ?? new List<T>();
        }

        private List<T> Elements<T>(Func<List<T>> field)
        {
            if (!_elementsCollected)
            {
                InitAllElementsAndHostWithElementsPairs();
                _elementsCollected = true;
            }
            return field() ?? new List<T>();
        }
    }
}
