/*
 * Measures the lines of a rebar element as seen in a view, treating each line as an edge placed by
 * the face transform.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using System.Collections;
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
	public class RebarFaceMeasure : FaceMeasure
	{
		private View _view;
		private Element _rebar;

		public RebarFaceMeasure(Element rebar, View view, Face face, Transform transform, XYZ xView, XYZ yView)
			:base(face, transform, xView, yView)
		{
			_rebar = rebar;
			_view = view;
			// During the base constructor the rebar and view are still null, so no edges are
			// produced; Initialize runs again once they are set.
			Initialize();
		}

		public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
		{
			if (_rebar != null && _view != null)
			{
				Transform t;
				// The transform returned through t is not used; every line is paired with
				// FaceTransform instead.
				var linesAndTransforms = LineUtils.GetLinesAntTransformsAll(_rebar, out t, true, _view);
				foreach (var item in linesAndTransforms)
				{
					yield return new EdgeWithTransform(new EdgeOrVirtualEdge(item.Item1), FaceTransform);
				}
			}
		}
	}
}
