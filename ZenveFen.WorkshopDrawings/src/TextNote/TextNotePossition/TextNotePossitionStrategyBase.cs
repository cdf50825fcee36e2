/*
 * Implements the position strategy using two plane lookups built with the same side-to-plane
 * factory: one over the note placement bounds and one over the element's own sides. It also holds
 * per-side alignment and line-direction tables supplied by the subclass. For a dimension, both
 * point queries project the origin of the dimension's line onto the plane chosen for the side. The
 * result is the note origin on the placement bounds, or the underline start on the element.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
	public class TextNotePossitionStrategyBase : ITextNotePossitionStrategy
	{
		private readonly PossitionTypePlanes _possitionTypePlanesOfTextNotePlacementBounds;
		private readonly PossitionTypePlanes _possitionTypePlanesOfElementSides;
		private readonly Dictionary<PositionType, TextAlignFlags> _simplePositionTexNoteTextAlignment;
		private readonly Dictionary<PositionType, XYZ> _simplePositionToTextNoteLineDirection;

		public TextNotePossitionStrategyBase(FourBoundingPlanes textNotePlacementBounds,
			FourBoundingPlanes elementBoundingPlanes,
			Func<PositionType, FourBoundingPlanes, Plane> possitionToPlaneFactory,
			Dictionary<PositionType, TextAlignFlags> possitionToTextAllign,
			Dictionary<PositionType, XYZ> possitionToTextNoteLineDirection)
		{
			_possitionTypePlanesOfTextNotePlacementBounds =
				new PossitionTypePlanes(textNotePlacementBounds, possitionToPlaneFactory);
			// Both lookups use the same factory, so for any side both point queries resolve to the
			// corresponding plane of their own set.
			_possitionTypePlanesOfElementSides = new PossitionTypePlanes(elementBoundingPlanes, possitionToPlaneFactory);

			_simplePositionTexNoteTextAlignment = possitionToTextAllign;
			_simplePositionToTextNoteLineDirection = possitionToTextNoteLineDirection;
		}

		public XYZ GetTextNotePositionOrigin(Dimension dimension, PositionType simplifiedPosition)
		{
			// Requires a linear dimension, because the curve is read as a Line and its Origin is
			// the point that gets projected.
			return _possitionTypePlanesOfTextNotePlacementBounds.GetPointOnPlane((dimension.Curve as Line).Origin,
				simplifiedPosition);
		}

		public XYZ TextNodeUnderlineStartPossition(Dimension dimension, PositionType simplifiedPosition)
		{
			// Uses the same origin and side as GetTextNotePositionOrigin, but projects onto the
			// element-side planes instead of the placement bounds.
			return _possitionTypePlanesOfElementSides.GetPointOnPlane((dimension.Curve as Line).Origin,
				simplifiedPosition);
		}

		public TextAlignFlags GetTextNoteTextAlignment(PositionType simplifiedPosition)
		{
			// Both table lookups throw KeyNotFoundException for a side that is missing from the
			// dictionary the subclass passed in.
			return _simplePositionTexNoteTextAlignment[simplifiedPosition];
		}

		public XYZ GetTextNoteLineDirection(PositionType simplifiedPosition)
		{
			return _simplePositionToTextNoteLineDirection[simplifiedPosition];
		}
	}
}
