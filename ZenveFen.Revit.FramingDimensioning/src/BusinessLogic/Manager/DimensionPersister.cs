/*
 * Records a batch of Revit dimensions as one DimensionGroup and returns that group's ID. Both
 * short SaveDimensions overloads feed the three-argument one. It creates the group and stamps it
 * with the configuration ID and name captured at construction. It then hands the group ID text to
 * an EntityRepository built over each dimension and collects the dimensions' integer ids, and only
 * then saves the group through the injected repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class DimensionPersister
    {
        private Guid _configID;
        private IRepository<DimensionGroup> _dimensionRepository;
        private string _configName;

		public DimensionPersister(MeasureConfiguration config, IRepository<DimensionGroup> dimensionRepository) : this(config.ID, config.Name, dimensionRepository)
        {
        }

	    public DimensionPersister(Guid id, string configName, IRepository<DimensionGroup> dimensionRepository)
	    {
		    _configID = id;
		    _configName = configName;
			_dimensionRepository = dimensionRepository;
	    }

	    public Guid SaveDimensions(IEnumerable<Dimension> dimensions)
	    {
		    return SaveDimensions(dimensions, Enumerable.Empty<int>(), false);
	    }

	    public Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<int> elementIds)
	    {
		    return SaveDimensions(dimensions, elementIds, true);
	    }

	    /// <summary>
	    /// With saveWithElements false, elementIds is never read and Elements stays the empty list
	    /// set by DimensionGroup; with it true, a null elementIds makes ToList throw
	    /// ArgumentNullException.
	    /// </summary>
	    public Guid SaveDimensions(IEnumerable<Dimension> dimensions, IEnumerable<int> elementIds, bool saveWithElements)
	    {
		    DimensionGroup assocGroup = new DimensionGroup();
		    assocGroup.ConfigID = _configID;
		    assocGroup.ConfigName = _configName;

		    if (saveWithElements)
		    {
			    assocGroup.Elements = elementIds.ToList();
			}

			// An empty sequence still saves a group with no dimensions, and a dimension listed
			// twice has its id added twice.
			foreach (var dimension in dimensions)
		    {
			    new EntityRepository<string>(new ElementProvider<Dimension>(dimension),
				    s => Guid.Parse(s)).Save(assocGroup.ID.ToString());

				assocGroup.Dimensions.Add(dimension.Id.IntegerValue);
			}

			_dimensionRepository.Save(assocGroup);
		    return assocGroup.ID;
	    }
	}
}
