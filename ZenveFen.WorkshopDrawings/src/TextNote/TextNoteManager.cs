/*
 * Creates Revit text notes next to dimensions and records each one it creates. The dimension
 * overload asks the position strategy for the underline origin, direction and alignment, shifts
 * the origin by the settings offset scaled to the view, picks zero or a quarter-turn rotation from
 * the dimension direction, and passes the data to the second overload. That overload inserts the
 * note, sets its type and alignment, regenerates the document, estimates its width from the font,
 * and for above-line placement moves it perpendicular to the line. CreatedTextNotes accumulates
 * one entry per created note across calls.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.TextNote.Persistance;
using ZenveFen.WorkshopDrawings.TextNote.TextNotePossition;

using Plane = Autodesk.Revit.DB.Plane;

namespace ZenveFen.WorkshopDrawings.TextNote
{
	public class TextNoteManager
	{
		private readonly TextNoteType _tnType;

		private readonly View _view;
		private Plane _viewPlane;

		private readonly TextNoteGeneralSettingsBase _settingsBase;

		private readonly ITextNotePossitionStrategy _textNotePossitionStrategy;

		public List<Element> CreatedCorners = new List<Element>();
		/// <summary>
		/// Grows by one entry per non-null note created; this class does not clear it.
		/// </summary>
		public List<TextNoteExtendedInfo> CreatedTextNotes = new List<TextNoteExtendedInfo>();

		public TextNoteManager(TextNoteType tnType, View view, TextNoteGeneralSettingsBase settings, ITextNotePossitionStrategy textNotePossitionStrategy)
		{
			_textNotePossitionStrategy = textNotePossitionStrategy;
			_tnType = tnType;
			_view = view;
			_settingsBase = settings;
		}

		public View View => _view;

		public Autodesk.Revit.DB.TextNote CreateTextNote(Dimension dimension, PositionType simplifiedPosition, string dimensionComment)
		{
			var horizontal = IsHorizontal(dimension);

			// směr podtržení textu
			var textNodeUnderlineDirection = _textNotePossitionStrategy.GetTextNoteLineDirection(simplifiedPosition);

			// směr textu v 3D prostoru – je to buď Y nebo X, nebo -X směr na půdokrysu. Jindy pro XZ pohledy je tento směr rotován
			var vecRotatedAlongViewByRotationSettins = _view.UpDirection;
			// Vertical dimensions use the negated right direction as the text's up vector,
			// matching the quarter-turn rotation set below.
			if (!horizontal)
			{
				vecRotatedAlongViewByRotationSettins = _view.RightDirection.Negate();
			}

			// bod na přímce, kde začíná podtržený text
			var textNodeUnderlineStartPossition = _textNotePossitionStrategy.GetTextNotePositionOrigin(dimension, simplifiedPosition);;

			double offset = 0;
			// Without settings the offset stays zero and the strategy's origin is used unchanged.
			if(_settingsBase != null)
			{
				offset = _settingsBase.Offset;
				if (!offset.IsZero())
				{
					// Offset is paper distance, so it is scaled: offset 0.01 at scale 50 moves the
					// origin 0.5 along the underline direction.
					textNodeUnderlineStartPossition += textNodeUnderlineDirection * (offset * _view.Scale);
				}
			}

			double rotation = 0;
			if (!horizontal)
			{
				rotation = Math.PI / 2;
			}

			// Possition holds the shifted point while the underline start is asked from the
			// strategy again, so their distance reflects the offset.
			var data = new TextNoteCreationData
			{
				Possition = textNodeUnderlineStartPossition,
				TextNodeUnderlineStartPossition = _textNotePossitionStrategy.TextNodeUnderlineStartPossition(dimension, simplifiedPosition),
				TextNodeUnderlineDirection = textNodeUnderlineDirection,
				Offset = offset,
				Text = dimensionComment,
				SimplifiedPosition = simplifiedPosition,
				Alignment = _textNotePossitionStrategy.GetTextNoteTextAlignment(simplifiedPosition),
				Rotation = rotation
			};

			return CreateTextNote(data, _view, _tnType, vecRotatedAlongViewByRotationSettins, dimension);
		}

		private bool IsHorizontal(Dimension dimension)
		{
			// A dimension counts as horizontal when its line is not parallel to the view's up
			// direction in either sense; this assumes the dimension's curve is a Line.
			return !VectorUtils.IsVectorsEqualAnySide(_view.UpDirection, (dimension.Curve as Line).Direction);
		}


		public Autodesk.Revit.DB.TextNote CreateTextNote(TextNoteCreationData creationData, View view, TextNoteType textNoteType, XYZ verticalDirectionForTextOriginal, Dimension dim)
		{
			var tn = ZenveFen.ElementUtils.TextNoteUtils.NewTextNote(view.Document, view, creationData.Possition, creationData.Alignment, creationData.Text, textNoteType, creationData.Rotation);

			// A null note skips all adjustments and is returned as null without being recorded.
			if (tn != null)
			{
				if (textNoteType != null)
				{
					tn.ChangeTypeId(textNoteType.Id);
				}

				tn.SetParameterValue(BuiltInParameter.TEXT_ALIGN_HORZ, (int)creationData.Alignment);
				tn.SetParameterValue(BuiltInParameter.TEXT_ALIGN_VERT, (int)TextAlignFlags.TEF_ALIGN_MIDDLE);

				// Regenerating here lets the width and height reads below see the type and
				// alignment just set.
				ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(view.Document);

				var font = TextNoteUtils.GetFont(tn.TextNoteType);
				var size = TextNoteUtils.GetTextWidth(font, tn.Text);
				// Pixel width converted to feet: 432 pixels give 432 / 864 = 0.5.
				var newWidth = size.Width * KoefPixelsToFeet; // chápu to tak, že Width je neškálovaná právě proto

				double widthCoef2 = tn.TextNoteType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.LEADER_OFFSET_SHEET);
				// The type's leader offset is added once for each side.
				newWidth += 2 * widthCoef2;


				// Není podsván 2016 sestava vkládání TextNote
				if (!TextNoteUtils.InsertTextNotesBy2016Methods)
				{
					// Width is scaled to model units, then FixWidthToFit may shrink it; a failure
					// there leaves this width.
					tn.Width = newWidth * view.Scale;
					FixWidthToFit(tn);
				}

				// Model distance between insertion point and underline start, divided by the view
				// scale below so it joins the paper-space width and offset.
				var rdistOffset = creationData.Possition.DistanceTo(creationData.TextNodeUnderlineStartPossition); // potřebuju poznat, jaká je totální délka překryvu kóty
				// Recorded length example: width 0.05, offset 0.01, distance 1.0 at scale 100
				// gives 0.05 + 0.01 + 0.01 = 0.07.
				CreatedTextNotes.Add(new TextNoteExtendedInfo(tn, creationData.TextNodeUnderlineStartPossition, creationData.TextNodeUnderlineDirection, newWidth + creationData.Offset + rdistOffset / _view.Scale, creationData.SimplifiedPosition, dim?.DimensionType?.Name));

				// Above-line placement lifts the note by half its height, lowers it by 3% of its
				// height (0.30 / 10), then lifts it by the dimension type's text-to-line distance,
				// each scaled by the view.
				if (_settingsBase != null && _settingsBase.TextNotePositionType == TextNotePosition.AboveLine)
				{
					double widthCoef = dim.DimensionType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.TEXT_DIST_TO_LINE);

					tn.MoveElement(verticalDirectionForTextOriginal * ((tn.Height / 2) * _view.Scale), true);
					tn.MoveElement(verticalDirectionForTextOriginal.Negate() * (tn.Height * 0.30 * _view.Scale / 10), false);

					tn.MoveElement(verticalDirectionForTextOriginal * (widthCoef * _view.Scale), true);
				}
			}

			return tn;
		}

		private static void FixWidthToFit(Autodesk.Revit.DB.TextNote tn)
		{
			try
			{
				// Exceptions from fitting are swallowed so note creation continues with the width
				// set before.
				tn.FixWidthToFit();
			}
			catch{}
		}

		/// <summary>
		/// 864 pixels make one foot.
		/// </summary>
		private static readonly double KoefPixelsToFeet = 1 / 864d;
	}
}
