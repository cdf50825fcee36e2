/*
 * Builds a dimension's note text by walking the formula's selected items in order and appending
 * each item's prefix, a value and its suffix. The value is one of three things: the element count,
 * the note's own text, or a parameter of one measured element read through an injected delegate.
 * Both delegates come from the caller, so how parameters are read and how counts are adjusted is
 * decided outside this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula
{
	public class TextNoteFormulaEvaluator
	{
		private readonly Func<string, Element, object> _elementParameterEvaluator;
		/// <summary>
		/// May be null; in that case the quantity is the raw number of listed elements.
		/// </summary>
		private readonly Func<Dimension, int, int> _measuredElementCountInDimension;

		public TextNoteFormulaEvaluator(Func<string, Element, object> elementParameterEvaluator,
			Func<Dimension, int, int> measuredElementCountInDimension)
		{
			_elementParameterEvaluator = elementParameterEvaluator;
			_measuredElementCountInDimension = measuredElementCountInDimension;
		}

		public string GetDimensionComment(Dimension dimension, TextNoteFormula formula,
			TextNoteText textNoteText,
			Func<Dimension, List<Element>> elementsInDimensionForCountPurposes)
		{
			var text = "";
			// If anything throws, the loop stops and the text assembled up to that item is
			// returned. For example, a failure on the second item keeps only the first item's
			// prefix, value and suffix.
			try
			{
				// The element list is fetched once and shared by every Quantity and
				// DimensionComment item in the formula.
				var list = elementsInDimensionForCountPurposes.Invoke(dimension);
				foreach (DimensionMarkMajorItemBase dimensionMarkMajorItemBase in formula.SelectedItems)
				{
					text += dimensionMarkMajorItemBase.Prefix;
					switch (dimensionMarkMajorItemBase.Parameter)
					{
						case DimensionMarkMajorItemType.Quantity:
							text += EvaluateQuantity(dimension, list);
							break;
						case DimensionMarkMajorItemType.DimensionName:
							text += textNoteText.Text;
							break;
						case DimensionMarkMajorItemType.DimensionComment:
							text += EvaluateTextNoteParameter(textNoteText, list);
							break;
					}

					text += dimensionMarkMajorItemBase.Suffix;
				}
			}
			catch
			{
			}

			return text;
		}

		private string EvaluateQuantity(Dimension dim, List<Element> elementsInDimension)
		{
			if (_measuredElementCountInDimension != null)
			{
				// The delegate gets the dimension and the raw list count, and its int result is
				// printed unchanged.
				return _measuredElementCountInDimension.Invoke(dim, elementsInDimension.Count).ToString();
			}

			return elementsInDimension.Count.ToString();
		}

		private string EvaluateTextNoteParameter(TextNoteText textNoteText, List<Element> elementsInDimension)
		{
			Element element = elementsInDimension.FirstOrDefault();
			// With three or more elements, the second one (index 1) is read instead of the first.
			// With an empty list, null is passed to the parameter evaluator.
			if (elementsInDimension.Count > 2)
			{
				element = elementsInDimension[1];
			}

			// The parameter's Id string selects which value the injected evaluator reads from the
			// element.
			object obj = _elementParameterEvaluator.Invoke(textNoteText.Parameter.Id, element);
			if (obj != null)
			{
				// A Material result prints its Name, any other object uses ToString, and a null
				// result yields an empty string.
				if (obj is Material material)
				{
					return material.Name;
				}

				return obj.ToString();
			}

			return string.Empty;
		}
	}
}
