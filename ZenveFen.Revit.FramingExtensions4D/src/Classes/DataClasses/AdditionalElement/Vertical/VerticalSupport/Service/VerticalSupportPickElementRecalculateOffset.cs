/*
 * Lets the user pick a line-based element and turns it into a lock offset for a vertical support
 * stud. The offset is the distance from the support's origin point to the picked element's
 * location line, measured along the frame's left-to-right direction. Any failure, or a distance
 * that is not positive, yields 0.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service
{
	public class VerticalSupportPickElementRecalculateOffset
	{
		readonly WallFramingManager _frameManager;
		readonly AdditionalVerticalAdditionalStudCreateData _createData;
		private readonly Document _doc;

		public VerticalSupportPickElementRecalculateOffset(WallFramingManager frameManager, AdditionalVerticalAdditionalStudCreateData createData)
		{
			_frameManager = frameManager;
			_doc = _frameManager.FrameHost.Document;
			_createData = createData;
		}

		/// <summary>
		/// Returns true once an element was picked, even when the recalculated offset is 0. It
		/// returns false if nothing was picked or the prompt threw.
		/// </summary>
		public bool SelectElementRecalculateOffset(out double offset)
		{
			offset = 0;
			try
			{
				// The selection filter is built from the frame's bottom-to-top vector.
				var line = new UIDocument(_doc).PromptUserToSelectInModel(ObjectType.Element,
					new LocationLineByVectorSelectionFilter(_frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop),
					FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"));
				if (line != null)
				{
					offset = RecalculateOffset(line.GetLocationCurveLineAsCopy());
					return true;
				}
			}
			catch
			{
				// ignored
			}
			return false;
		}

		/// <summary>
		/// The selected line is made unbound, so the origin projects onto its infinite extension
		/// rather than being clamped to its ends.
		/// </summary>
		double RecalculateOffset(Line selectedLineToRecalculateFrom)
		{
			try
			{
				var originPoint = new VerticalSupportUtility(_createData, _frameManager).GetOriginPoint();
				if (originPoint != null)
				{
					// Example: the origin is at 0 along left-to-right, and the projection lands at
					// 0.5, which gives 0.5. A projection at -0.5 gives a negative value, so 0 is
					// returned.
					var endPoint = selectedLineToRecalculateFrom.MakeLineUnbound().GetPointProjected(originPoint);
					var offset = originPoint.GetDistanceInVerctorWithSign(endPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV
						.LeftToRight);
					if (offset > 0)
					{
						return offset;
					}
				}
			}
			catch
			{
				// ignored
			}
			return 0;
		}
	}
}
