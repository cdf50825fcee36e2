/*
 * Switches the LinkWithConfiguration flag on every custom connection inside one saved opening
 * configuration, then saves that configuration again. The public entry takes a grid row and picks
 * a repository by join kind: joined-opening configs when an opening-to-opening join type is set,
 * plain opening configs otherwise. It then finds the config whose GUID matches the row and hands
 * it to a private overload that sets the flag and persists. Nothing happens while the global link
 * feature is off, and every failure is swallowed.
 */
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration
{
    public class CommonLinkWithConfigurationForOpening
    {
        private FrameConfigurationData _confData;
        public CommonLinkWithConfigurationForOpening(FrameConfigurationData confData)
        {
            _confData = confData;
        }

        public void LinkWithConfigurationChanged(bool linkWithConfiguration, CobnfigurationFromToItem row)
        {
            if (!GLOBAL_SETTINGS.EnableLinkToConfiguration)
            {
                return;
            }

            try
            {
                // Any join type other than Invalid means the row belongs to an opening-to-opening
                // join, which the joined-config path handles.
                if (_confData.OpeningToOpeningJoinType != OpeningOpeningJoinType.Invalid)
                {
                    LinkWithConfigurationChangedJ(linkWithConfiguration, row);
                    return;
                }

                // If no template matches the row's GUID, Find returns null and reading Name
                // throws. The catch then ends the call before any config is changed.
                var name = row.AllTemplates.ToList().Find(x => x.GUID == row.ConfigurationGUID.GUID).Name;
                CustomConnectionBase cb = null;
                

                var repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(_confData), cb , GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, _confData.OpeningType);
                // A GUID with no matching config yields null, which the private overload ignores.
                var config = repo.Configurations.FirstOrDefault(x => x.Item.GUID == row.ConfigurationGUID.GUID);

                LinkWithConfigurationChanged(config?.Item, linkWithConfiguration);

            }
            catch
            {
            }
        }


        public void LinkWithConfigurationChangedJ(bool linkWithConfiguration, CobnfigurationFromToItem row)
        {
            try
            { 
                // The same template gate as above applies: an unmatched GUID throws here and
                // nothing is changed.
                var name = row.AllTemplates.ToList().Find(x => x.GUID == row.ConfigurationGUID.GUID).Name; 

                CustomConnectionBase cb = null;


                var repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(_confData, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache);
                var config = repo.Configurations.FirstOrDefault(x => x.Item.GUID == row.ConfigurationGUID.GUID);

                LinkWithConfigurationChangedJ(config?.Item, linkWithConfiguration);
            }
            catch
            {
            }

        }


        /// <summary>
        /// Reflection collects every CustomConnectionBaseBase property of the config and sets the
        /// flag on each. The config's file is then rewritten in _confData's folder under its own
        /// ConfigurationName.
        /// </summary>
        void LinkWithConfigurationChanged(FrameInfoOpeningConfig openingConfig, bool linkWithConfiguration)
        {
            try
            {
                if (openingConfig != null)
                {
                    var cbList = ReflectionUtils.FindPropertiesOfType<CustomConnectionBaseBase>(openingConfig);
                    cbList.ForEachExt(cc =>
                        {
                            cc.LinkWithConfiguration = linkWithConfiguration;
                        });
                    openingConfig.Persist(_confData);
                }
            }
            catch 
            {
            }
        }


        void LinkWithConfigurationChangedJ(JoinedOpeningConfig openingConfig, bool linkWithConfiguration)
        {
            try
            {
                if (openingConfig != null)
                {
                    var cbList = ReflectionUtils.FindPropertiesOfType<CustomConnectionBaseBase>(openingConfig);
                    cbList.ForEachExt(cc =>
                      {
                          cc.LinkWithConfiguration = linkWithConfiguration;
                      });
                    openingConfig.Persist(_confData);
                }
            }
            catch 
            {
            }
        }
    }
}
