/*
 * Accepts studs that SearchTrimmerStuds, called with the flags true and false, finds in frames
 * cached per host. GetFromCache later returns the first cached frame holding the element as a
 * trimmer, together with its wall. It uses the same flags, so it agrees with AllowElement.
 */
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
	public class TrimmerInJoinedOpeningSelectionFilter: CachedFramesFilter, ISelectionFilter
	{
		public TrimmerInJoinedOpeningSelectionFilter():base((frame, element)=> frame.SearchTrimmerStuds(element.UniqueId, true, false) != null)
		{
		}

		public bool AllowElement(Autodesk.Revit.DB.Element element){
			if (element == null)
				return false;
			if (element.Category == null)
				return false;
			if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
				return false;
			if (element is Autodesk.Revit.DB.FamilyInstance fi)
			{
				try
				{
					var studInfo = StudInfo.GetStudInfoFromElement(fi);
					var openingId = studInfo?.OpeningUID;
					if (!string.IsNullOrWhiteSpace(openingId))
					{
                        // A cache hit answers before the frame host is resolved.
                        if (CheckInCache(element))
                            return true;

						FramingHost frameHost = studInfo.GetFrameHost(element.Document);
						// A host that is already cached is not loaded again, so a miss on that
						// host is final.
						if (frameHost != null && !IsInCache(frameHost.UniqueId))
						{
							// Every frame returned for the host is cached under its UniqueId. A
							// null result leaves the host uncached, so it is looked up again on
							// the next call.
							var frames = frameHost.GetTotalFramesFromElement();
							if (frames != null)
							{
								AddToCache(frameHost.UniqueId, frames);
								if (CheckInCache(element))
									return true;
							}
						}
					}
				}
				catch{}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Needs AllowElement to have cached the element's host first. Returns null when no cached
		/// frame holds the element as a trimmer, or when a lookup throws.
		/// </summary>
		public WallAndFrames GetFromCache(Autodesk.Revit.DB.Element elem, out Classes.DataClasses.Opening.FrameOpening joinedOpening)
		{
			joinedOpening = null;
			try
			{
				foreach (var cacheEntry in Cache)
				{
					foreach (var frame in cacheEntry.Value)
					{
						if (frame.SearchTrimmerStuds(elem.UniqueId, out joinedOpening, true, false) != null)
						{
							// The cache key is the host's UniqueId, so it resolves back to the
							// wall element.
							var wall = CollectorUtils.GetElement(elem.Document, cacheEntry.Key);
							var res = new WallAndFrames(new FramingHost(wall));
							res.AddFrame(frame);
							return res;
						}
					}
				}
			}catch{}
			return null;
		}

		public bool AllowReference(Autodesk.Revit.DB.Reference refer, Autodesk.Revit.DB.XYZ point)
		{
			return false;
		}		
	}
}
