/*
 * Holds a configuration's fixed old name, an editable new name and an overwrite flag, raising
 * change notifications whenever either editable value is set.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

public class ConfigurationNaming : ObservableObject {
	readonly bool? _oldConfigExist;

	bool _overwriteExisting;
	string _newName;

	/// <summary>
	/// Chains to the two-argument constructor, leaving NewName null.
	/// </summary>
	public ConfigurationNaming(string oldName) : this(oldName, null)
	{
	}

	public ConfigurationNaming(string oldName, string newName)
	{
		OldName = oldName;
		// Goes through the setter, so a NewName change notification fires during construction.
		NewName = newName;
	}

	public string OldName { get; private set; }

	public string NewName
	{
		get => _newName;
		set
		{
			// Every assignment notifies, even when the value is unchanged.
			_newName = value;
			OnPropertyChanged(nameof(NewName));
		}
	}

	public bool OverwriteExisting
	{
		get => _overwriteExisting;
		set
		{
			_overwriteExisting = value;
			OnPropertyChanged(nameof(OverwriteExisting));
		}
	}
}
