/*
 * Holds one hip and valley configuration in a form that can be stored as XML. It records the
 * chosen hip, valley, ridge, girder and sleeper types, the double hip and double valley flags and
 * the frame layer. Members marked XmlIgnore are not written to the file; the repository fills the
 * Doc and the available-type lists after loading. Persist refreshes the type info from Doc and
 * then writes the object to the configurations folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Castle.Core.Internal;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
	public class HipValleyConfigVm : IXmlConfiguration, IXmlConfigurationWithPersistance<HipValleyConfigVm>
	{
		/// <summary>
		/// This is set by the repository after loading; while it is null, Persist skips the type
		/// refresh.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore] public Document Doc;

		private bool _doubleHip;
		private bool _doubleValley;

		public string ConfigurationName { get; set; }
		public string GUID { get; set; }

		public bool IsPedefinedConfig { get; set; }


		/// <summary>
		/// A configuration that was never given a layer type belongs to the Frame layer.
		/// </summary>
		public FrameLayerType FrameLayerType { get; set; } = FrameLayerType.Frame;
		/// <summary>
		/// The selected types start as empty instances, so UpdateTypeInfo and the repository's type
		/// matching do not meet null unless a null is assigned.
		/// </summary>
		private SerializedType _hipType = new SerializedType();
		private SerializedType _valleyType = new SerializedType();
		private SerializedType _ridgeType = new SerializedType();
		private SerializedType _girderType = new SerializedType();
		private SerializedType _sleeperType = new SerializedType();


		/// <summary>
		/// These lists hold choices for the current document only; they start empty and are filled
		/// by the repository when configurations are read.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public List<SerializedType> AvailableHipTypes
		{
			get { return _availableHipTypes; }
			set { _availableHipTypes = value; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public List<SerializedType> AvailableValleyTypes
		{
			get { return _availableValleyTypes; }
			set { _availableValleyTypes = value; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public List<SerializedType> AvailableRidgeTypes
		{
			get { return _availableRidgeTypes; }
			set { _availableRidgeTypes = value; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public List<SerializedType> AvailableGirderTypes
		{
			get { return _availableGirderTypes; }
			set { _availableGirderTypes = value; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public List<SerializedType> AvailableSleeperTypes
		{
			get { return _availableSleeperTypes; }
			set { _availableSleeperTypes = value; }
		}

		public SerializedType HipType
		{
			get { return _hipType; }
			set { _hipType = value; }
		}

		public SerializedType ValleyType
		{
			get { return _valleyType; }
			set { _valleyType = value; }
		}

		public SerializedType RidgeType
		{
			get { return _ridgeType; }
			set { _ridgeType = value; }
		}

		public SerializedType GirderType
		{
			get { return _girderType; }
			set { _girderType = value; }
		}

		public SerializedType SleeperType
		{
			get { return _sleeperType; }
			set { _sleeperType = value; }
		}

		public bool DoubleHip
		{
			get { return _doubleHip; }
			set { _doubleHip = value; }
		}

		public bool DoubleValley
		{
			get { return _doubleValley; }
			set { _doubleValley = value; }
		}

		private List<SerializedType> _availableHipTypes = new List<SerializedType>();
		private List<SerializedType> _availableValleyTypes = new List<SerializedType>();
		private List<SerializedType> _availableRidgeTypes = new List<SerializedType>();
		private List<SerializedType> _availableGirderTypes = new List<SerializedType>();
		private List<SerializedType> _availableSleeperTypes = new List<SerializedType>();

		/// <summary>
		/// The sleeper controls are collapsed when the steel tool is active and visible otherwise.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Visibility SleepersVisibility
		{
			get
			{
				if (GLOBAL_STATE.IsSteelTool())
					return Visibility.Collapsed;

				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Any failure in the refresh, the folder creation or the serialization is swallowed, so a
		/// failed save returns without an error.
		/// </summary>
		public void Persist(string name = "")
		{
			try
			{
				// The type info is refreshed before writing so that the file holds the current
				// data from the document.
				UpdateTypeInfo(Doc);

				var folder = HipValleyConfigRepository.GetPathToConfigs();

				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}

				// A blank or whitespace name makes the file name come from ConfigurationName;
				// otherwise the given name is used, and either way ".xml" is added.
				if (string.IsNullOrWhiteSpace(name))
				{
					ApplicationData.SerializeXmlWithPath(this,
						Path.Combine(folder, ConfigurationName + ".xml"));
				}
				else
				{
					ApplicationData.SerializeXmlWithPath(this,
						Path.Combine(folder, name + ".xml"));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Does nothing when doc is null. An exception from one type stops the types after it from
		/// being updated, and the exception is swallowed.
		/// </summary>
		public void UpdateTypeInfo(Document doc)
		{
			try
			{
				if (doc != null)
				{
					HipType.UpdateTypeInfo(doc, false);
					ValleyType.UpdateTypeInfo(doc, false);
					RidgeType.UpdateTypeInfo(doc, false);
					GirderType.UpdateTypeInfo(doc, false);
					SleeperType.UpdateTypeInfo(doc, false);
				}
			}
			catch
			{
			}
		}
	}
}
