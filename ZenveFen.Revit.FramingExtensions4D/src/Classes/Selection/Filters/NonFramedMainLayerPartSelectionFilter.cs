/*
 * Accepts parts that come from a category the framing tool handles, are not split, and lie in a
 * layer whose framing type is Frame. A part's layer type is found by collecting every part of its
 * host together with layer link info. Those results are memoized per part id for the filter's
 * lifetime, so one host lookup serves all of that host's parts. References are always rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{

	public class NonFramedMainLayerPartSelectionFilter: ISelectionFilter
	{
		private readonly List<int> _builtinCategoriesOfFramingTool;

		public NonFramedMainLayerPartSelectionFilter()
		{
			// The tool's category ids are captured once, at construction.
			_builtinCategoriesOfFramingTool = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
		}


		public bool AllowElement(Element elem)
		{
			if (!(elem is Part part)) return false;
			// Category is compared by the original category id of the part as an integer, not by
			// the part's own category.
			if (!_builtinCategoriesOfFramingTool.Contains(part.OriginalCategoryId.IntegerValue)) return false;
			if (PartUtilities.IsPartSplitted(part))
				return false;
			if (GetPartLayerFramingType(part) == FrameLayerType.Frame)
				return true;
			return false;
		}

		/// <summary>
		/// Lives as long as the filter instance and entries are never removed, so a part keeps the
		/// layer type first recorded for it.
		/// </summary>
		readonly Dictionary<ElementId, FrameLayerType> _partIdToFramingLayerCache = new Dictionary<ElementId, FrameLayerType>();

		private FrameLayerType GetPartLayerFramingType(Part part)
		{
			// A cache hit skips rebuilding the host's whole layer list.
			if (_partIdToFramingLayerCache.ContainsKey(part.Id))
				return _partIdToFramingLayerCache[part.Id];

			var host = PartUtilities.GetPartsHost(part);
			var layers = AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(new FramingHost(host));
			AddToCache(layers);

			// Checked again after filling. A part not found among its host's layers yields
			// INVALID, and that miss is not cached, so the host is collected again on the next
			// call.
			if (_partIdToFramingLayerCache.ContainsKey(part.Id))
				return _partIdToFramingLayerCache[part.Id];

			return FrameLayerType.INVALID;
		}

		private void AddToCache(List<LayerWithLayerLinkInfoAndParts> hostObjectLayers)
		{
			foreach (var layer in hostObjectLayers)
			{
				// Skipping ids already present keeps Dictionary.Add from throwing when a part
				// appears in more than one layer. The first layer seen wins.
				layer.Parts.Where(part => !_partIdToFramingLayerCache.ContainsKey(part.Id)).ForEachExt(part => _partIdToFramingLayerCache.Add(part.Id, layer.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType));
			}
		}

		public bool AllowReference(Reference reference, XYZ position)
		{
			return false;
		}
	}
}
