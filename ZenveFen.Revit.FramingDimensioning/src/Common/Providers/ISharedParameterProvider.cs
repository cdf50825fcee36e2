/*
 * Provides parameters with their categories, either all of them or only those that a predicate
 * over an integer category value allows.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;


namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
  public interface ISharedParameterProvider
  {
    IEnumerable<ParameterWithCategories> Provide();

    IEnumerable<ParameterWithCategories> Provide(Func<int, bool> categoryAllower);
  }
}
