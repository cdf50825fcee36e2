using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	/// <summary>
	/// C N C part number naming item
	/// </summary>
	[Serializable]
	public class CNCPartNumberNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Part number item. The selection flags are UI-only, and every instance carries the same
		/// fixed GUID.
		/// </summary>
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _guid = "879B0778-60AE-41D2-BDAE-F3898F1462B6";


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

		private string _displayName = "CNC Part Number";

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
			// Printing uses GetCNCPartNumberOrId, a different source from the emptiness check
			// below. Prefix and suffix are always added.
			return string.Format("{0}{1}{2}", Prefix, CNCElementCollection.GetCNCPartNumberOrId(element), Suffix);
		}


		/// <summary>
		/// Check if the current name item is empty
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsValueEmpty(Element element)
		{
			// Emptiness is judged on GetCNCPartNumber alone. An item can print text yet count as
			// empty.
			return string.IsNullOrWhiteSpace(CNCElementCollection.GetCNCPartNumber(element));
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
