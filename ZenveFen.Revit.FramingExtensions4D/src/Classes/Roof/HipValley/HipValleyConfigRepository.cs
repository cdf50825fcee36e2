/*
 * Keeps the hip and valley roof-framing configurations and supplies the Revit document's matching
 * beam types to them as they load. GetRepository builds the repository, initializes it and creates
 * a default configuration if none exist. When configurations are read, the override gives each one
 * the lists of available hip, valley, ridge, girder and sleeper family symbols and re-links its
 * chosen types to symbols in the document. It then keeps only the configurations for the
 * repository's frame layer, unless that layer is All. Configuration files live in a folder under
 * the main tool folder, which GetPathToConfigs creates on demand.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Common;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Castle.Core.Internal;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
	/// <summary>
	/// Instances can be made only through GetRepository, so every repository has been initialized
	/// and checked for configurations before it is used.
	/// </summary>
	public class HipValleyConfigRepository : GenericRepository<HipValleyConfigVm>
	{
		private readonly Document _doc;

		/// <summary>
		/// Sets the layer type of a default configuration made by CheckIfAnyAvailable, and filters
		/// the loaded configurations unless it is FrameLayerType.All.
		/// </summary>
		public FrameLayerType FrameLayerFilter;

		private HipValleyConfigRepository(Document doc, FrameLayerType frameLayerFilter) : base(false)
		{
			FrameLayerFilter = frameLayerFilter;

			_doc = doc;
		}


		/// <summary>
		/// If no configuration is loaded, it writes a default for FrameLayerFilter to disk and
		/// reloads it, then returns true; otherwise it changes nothing and returns false.
		/// </summary>
		public bool CheckIfAnyAvailable()
		{
			if (!Configurations.Any())
			{
				var def = GetDefaultConfigThenEmpty(FrameLayerFilter);
				def.Persist();

				ReLoad();
				return true;
			}

			return false;
		}

		/// <summary>
		/// CheckIfAnyAvailable runs after Init, so a default is made only when the initialized
		/// repository holds no configurations.
		/// </summary>
		public static HipValleyConfigRepository GetRepository(Document doc, FrameLayerType frameLayerFilter)
		{
			var rep = new HipValleyConfigRepository(doc, frameLayerFilter);

			rep.Init();
			rep.CheckIfAnyAvailable();
			return rep;
		}

		/// <summary>
		/// Any exception while reading or matching types is swallowed, and the layer filter below
		/// still runs on the configurations as they are.
		/// </summary>
		protected override IEnumerable<DeserializedObjectFromFile<HipValleyConfigVm>>
			OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<HipValleyConfigVm>> configs)
		{
			try
			{
				// The beam types are read from the document once and shared by every configuration
				// in the loop.
				var types = BeamUtils.GetValidBeamTypes(_doc, false, true, true);

				var hipTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(types,
					RoofBeamType.HipRafter);
				var valleyTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(types,
					RoofBeamType.ValleyRafter);
				var rigeTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(types,
					RoofBeamType.RidgeBeam);
				var girderTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(types,
					RoofBeamType.GirderTruss);
				var sleepertTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(types,
					RoofBeamType.SleeperJoist);

				// These lists are assigned by reference, so every configuration holds the same
				// list instances.
				var commonHipTypes = hipTypes.Select(x => new SerializedType(x)).ToList();
				var commonValleyTypes = valleyTypes.Select(x => new SerializedType(x)).ToList();
				var commonRidgeTypes = rigeTypes.Select(x => new SerializedType(x)).ToList();
				var commonGirderTypes = girderTypes.Select(x => new SerializedType(x)).ToList();
				var commonSleeperTypes = sleepertTypes.Select(x => new SerializedType(x)).ToList();

				foreach (var config in configs)
				{
					config.Item.AvailableHipTypes = commonHipTypes;
					config.Item.AvailableValleyTypes = commonValleyTypes;
					config.Item.AvailableRidgeTypes = commonRidgeTypes;
					config.Item.AvailableGirderTypes = commonGirderTypes;
					config.Item.AvailableSleeperTypes = commonSleeperTypes;
					config.Item.Doc = _doc;


					// Each saved type is matched against the document's symbols: first by family
					// and type name, then by family alone.
					HipValleyTypeValidation.FindAndSetType(config.Item.HipType, types);
					HipValleyTypeValidation.FindAndSetType(config.Item.ValleyType, types);
					HipValleyTypeValidation.FindAndSetType(config.Item.RidgeType, types);
					HipValleyTypeValidation.FindAndSetType(config.Item.GirderType, types);
					HipValleyTypeValidation.FindAndSetType(config.Item.SleeperType, types);
				}

				configs.ToList().ForEach(x =>
				{
					x.Item.UpdateTypeInfo(_doc);
				});
			}
			catch
			{
			}

			// The Where is lazy, so it is applied each time the caller enumerates the result.
			if (FrameLayerFilter != FrameLayerType.All)
			{
				return
					configs.Where(x => x.Item.FrameLayerType == FrameLayerFilter);
			}

			return
				configs;
		}

		/// <summary>
		/// Builds an unsaved configuration with a fixed GUID, marked as predefined and tagged with
		/// the given layer type.
		/// </summary>
		public static HipValleyConfigVm GetDefaultConfigThenEmpty(FrameLayerType ct)
		{
			var c = new HipValleyConfigVm()
			{
				ConfigurationName = "Default Configuration",
				GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D4",
				IsPedefinedConfig = true,
				FrameLayerType = ct
			};

			// A Siding configuration gets a new random GUID on every call and a separate name, so
			// its file is saved as "Roofing Default Configuration.xml" rather than over the frame
			// default.
			if (ct == FrameLayerType.Siding)
			{
				c.GUID = System.Guid.NewGuid().ToString();
				c.ConfigurationName = "Roofing Default Configuration";
			}

			return c;
		}

		public override string GetPath()
		{
			return GetPathToConfigs();
		}

		/// <summary>
		/// Builds the path as main tool folder, then "HipValley Configurations", then CONF_PREFIX.
		/// If the folder cannot be created, the error is swallowed and the path is still returned.
		/// </summary>
		public static string GetPathToConfigs()
		{
			var folder = System.IO.Path.Combine(
				ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(),
				"HipValley Configurations");

			folder = System.IO.Path.Combine(folder, GLOBAL_PARAMETERS.CONF_PREFIX);

			try
			{
				if (!System.IO.Directory.Exists(folder))
				{
					System.IO.Directory.CreateDirectory(folder);
				}
			}
			catch
			{
			}

			return folder;
		}
	}
}
