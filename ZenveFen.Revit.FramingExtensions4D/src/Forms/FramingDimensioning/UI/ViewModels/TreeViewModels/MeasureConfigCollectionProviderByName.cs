using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// Picks from a collection of measure configurations the one of the given name; none when no
    /// name matches.
    /// </summary>
    public class MeasureConfigCollectionProviderByName : IValueProvider<IEnumerable<MeasureConfigurationWrapper>, MeasureConfigurationWrapper>
    {
        private readonly string _name;

        public MeasureConfigCollectionProviderByName(string name)
        {
            _name = name;
        }

        public MeasureConfigurationWrapper Provide(IEnumerable<MeasureConfigurationWrapper> configurations)
        {
            return configurations?.FirstOrDefault(x => x.Name == _name);
        }
    }
}
