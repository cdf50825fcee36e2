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
	}
}
