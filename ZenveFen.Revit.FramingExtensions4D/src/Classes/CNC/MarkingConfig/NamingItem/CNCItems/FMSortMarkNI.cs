using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	/// <summary>
	/// F M sort mark naming item
	/// </summary>
	[Serializable]
	public class FmSortMarkNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Sort mark item read through CNCElementCollection. The selection flags are UI-only and
		/// are not saved.
		/// </summary>
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _guid = "5C3E1B38-393B-4DBF-8D1E-DC25D026B1D8";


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

		private string _displayName = "FM SortMark";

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
			// Prefix and suffix are always added, even around an empty sort mark.
			return string.Format("{0}{1}{2}", Prefix, CNCElementCollection.Get_FMSortMark(element), Suffix);
		}

		/// <summary>
		/// Check if the current name item is empty
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsValueEmpty(Element element)
		{
			var res = GetValue(element);
			// Every occurrence of the prefix is stripped. Prefix "S" with an empty mark gives "",
			// so the item is empty. Mark "SS" also strips to "" and counts as empty. Suffix "#"
			// leaves "#", so it is not empty.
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
