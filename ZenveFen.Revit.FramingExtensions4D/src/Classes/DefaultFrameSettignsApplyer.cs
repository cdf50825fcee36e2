/*
 * Gathers hosts together with their frames through the selection manager, rebuilds two global type
 * caches from the document, and then passes the collection to the default-framing routine along
 * with a structure-changed callback.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes {
	public class DefaultFrameSettignsApplyer {
		private UIDocument _uiDoc;

		public DefaultFrameSettignsApplyer( UIDocument uiDoc ) {
			_uiDoc = uiDoc;
		}


		public Result ChangeWallFramingToDefault() {
			List<WallAndFrames> wallAndFramesCollection = FramedHostObjectSelectionManager.
				GetHostsAndFramesFromStudOrHost( _uiDoc.Document, _uiDoc, "", false, false, false, false, false );

			// Caches are rebuilt only when hosts were found, and before the reset call; an empty
			// collection leaves them as they were but is still passed on.
			if( wallAndFramesCollection.Any() ) {
				GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true, true );
				GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true, false );
			}
			return FrameDefaultUtilities.ChangeWallFramingToDefault( wallAndFramesCollection, _uiDoc, FrameActionUtils.FrameHostStructureChanged );
		}
	}
}
