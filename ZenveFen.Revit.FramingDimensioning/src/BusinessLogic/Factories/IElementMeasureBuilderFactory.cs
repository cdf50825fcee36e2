using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Makes, for a configuration, the factory that measures a set of elements as one system.
    /// </summary>
    public interface IElementMeasureBuilderFactory<in THelper> : IFactory<IFactory<SystemMeasurementInfo, IEnumerable<Element>>, THelper>
    {
    }
}
