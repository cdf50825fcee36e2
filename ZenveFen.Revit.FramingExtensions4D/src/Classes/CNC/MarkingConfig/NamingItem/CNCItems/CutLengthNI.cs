using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	/// <summary>
	/// Cut lenght naming item
	/// </summary>
	[Serializable]
	public class CutLengthNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Item for the built-in cut length parameter. DisplayName can be edited, but
		/// ActualDisplayName always comes from Revit.
		/// </summary>
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName;
		private string _guid = "4FBB0B04-9C98-4DB7-A6B3-A1AE721572EE";


		/// <summary>
		/// Cut Length
		/// </summary>
		/// <param name="displayName"></param>
		public CutLengthNI(string displayName)
		{
			DisplayName = displayName;
		}
		/// <summary>
		/// Cut Length
		/// </summary>
		public CutLengthNI()
		{
			// XmlSerializer uses this constructor. A saved DisplayName attribute then overwrites
			// the default.
			DisplayName = "Cut Length";
		}
		/// <summary>
		/// Is selected
		/// </summary>
		[XmlIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; }
		}

		/// <summary>
		/// Is selected in the selected rule?
		/// </summary>
		[XmlIgnore]
		public bool IsSelectedSelected
		{
			get { return _isSelectedInSelected; }
			set { _isSelectedInSelected = value; }
		}

		#region INamingItem implimentation

		/// <summary>
		/// GUID
		/// </summary>
		[XmlAttribute]
		public string GUID
		{
			get { return _guid; }
			set { _guid = value; }
		}

		
		/// <summary>
		/// Display name
		/// </summary>
		[XmlAttribute]
		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		/// <summary>
		/// Actual Display Name
		/// </summary>
		[XmlIgnore]
		public string ActualDisplayName
		{
			// This is Revit's label for the parameter, so it follows the Revit UI language rather
			// than DisplayName.
			get { return LabelUtils.GetLabelFor(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH); }
		}

		private string _prefix = "";

		/// <summary>
		/// Prefix
		/// </summary>
		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

		private string _suffix = "";

		/// <summary>
		/// Suffix
		/// </summary>
		public string Suffix
		{
			get { return _suffix; }
			set { _suffix = value; }
		}

		/// <summary>
		/// Get value
		/// </summary>
		/// <returns></returns>
		public string GetValue(Element element)
		{
			// The value is always wrapped in prefix and suffix, even when the parameter is blank.
			return string.Format("{0}{1}{2}", Prefix, ParameterUtils.GetParameterValueString(element, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH), Suffix);
		}

		/// <summary>
		/// Check if the current name item is empty
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsValueEmpty(Element element)
		{
			// Only the raw parameter is checked, so a prefix or suffix never makes this item
			// non-empty. In FmModuleMarkNI, a suffix does.
			return string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueString(element, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH));
		}

		#endregion

		#region INotifyPropertyChanged impl

		/// <summary>
		/// Property changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="name">The name.</param>
		protected void OnPropertyChanged(string name)
		{
			var handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion
	}
}
