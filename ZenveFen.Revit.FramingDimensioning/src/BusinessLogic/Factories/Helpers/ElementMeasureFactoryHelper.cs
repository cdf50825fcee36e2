/*
 * Bundles the inputs a measurement factory needs for one element: the element itself, a delegate
 * that returns its faces with their transforms, and the view's horizontal and vertical direction
 * vectors. All four values are set once in the constructor, and the setters are private, so the
 * holder does not change afterwards.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    public class ElementMeasureFactoryHelper
    {

        public ElementMeasureFactoryHelper(Element instance, Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY)
        {
            Instance = instance;
            FacesProvider = facesProvider;
            ViewX = viewX;
            ViewY = viewY;
        }

        public Element Instance { get; private set; }

        /// <summary>
        /// Stored but not invoked here; faces are only computed when a caller runs this delegate on
        /// an element.
        /// </summary>
        public Func<Element, ICollection<FaceAndTransfom>> FacesProvider { get; private set; }

        public XYZ ViewX { get; private set; }

        public XYZ ViewY { get; private set; }

    }
}
