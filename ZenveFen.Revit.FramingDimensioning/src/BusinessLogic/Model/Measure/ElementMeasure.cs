/*
 * Base for measures of a whole Revit element: it keeps the element and hands the view's X and Y
 * axes to the base class.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
	public abstract class ElementMeasure : ElementMeasureBase
	{
		public ElementMeasure(Element instance, XYZ viewX, XYZ viewY)
			: base(viewX, viewY)
		{
			Element = instance;
		}

		public Element Element { get; private set; }
	}
}
