using System;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
	/// <summary>
	/// Measures a void element using all of its geometry lines that carry a Reference. Lines
	/// without one cannot be dimensioned.
	/// </summary>
	public class VoidMeasure : ElementMeasure
	{
		private ICollection<Tuple<Line, Transform>> _modelLines;

		public VoidMeasure(Element element, XYZ viewX, XYZ viewY)
			: base(element, viewX, viewY)
		{
			SetModelLines(element);
			Initialize();			
		}
		
		private void SetModelLines(Element element)
		{
			Autodesk.Revit.DB.Transform t = Autodesk.Revit.DB.Transform.Identity;
			_modelLines = LineUtils.GetLinesAntTransformsAll(element, out t, true, null).Where(l => l.Item1.Reference != null).ToList();
		}

		/// <summary>
		/// A void is measured by its lines, not by faces, so it holds no face measures.
		/// </summary>
		public override IEnumerable<ElementMeasure> GetInnerMeasurables()
		{
			yield break;
		}

		public override Curve GetLocationCurve()
		{
			return Element.GetLocationCurveCurve();
		}

		public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
		{
			return null;
		}

		public override XYZ GetFarestPoint(XYZ direction)
		{
			return GetAllVertexes().OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault();
		}

		public override IEnumerable<XYZ> GetAllVertexes()
		{
			return GetAllReferences().Keys;
		}

		/// <summary>
		/// The ends of the lines, placed in the project, with the lines' end references; where
		/// two lines share an end, the first line's reference is kept.
		/// </summary>
		public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
		{
			var references = new Dictionary<XYZ, Reference>(_pointEqualityComparer);
			foreach (var lineAndTransform in _modelLines)
			{
				for (int index = 0; index < 2; index++)
				{
					var point = lineAndTransform.Item2.OfPoint(lineAndTransform.Item1.GetEndPoint(index));
					if (!references.ContainsKey(point))
					{
						references.Add(point, lineAndTransform.Item1.GetEndPointReference(index) ?? lineAndTransform.Item1.Reference);
					}
				}
			}
			return references;
		}

		protected override IEnumerable<XYZ> GetHeightVertexes()
		{
			return GetAllVertexes();
		}

		protected override IEnumerable<XYZ> GetLengthVertexes()
		{
			return GetAllVertexes();
		}

		protected override IEnumerable<XYZ> GetWidthVertexes()
		{
			return GetAllVertexes();
		}
	}
}
