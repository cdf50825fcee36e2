/*
 * Lets the user pick one part in a host object and re-split it with a configuration chosen in a
 * dialog. PromptToModifyPartSplit takes the part from the current selection or a model prompt,
 * finds the sheathing layer holding it, and asks PickPartOrSheathingConfiguration for a
 * configuration. The dialog is seeded with the configuration persisted on the part's most parent
 * part, else one found by name or GUID, else the first available. The chosen configuration reaches
 * the inherited splitting through a DummyPartOrSheathingRepository before
 * ResetAndSplitSelectedPart runs.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Linq;
using ZenveFen.Common;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using FrameLayerType = ZenveFen.Revit.FramingExtensions4D.Frame.Layers.FrameLayerType;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class ModifyPartSplit : PartSplitter
    {
        private readonly UIDocument _uiDoc;
        private readonly ISelectionFilter _selectionFilter;

        public ModifyPartSplit(UIDocument uiDoc) :base(uiDoc.Document)
        {
            _uiDoc = uiDoc;
            _selectionFilter =  new PartInHostObjectFilter();
        }

        public Result PromptToModifyPartSplit()
        {
            var partToModify = GetPartToModify();
            // Loops until a split succeeds or no part is supplied; a part outside every sheathing
            // layer, or a split that does not succeed, leads to a fresh prompt with the selection
            // cleared.
            while (partToModify != null)
            {
                var host = new FramingHost(partToModify.GetPartsHost());
                var allSheathings = AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(host, true);
                // Matches by element id: the layer whose Parts list contains the selected part, or
                // null when no layer does.
                var parentLayer = allSheathings.Find(x=> x.Parts.Any(p=>p.Id == partToModify.Id));

                if(parentLayer != null)
                {
                    var config = PickPartOrSheathingConfiguration(parentLayer, partToModify);
                    if (config != null)
                    {
                        // Replaces the inherited repository so every layer consulted during the
                        // split gets this one configuration; it has to be set before
                        // ResetAndSplitSelectedPart runs.
                        SheathingConfigRepository = new DummyPartOrSheathingRepository(config);

                        if (ResetAndSplitSelectedPart(partToModify, _uiDoc.Document) == Result.Succeeded)
                            return Result.Succeeded;
                    }
                    else
                    {
                        // A null configuration, from a dismissed dialog, nothing found or an
                        // exception, ends the whole command instead of prompting again.
                        return Result.Cancelled;
                    }
                }
                // Clearing the selection first forces the model prompt, so the same part is not
                // picked up again from the selection.
                partToModify = GetPartToModify(true);
            }

            return Result.Cancelled;
        }

        private PartOrSheathingConfiguration PickPartOrSheathingConfiguration(LayerWithLayerLinkInfoAndParts layerWithLayerLinkInfoAndParts, Part partToModify)
        {
            var linkInfo = layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo;
            // A layer that has a sheathing configuration assigned but is not itself a sheathing
            // layer type is served from the PartConfigurationVM repository; every other layer uses
            // SheathingConfigurationVM.
            var isSheatingForPart = linkInfo.HasSheathingConfigAssigned() && !ZenveFen.Revit.FramingExtensions4D.Frame.Layers.FrameLayerTypeUtils.IsSheathing(linkInfo.FramingLayerType);

            var configurationName = linkInfo.SheathingConfigurationName;
            var configurationGuid = linkInfo.SheathingConfigurationGUID;

            var config = isSheatingForPart
                ? PickConfigPanelingOrSheathing<PartConfigurationVM>(configurationName, configurationGuid, linkInfo.FramingLayerType, partToModify)
                : PickConfigPanelingOrSheathing<SheathingConfigurationVM>(configurationName, configurationGuid, linkInfo.FramingLayerType, partToModify);

            return config;
        }

        private PartOrSheathingConfiguration PickConfigPanelingOrSheathing<T>(string configurationName, string configurationGuid,
            FrameLayerType framingLayerType, Part partToModify
            ) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            try
            {
                // A configuration persisted on the part's most parent part takes precedence over
                // any repository lookup.
                PartOrSheathingConfiguration commonConfiguration = GetPersistedConfigurationOrPickAnyFromDisk(partToModify);

                var repository = PartOrSheathingConfigurationVmRepository<T>.GetRepository();

                if(commonConfiguration == null)
                {
                    T specificConfiguration = default(T);
                    var appliedSplitInfo = new PartSplitInfoProvider().Provide(partToModify.GetPartsMostParentPart());
                    if (appliedSplitInfo?.AppliedSplitConfiguration != null)
                    {
                        // Either a name match or a GUID match is enough; the first matching entry
                        // is taken.
                        specificConfiguration = repository.Configurations.FirstOrDefault(x =>
                            x.Item.ConfigurationName == appliedSplitInfo.AppliedSplitConfiguration.ConfigurationName ||
                            x.Item.GUID == appliedSplitInfo.AppliedSplitConfiguration.GUID)?.Item;
                    }
                    // Second fallback: the configuration named on the layer link info, again
                    // matched by name or GUID.
                    if (specificConfiguration == null)
                        specificConfiguration = repository.Configurations.FirstOrDefault(x =>
                            x.Item.ConfigurationName == configurationName ||
                            x.Item.GUID == configurationGuid)
                            ?.Item;

                            // Last fallback: the first configuration in the repository, or null
                            // when it is empty, which makes the method return null.
                            if (specificConfiguration == null)
                        specificConfiguration = repository.Configurations.FirstOrDefault()?.Item;

                    if (specificConfiguration != null)
                    {
                        // Each as cast gives null when the object is not of that type, so the
                        // object fills only the member or members it converts to.
                        commonConfiguration = new PartOrSheathingConfiguration(specificConfiguration as SheathingConfigurationVM, specificConfiguration as PartConfigurationVM, framingLayerType);
                    }
                }
              
                if (commonConfiguration != null)
                {
                    var configurationsRepository = new ModifySingePartOrSheathingConfigurationVmRepository<T>(commonConfiguration);

                    var repositoryConfigurations =
                        repository
                            .Configurations
                            .ToList();

                    var item = configurationsRepository.GetDefaultConfig();
                    repositoryConfigurations.RemoveAll(x=> x.Item.ConfigurationName == item.Item.ConfigurationName);
                    // The current configuration is put first and any repository entry with the
                    // same name removed, so the dialog lists it once and at the top. Example:
                    // repository [A, B, C] with current B gives [B, A, C].
                    repositoryConfigurations.Insert(0, item);

                    configurationsRepository.SetConfigurations = repositoryConfigurations;
                    // A null dialog result counts as cancel.
                    var res = TMainWindow2PartOrSheathingConfigurationShower
                        .ShowForm(new UIApplication(_uiDoc.Application.Application), configurationsRepository).GetValueOrDefault(false);

                    if (res)
                    {
                        // After OK the default entry holds the user's choice; it is read back
                        // through both casts, overwriting both members, and then the division
                        // profile type is refreshed.
                        commonConfiguration.PanelingConfiguration = configurationsRepository.GetDefaultConfig().Item as PartConfigurationVM;
                        commonConfiguration.SheathingConfiguration = configurationsRepository.GetDefaultConfig().Item as SheathingConfigurationVM;
                        commonConfiguration.UpdateDivisionProfileType();
                        return commonConfiguration;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Reads the PartSplitInfo stored on the most parent part and returns its Configuration, or
        /// null when nothing is stored; each non-null sub-configuration first gets
        /// OnDeserializedFillNeededData so it is usable after loading.
        /// </summary>
        private static PartOrSheathingConfiguration GetPersistedConfigurationOrPickAnyFromDisk(Part partToModify)
        {
            var appliedSplitInfo = new PartSplitInfoProvider().Provide(partToModify.GetPartsMostParentPart());
            var commonConfiguration = appliedSplitInfo?.Configuration;


            if (commonConfiguration?.SheathingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.OnDeserializedFillNeededData(commonConfiguration.SheathingConfiguration);
            }


            if (commonConfiguration?.PanelingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<PartConfigurationVM>.OnDeserializedFillNeededData(commonConfiguration.PanelingConfiguration);
            }


            return commonConfiguration;
        }

        private Part GetPartToModify(bool clearSelection = false)
        {
            Part part = null;
            if (clearSelection)
            {
                SelectionUtils.ClearSelection(_uiDoc);
            }
            var partsFromSelection = SelectionUtils.GetElementsFromSelection(_uiDoc, _selectionFilter).Cast<Part>().ToList();
            // More than one selected part is treated as none: the selection is cleared and the
            // user is prompted instead.
            if (partsFromSelection.Count > 1)
            {
                SelectionUtils.ClearSelection(_uiDoc);
                partsFromSelection.Clear();
            }

            if (partsFromSelection.Count == 0)
            {
                // Yields null when the prompt returns nothing or an element that is not a Part.
                var userPartChoice = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element,
                    _selectionFilter, FramingLocalizationUtils.GetString("globalCaptionSelectPart")) as Part;
                if (userPartChoice != null)
                    part = userPartChoice;

            }
            else if (partsFromSelection.Count == 1)
            {
                part = partsFromSelection[0];
            }

            return part;
        }
    }
}
