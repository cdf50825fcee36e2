/*
 * Specialises the note manager for smart dimensions: a formula is evaluated into comment text and
 * a note is created only when that text is not blank. Its position strategy is built from the
 * bounding planes, passed for both plane arguments. A static helper lists the distinct elements a
 * dimension references, dropping the end references.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;
using ZenveFen.WorkshopDrawings.TextNote.TextNotePossition;

namespace ZenveFen.WorkshopDrawings.TextNote
{
	/// <summary>
	/// Manager pro SmartDimensions dimensions tagy
	/// </summary>
	public class TextNoteManagerSmartDimensions : TextNoteManager
	{
		private readonly TextNoteFormulaEvaluator _textNoteFormulaEvaluator;

		public TextNoteManagerSmartDimensions(FourBoundingPlanes boundingPlanes, TextNoteType tnType, View view, TextNoteGeneralSettingsBase settings, TextNoteFormulaEvaluator textNoteFormulaEvaluator) : base(tnType, view, settings, new DefaultSmartDimesnionsTextNotePossitionStrategy(view, boundingPlanes, boundingPlanes))
		{
			_textNoteFormulaEvaluator = textNoteFormulaEvaluator;
		}

		public Autodesk.Revit.DB.TextNote CreateTextNotesSmartDimensions(Dimension dimension, PositionType simplifiedPosition, TextNoteFormula.TextNoteFormula formula, TextNoteText textNoteText)
		{
			// The evaluator receives the element-list helper as a delegate.
			var dimensionComment = _textNoteFormulaEvaluator.GetDimensionComment(dimension, formula, textNoteText, GetElementsInDimensionForCountPurposes);

			// Null, empty or whitespace text creates nothing and returns null.
			if (!string.IsNullOrWhiteSpace(dimensionComment))
				return CreateTextNote(dimension, simplifiedPosition, dimensionComment);

			return null;
		}

		public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim)
		{
			return GetElementsInDimensionForCountPurposes(dim, null);
		}

		public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim, Element mainElement)
		{
			var elementsInDimension = dim.GetElements();

			// With a main element and exactly two references, only the main element is removed;
			// otherwise the first and last are dropped while more than one remains. Five elements
			// A, B, C, D, A yield B, C, D; two without a main element leave one.
			if (elementsInDimension.Count == 2 && mainElement != null)
				elementsInDimension.RemoveAll(x => x.Id == mainElement.Id);
			else
			{
				if (elementsInDimension.Count > 1)
					elementsInDimension.RemoveAt(0);
				if (elementsInDimension.Count > 1)
					elementsInDimension.RemoveAt(elementsInDimension.Count - 1);
			}

			// Repeated elements are reduced to one per element id.
			return elementsInDimension.DistinctByExt(x => x.Id).ToList();
		}
	}
}
