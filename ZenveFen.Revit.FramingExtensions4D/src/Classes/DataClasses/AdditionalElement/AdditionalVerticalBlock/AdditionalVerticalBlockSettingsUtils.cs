/*
 * Converts an old AdditionalVerticalInfo into AdditionalVerticalBlockSettings. The lock settings
 * are copied field by field. The block becomes a custom connection named with the localized stud
 * caption and holding one item.
 */
using System.Text;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
  public static class AdditionalVerticalBlockSettingsUtils
  {
    public static AdditionalVerticalBlockSettings Migrate(AdditionalVerticalInfo oldSettings)
    {
      AdditionalVerticalBlockSettings res = new AdditionalVerticalBlockSettings();
      res.Block = MigrateBlock(oldSettings);
      res.LockToElementSettings = MigrateLockSettings(oldSettings);
      return res;
    }

    private static LockToVerticalElementSettings MigrateLockSettings(AdditionalVerticalInfo oldSettings)
    {
      LockToVerticalElementSettings res = new LockToVerticalElementSettings();
      res.DirectionFromSelected = oldSettings.DirectionFromSelected;
      res.DistanceFromLock = oldSettings.DistanceFromLock;
      res.LockDirectionForm = oldSettings.LockDirectionForm;
      res.Offset = oldSettings.Offset;
      res.Spacing = oldSettings.Spacing;
      return res;
    }

    /// <summary>
    /// Starts from the item MigrateTJoinsToCustom.CreateStandard returns, then fixes count 1 and
    /// center position. Rotation, build-in-place and the cut type are carried over from the old
    /// settings.
    /// </summary>
    private static CustomConnectionBase MigrateBlock(AdditionalVerticalInfo oldSettings)
    {
      CustomConnectionBase res = new CustomConnectionBase();
      res.Definition.ConfigurationName = FramingLocalizationUtils.GetString("globalCaptionStud");
      CustomJoinItemWithType item = MigrateTJoinsToCustom.CreateStandard();
      item.JoinItemDefinition.Position = JoinItemPossition.Center;
      item.JoinItemDefinition.Count = 1;
      item.JoinItemDefinition.Rotate180 = oldSettings.Rotate180;
      item.JoinItemDefinition.Rotate90 = oldSettings.Rotate90;
      // UseCoreData maps to DepthByLayer, and the type definition is built from the whole old
      // settings object.
      item.JoinItemDefinition.DepthByLayer = oldSettings.UseCoreData;
      item.TypeDefinition =new SerializedTypeByDepth(oldSettings);
      item.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = oldSettings.BuildInPlace;
      // The same old CutType is passed as both cut arguments.
      item.JoinItemDefinition.CutSettings = new CustomCutSettings(oldSettings.CutType, oldSettings.CutType);
      // The old AddToSide value is turned into a rotated position by the obsolete nogging
      // migrator.
      item.JoinItemDefinition.RotatedPosition = ObsoleteNoggingSettingsMigrator.GetRotatedPosition(oldSettings.AddToSide);
      res.Definition.Items.Add(item);
      return res;
    }
  }
}
