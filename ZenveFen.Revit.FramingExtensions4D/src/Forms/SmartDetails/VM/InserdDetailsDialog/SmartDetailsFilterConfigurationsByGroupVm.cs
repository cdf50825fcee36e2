/*
 * Backs a dialog that picks a configuration group and then lists the configurations belonging to
 * it. The base class holds the chosen group and reads the selectable groups from the groups
 * repository on every access. The derived class resolves an initial group in its constructor, and
 * on each group change it stores the group name into the configurations repository's default info
 * and raises a change for AvailableConfigurations. Reading AvailableConfigurations filters the
 * repository by the current group and, as a side effect, updates IsConfigurationsEnabled and may
 * replace SelectedConfigurationName with a placeholder.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using System.Linq;
using ZenveFen.Revit.WPFStyles.Base;

using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
   public class SmartDetailsFilterConfigurationsByGroupVmBase : BindableBase
   {
      protected readonly ConfigurationsGroupRepositoryWithNoneAndNotAssigned GroupsRepository;
      protected ConfigurationGroupItem _currentGroup = ConfigurationGroupItem.GetNotAssignedItem();

      public  SmartDetailsFilterConfigurationsByGroupVmBase(ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupsRepository, string currentGroup)
      {
         GroupsRepository = groupsRepository;

         // A null name, or one matching no available group, leaves the not-assigned default in
         // place; when several groups share the name, the first one wins.
         if (currentGroup != null && AvailableGroups.Any(x => x.Name == currentGroup))
            CurrentGroup = AvailableGroups.First(x => x.Name == currentGroup);
      }

      public IEnumerable<ConfigurationGroupItem> AvailableGroups => 
         GroupsRepository.Get();

      public virtual ConfigurationGroupItem CurrentGroup
      {
         get => _currentGroup;
         set => SetProperty(ref _currentGroup, value);
      }
   }



   public class SmartDetailsFilterConfigurationsByGroupVm : SmartDetailsFilterConfigurationsByGroupVmBase
   {
      private readonly SettingsConfigurationRepository _configurationsRepository;
      
      /// <summary>
      /// Chains to the full constructor with no explicit group, taking the selected name from the
      /// repository's default configuration info.
      /// </summary>
      public SmartDetailsFilterConfigurationsByGroupVm(SettingsConfigurationRepository configurationsRepository,
         ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupsRepository, string activeGroupName) : this(configurationsRepository, groupsRepository, activeGroupName, null, configurationsRepository.DefaultConfigInfo.ConfigurationName)
      {
      }

      private string _selectedConfigurationName = "";
      /// <summary>
      /// Passing null to the base skips its name lookup, so the overridden CurrentGroup setter,
      /// which writes to _configurationsRepository, does not run before that field is assigned
      /// below.
      /// </summary>
      public SmartDetailsFilterConfigurationsByGroupVm(SettingsConfigurationRepository configurationsRepository,
         ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupsRepository, string activeGroupName,
         ConfigurationGroupItem currentGroup, string selectedConfigurationName) : base(groupsRepository, null)
      {
         SelectedConfigurationName = selectedConfigurationName;
         _configurationsRepository = configurationsRepository;
         
         // Groups are tried in this order: an explicit currentGroup, then a group named
         // activeGroupName, then the group named in the repository's default info, then the
         // not-assigned item; each assignment runs the overridden setter and so rewrites
         // DefaultConfigInfo.GroupName.
         if (currentGroup == null)
         {
            bool groupGot = false;
            if (!string.IsNullOrWhiteSpace(activeGroupName))
            {
               
               var newGroup = AvailableGroups.FirstOrDefault(x => x.Name == activeGroupName);
               if (newGroup != null)
               {
                  CurrentGroup = newGroup;
                  groupGot = true;
               }
            }

            if (!groupGot)
            {
               var actGroup = AvailableGroups.FirstOrDefault(x => x.Name == _configurationsRepository.DefaultConfigInfo.GroupName);
               if (actGroup == null)
                  CurrentGroup = ConfigurationGroupItem.GetNotAssignedItem();
               else
                  CurrentGroup = actGroup;
            }
         }
         else
            CurrentGroup = currentGroup;
      }

      public IEnumerable<SmartDetailsConfiguration> AvailableConfigurations
      {
         get
         {
            // A configuration is listed when its ConfigurationGroup reports containing the current
            // group; the query is lazy and re-runs against the repository each time it is
            // enumerated.
            var configurations = _configurationsRepository.Configurations
               .Select(x => x.Item).Where(x => x.ConfigurationGroup.ContainsGroup(CurrentGroup));

            
            IsConfigurationsEnabled = configurations.Any();
            // With nothing matching, a one-item list holding a placeholder configuration is
            // returned; a non-empty selected name is switched to the same placeholder text, while
            // an empty one stays empty.
            if (!IsConfigurationsEnabled)
            {
               if (!string.IsNullOrEmpty(SelectedConfigurationName))
                  SelectedConfigurationName = "-- No Configurations --";
               return new List<SmartDetailsConfiguration>()
               {
                  new SmartDetailsConfiguration()
                  {
                     ConfigurationName = "-- No Configurations --"
                  }
               };
            }
            return configurations;
         }
      }

      public override ConfigurationGroupItem CurrentGroup
      {
         get => _currentGroup;
         set
         {
            SetProperty(ref _currentGroup, value);
            // value must not be null, since its Name is read; each assignment persists the choice
            // as the repository's default group.
            _configurationsRepository.DefaultConfigInfo.GroupName = value.Name;
            SetProperty(ref _currentGroup, value);
            // Bindings re-read AvailableConfigurations, which also recomputes
            // IsConfigurationsEnabled.
            OnPropertyChanged(nameof(AvailableConfigurations));
         }
      }

      public string SelectedConfigurationName
      {
         get => _selectedConfigurationName;
         set => SetProperty(ref _selectedConfigurationName, value);
      }

      private bool _isConfigurationsEnabled = false;
      public bool IsConfigurationsEnabled
      {
         get => _isConfigurationsEnabled;
         set => SetProperty(ref _isConfigurationsEnabled, value);
      }

      public SettingsConfigurationRepository ConfigurationsRepository => _configurationsRepository;
   }

   public class SMResult
   {
      public bool? ShowResult;
      public string Last;

      public SMResult()
      {
      }
   }

}
