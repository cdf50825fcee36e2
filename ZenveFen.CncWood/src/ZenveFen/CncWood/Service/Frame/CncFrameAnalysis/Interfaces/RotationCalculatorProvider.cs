/*
 * Maps the host element to the function that turns its bounding planes into a rotation transform.
 * Three specific category ids, parts, floors and ceilings, roofs and views use TranformToXZ, while
 * walls and trusses use TranformToX. Any other host gets VoidTransform, and the category checks
 * run before the type checks.
 */
using System;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using static ZenveFen.CncWood.Service.Frame.CncFrameUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
	public class RotationCalculatorProvider : IRotationCalculatorProvider
	{
		public Func<BoundingPlanes, Transform> Provide(IParsedHost item)
		{
			if (item.Frame.HostElement.Category.Id.IntegerValue == -2001320 || item.Frame.HostElement.Category.Id.IntegerValue==-2001330 || item.Frame.HostElement.Category.Id.IntegerValue == -2009030 )
			{
				return TranformToXZ;
			}
			else if (item.Frame.HostElement is Part)
			{
				return TranformToXZ;
			}
			else if (item.Frame.HostElement is Wall || item.Frame.HostElement is Truss)
			{
				return TranformToX;
			}
			else if (item.Frame.HostElement is CeilingAndFloor || item.Frame.HostElement is RoofBase)
			{
				return TranformToXZ;
			}
			else if (item.Frame.HostElement is View)
			{
				return TranformToXZ;
			}


			return VoidTransform;
		}
	}
}
