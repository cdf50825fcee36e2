using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	/// <summary>
	/// F M module mark naming item
	/// </summary>
	[Serializable]
	public class FmModuleMarkNI : INamingItem, INotifyPropertyChanged
	{

		/// <summary>
		/// Reads the parameter named "FM Module Mark". The selection flags are UI state and are not
		/// saved.
		/// </summary>
		private bool _isSelected;
		private bool _isSelectedInSelected;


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
		/// Every instance carries this constant, and it is written to the file as an XML attribute.
		/// </summary>
		private string _guid = "CD23274E-4852-40A5-A5BE-89139852C158";

		/// <summary>
		/// GUID
		/// </summary>
		[XmlAttribute]
		public string GUID
		{
			get { return _guid; }
			set { _guid = value; }
		}

		private string _displayName = "FM Module Mark";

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
			// Returns the stored DisplayName, so a renamed item shows its custom name.
			get { return _displayName; }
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
			var res = ParameterUtils.GetParameterValueString(element, "FM Module Mark");
			// Prefix and suffix are added even when the parameter is empty. For example, prefix
			// "M-" with no value gives "M-".
			return string.Format("{0}{1}{2}", Prefix, res, Suffix);
		}


		/// <summary>
		/// Check if the current name item is empty
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsValueEmpty(Element element)
		{
			var res = GetValue(element);
			// Every occurrence of the prefix is removed, then the rest is tested. Prefix "M-" with
			// an empty value gives "", so the item is empty. Adding suffix "-S" leaves "-S", so it
			// is not empty.
			if (!string.IsNullOrWhiteSpace(Prefix) && !string.IsNullOrWhiteSpace(res))
				res = res.Replace(Prefix, "");
			return string.IsNullOrWhiteSpace(res);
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
