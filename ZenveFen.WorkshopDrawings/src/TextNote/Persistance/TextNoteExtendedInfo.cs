/*
 * A read-only record that ties a Revit text note to the dimension it annotates: the dimension
 * origin, the direction and width of the note's line, the side it was placed on, and a dimension
 * type name.
 */
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.WorkshopDrawings.TextNote.Persistance
{
	public class TextNoteExtendedInfo
	{
		public readonly Autodesk.Revit.DB.TextNote TNote;
		public readonly XYZ DimensionOrigin;
		public readonly XYZ TextNoteLineDirection;
		public readonly double TextNoteWidth;
		/// <summary>
		/// The same side key that the position strategies use to choose a plane, a text alignment
		/// and a line direction.
		/// </summary>
		public readonly PositionType SimplifiedPosition;

		public string TextNotedDimensionTypeName { get; }

		public TextNoteExtendedInfo(Autodesk.Revit.DB.TextNote textNote, XYZ dimensionOrigin, XYZ textNoteLineDirection,
			double textNoteWidth, PositionType simplifiedPosition,
			string textNotedDimensionTypeName)
		{
			TextNotedDimensionTypeName = textNotedDimensionTypeName;
			TNote = textNote;
			DimensionOrigin = dimensionOrigin;
			TextNoteLineDirection = textNoteLineDirection;
			TextNoteWidth = textNoteWidth;
			SimplifiedPosition = simplifiedPosition;
		}
	}
}
