using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	/// <summary>
	/// C N C part name naming item
	/// </summary>
	[Serializable]
	public class CNCPartNameNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// AddMissingConfigItems moves this item out of the first slot of common rules, so it ends
		/// up second there.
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

		private string _guid = "C245550D-8267-48A0-8138-A984B114302F";

		/// <summary>
		/// GUID
		/// </summary>
		[XmlAttribute]
		public string GUID
		{
			get { return _guid; }
			set { _guid = value; }
		}

		private string _displayName = "CNC Part Name";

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
			// Printing uses GetCNCPartNameOrId while IsValueEmpty uses GetCNCPartName. The two can
			// disagree, so an item may print text and still report empty.
			return string.Format("{0}{1}{2}", Prefix, CNCElementCollection.GetCNCPartNameOrId(element), Suffix);
		}

		/// <summary>
		/// Check if the current name item is empty
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsValueEmpty(Element element)
		{
			// Only the part name is tested, so prefix and suffix never count toward content.
			return string.IsNullOrWhiteSpace(CNCElementCollection.GetCNCPartName(element));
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
