/*
 * Base for selection filters that remember the frames already read from each frame host, keyed by
 * the host's UniqueId, and test elements against them with a predicate given at construction.
 * Subclasses check the cache first. They load a host's frames through AddToCache only when
 * IsInCache reports the host absent. GetFrame later returns the matching frame from the same
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CachedFramesFilter : ICachedFramesGet
    {
        #region Fields and properties

        protected readonly Dictionary<string, List<TotalFrame>> Cache = new Dictionary<string, List<TotalFrame>>();

        private readonly Func<TotalFrame, Element, bool> _existInFrame;
        #endregion

        #region Constructors

        public CachedFramesFilter(Func<TotalFrame, Element, bool> existInFrame)
        {
            _existInFrame = existInFrame;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Scans every cached frame of every host; an exception thrown by the predicate stops the
        /// scan and yields false.
        /// </summary>
        public bool CheckInCache(Element elem)
        {
            try
            {
                foreach (KeyValuePair<string, List<TotalFrame>> item in Cache)
                {
                    foreach (TotalFrame item1 in item.Value)
                    {
                        if (_existInFrame(item1, elem))
                            return true;
                    }
                }
            }
            catch
            {

            }

            return false;
        }

        protected void AddToCache(string frameHostUid, List<TotalFrame> frames)
        {
            // The first list stored for a host wins; later calls with the same key are ignored.
            if (!Cache.ContainsKey(frameHostUid))
            {
                Cache.Add(frameHostUid, frames);
            }
        }

        protected void AddToCache(FramingHost frameHost)
        {
            List<TotalFrame> result = frameHost.GetTotalFramesFromElement();
            // A null frame list is not stored, so IsInCache stays false and the host is read again
            // on the next call.
            if (result != null)
                AddToCache(frameHost.UniqueId, result);
        }

        protected bool IsInCache(string frameHostUid)
        {
            return Cache.ContainsKey(frameHostUid);
        }

        public bool ExistInFrame(TotalFrame frame, Element element)
        {
            return _existInFrame(frame, element);
        }

        public TotalFrame GetFrame(Element element)
        {
            // Null when no cached frame matches; with several matches, the first in dictionary
            // enumeration order is returned.
            return Cache.Values.SelectMany(x => x).FirstOrDefault(x => _existInFrame(x, element));
        }
        #endregion

    }
}
