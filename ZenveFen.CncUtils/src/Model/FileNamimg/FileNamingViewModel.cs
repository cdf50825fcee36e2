using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncUtils.Model.FileNamimg
{
  /// <summary>
  /// Edits a FileNaming: offers the name parts of the given provider and writes the chosen one
  /// back to the settings.
  /// </summary>
  public class FileNamingViewModel : BindableBase
  {
    private readonly FileNaming _config;

    public List<INameProvider<Element>> Prefixes { get; }

    public bool IsVisible { get; }

    private INameProvider<Element> _selectedPrefix;

    /// <summary>
    /// The part saved in the settings, or the first one offered when none of them has its Guid.
    /// </summary>
    public INameProvider<Element> SelectedPrefix
    {
      get => _selectedPrefix;
      set
      {
        SetProperty(ref _selectedPrefix, value);
        _config.Prefix = value;
        _config.PrefixGuid = value?.Guid;
      }
    }

    public FileNamingViewModel(FileNaming config, IProvider<List<INameProvider<Element>>> prefixesProvider, bool isVisible)
    {
      _config = config;
      IsVisible = isVisible;
      Prefixes = prefixesProvider.Provide();
      SelectedPrefix = Prefixes.Find(x => x.Guid == config.PrefixGuid) ?? (Prefixes.Count > 0 ? Prefixes[0] : null);
    }
  }
}
