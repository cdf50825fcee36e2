/*
 * Holds a vertical block's connection definition and lock settings. The copy constructor gives the
 * copy its own LockToVerticalElementSettings but assigns Block directly from the source.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
  public class AdditionalVerticalBlockSettings
  {
    public CustomConnectionBase Block { get; set; }

    /// <summary>
    /// Non-null right after default construction.
    /// </summary>
    public LockToVerticalElementSettings LockToElementSettings { get; set; }= new LockToVerticalElementSettings();

    public AdditionalVerticalBlockSettings()
    {
      
    }

    public AdditionalVerticalBlockSettings(AdditionalVerticalBlockSettings other)
    {
      LockToElementSettings = new LockToVerticalElementSettings(other.LockToElementSettings);
      this.Block = other.Block;
    }

  }
}
