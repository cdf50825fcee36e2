/*
 * Resolves a side to one plane of a FourBoundingPlanes set and projects points onto that plane.
 * The strategy's factory maps each side to a plane, and that mapping is evaluated once for all
 * four sides in the constructor. Later assignments to the FourBoundingPlanes properties are
 * therefore not seen by GetPointOnPlane.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
	public class PossitionTypePlanes
	{
		private readonly FourBoundingPlanes _fourBoundingPlanes;
		private readonly Func<PositionType, FourBoundingPlanes, Plane> _possitionToPlaneFactory;

		/// <summary>
		/// Filled by Init with exactly the four keys Left, Right, Bottom and Top. Calling Add a
		/// second time for the same key would throw.
		/// </summary>
		private readonly Dictionary<PositionType, Plane> _simplePositionTypeToPlane =
			new Dictionary<PositionType, Plane>();

		public PossitionTypePlanes(FourBoundingPlanes fourBoundingPlanes,
			Func<PositionType, FourBoundingPlanes, Plane> possitionToPlaneFactory)
		{
			_possitionToPlaneFactory = possitionToPlaneFactory;
			_fourBoundingPlanes = fourBoundingPlanes;
			Init();
		}

		private void Init()
		{
			_simplePositionTypeToPlane.Add(PositionType.Left,
				_possitionToPlaneFactory.Invoke(PositionType.Left, _fourBoundingPlanes));
			_simplePositionTypeToPlane.Add(PositionType.Right,
				_possitionToPlaneFactory.Invoke(PositionType.Right, _fourBoundingPlanes));
			_simplePositionTypeToPlane.Add(PositionType.Bottom,
				_possitionToPlaneFactory.Invoke(PositionType.Bottom, _fourBoundingPlanes));
			_simplePositionTypeToPlane.Add(PositionType.Top,
				_possitionToPlaneFactory.Invoke(PositionType.Top, _fourBoundingPlanes));
		}

		public XYZ GetPointOnPlane(XYZ point, PositionType simplifiedPosition)
		{
			// A side other than those four throws KeyNotFoundException here; the projection itself
			// is done by ProjectionUtils.PointProjectionOnPlane.
			return ProjectionUtils.PointProjectionOnPlane(_simplePositionTypeToPlane[simplifiedPosition], point);
		}
	}
}
