/*
 * Rebuilds the framing defaults form when the configuration type changes, and copies a changed
 * rule value across every framing group. Both re-init methods follow the same steps: read the
 * current structural material type, load the mark config, build a tree-info view model, push it
 * into TreeInfo and then TreeTabs, relabel the nogging tab's provider, and set the tab names. For
 * log, siding, batten and vertical-siding types, the four nogging managers are refreshed before
 * that push. CopyValuesSetChanged walks the horizontal groups, the vertical groups, or both, and
 * calls CommonSettingsVm.CopyValuesSetChanged on each rule-parameter set under a fixed group name.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;


// ReSharper disable InconsistentNaming
// ReSharper disable MemberHidesStaticFromOuterClass





namespace ZenveFen.Revit.FramingExtensions4D.Forms

{
  public partial class DefaultFrameInfoWPF

  {

    /// <summary>
    /// Every step is wrapped in empty catches, so a failure leaves the form partly re-initialised
    /// rather than raising an error. The outer catch also skips SetTabNames when anything before it
    /// throws.
    /// </summary>
    private void ReInitByConfigurationType(ConfigurationType ct)
    {
      try {
        // The material type is read once and used both for the default view model and for the
        // nogging and tab-name calls, so they all see the same value.
        var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();

        _formWindow.MarkConf = MarkConfig.GetConfig(ct);
        // This material-aware view model is kept only for Wood, Steel and SecondaryFrame, and for
        // any other type not named in the switch below. The five listed types replace it with
        // their own info, which is built without the material type.
        var informationVM = new TreeNodesInfoVM(_frameType, mt);

        switch (ct) {
          case ConfigurationType.VerticalSiding:
            informationVM = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
            break;
          case ConfigurationType.Siding:
            informationVM = TreeNodesInfoVM.GetSidingInfo(_frameType);
            break;
          case ConfigurationType.Batting:
            informationVM = TreeNodesInfoVM.GetBattenInfo(_frameType);
            break;
          case ConfigurationType.WoodNailer:
            informationVM = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
            break;
          case ConfigurationType.WoodLog:
            informationVM = TreeNodesInfoVM.GetLogInfo(_frameType);
            break;
        }

        // Only the eight listed types push informationVM into the tree. Any other type skips the
        // push, but still reaches SetTabNames at the end.
        try {
          switch (ct) {
            // Сосна или сталь
            case ConfigurationType.Wood:
            case ConfigurationType.Steel:
            case ConfigurationType.WoodNailer:
            case ConfigurationType.SecondaryFrame:
              // When _defaultsFrameInfo is null, these types change nothing in the tree. Only the
              // mark config set above and the tab names below are updated.
              if (_defaultsFrameInfo != null) {
                _defaultsFrameInfo.DefaultVerticalStudsInfo.IsVisible = true;

                //информация полки с вкладками
                informationVM.SetTo(TreeInfo);
                // The order matters: TreeInfo must hold the new info before TreeTabs is filled
                // from it, or the tabs would show the previous configuration.
                TreeInfo.SetTo(TreeTabs);

                try {
                  // First throws when no tab or provider is tagged "Nogging". The empty catch then
                  // leaves the group name unchanged.
                  var tab = TreeTabs.First(x => x.TAG == "Nogging");
                  if (tab != null)
                    tab.RuleParamProvider.First(x => x.TAG == "Nogging").GroupName = TreeInfo.Nogging.DisplayName;
                } catch {
                }
              }

              break;

            case ConfigurationType.WoodLog:
            case ConfigurationType.Siding:
            case ConfigurationType.Batting:
            case ConfigurationType.VerticalSiding:
              if (_defaultsFrameInfo != null) {
                try {
                  // The managers are refreshed before the tree push, so the tabs built next pick
                  // up the new nogging rules. Managers that are null are skipped, and a throw in
                  // any one of them also skips the managers after it.
                  StandartNoggingsManager?.SetNoggings(_doc, this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  VerticalNoggingsManager?.SetNoggings(_doc, this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  VerticalFreeNoggingsManager?.SetNoggings(_doc, this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  CutOpeningNoggingsManager?.SetNoggings(_doc, this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                } catch {
                }

                informationVM.SetTo(TreeInfo);
                TreeInfo.SetTo(TreeTabs);

                try {
                  var tab = TreeTabs.First(x => x.TAG == "Nogging");
                  if (tab != null)
                    tab.RuleParamProvider.First(x => x.TAG == "Nogging").GroupName = TreeInfo.Nogging.DisplayName;
                } catch {
                }
              }

              break;
          }
        } catch {
        }

        TreeInfo.SetTabNames(TreeTabs, mt);
      } catch {
      }
    }

    /// <summary>
    /// Rebuilds one nogging view model's rule parameters for the given configuration and material,
    /// then replays two parameter changes so dependent values are recalculated.
    /// </summary>
    private void SetNoggings(NoggingInfoVM noggingInfoVm, ConfigurationType ct, StructuralMaterialType mt, bool isFreeVerticalNoggings)
    {
      if (isFreeVerticalNoggings) {
        // Zeroing the bay count has to come before CreateRuleParameters, so the free vertical
        // noggings' parameters are created with no bays.
        noggingInfoVm._base1.NumberOfBays = 0;
      }

      noggingInfoVm.CreateRuleParameters(_doc, "", this._defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
      try {
        try {
          // Runs in its own try so that a missing "insertNoggings_Rule" parameter does not prevent
          // the beam-type update below.
          noggingInfoVm.PropertyChangedMy(noggingInfoVm.RuleParameters.First(x => x.Name == "insertNoggings_Rule"), null);
        } catch {
        }

        // The parameter name is the group name with a suffix. For example, a group named "A" looks
        // up "AruleBeamType". If no parameter matches, First throws and the outer catch ends the
        // method.
        noggingInfoVm.PropertyChangedMy(noggingInfoVm.RuleParameters.First(x => x.Name == noggingInfoVm._base1.GroupName + "ruleBeamType"), null);
      } catch {
      }
    }


    /// <summary>
    /// Same flow as ReInitByConfigurationType with one difference for Wood, Steel, WoodNailer and
    /// SecondaryFrame. Those types update the tree even when _defaultsFrameInfo is null, and the
    /// vertical studs' visibility is left untouched.
    /// </summary>
    private void ReInitByConfigurationTypeOp(ConfigurationType ct)
    {
      try {
        var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();

        _formWindow.MarkConf = MarkConfig.GetConfig(ct);
        var informationVM = new TreeNodesInfoVM(_frameType, mt);

        switch (ct) {
          case ConfigurationType.VerticalSiding:
            informationVM = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
            break;
          case ConfigurationType.Siding:
            informationVM = TreeNodesInfoVM.GetSidingInfo(_frameType);
            break;
          case ConfigurationType.Batting:
            informationVM = TreeNodesInfoVM.GetBattenInfo(_frameType);
            break;
          case ConfigurationType.WoodNailer:
            informationVM = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
            break;
          case ConfigurationType.WoodLog:
            informationVM = TreeNodesInfoVM.GetLogInfo(_frameType);
            break;
        }
        
        try {
          switch (ct) {
            // Сосна или сталь или обрезной брус
            case ConfigurationType.Wood:
            case ConfigurationType.Steel:
            case ConfigurationType.WoodNailer:
            case ConfigurationType.SecondaryFrame:
              informationVM.SetTo(TreeInfo);
              TreeInfo.SetTo(TreeTabs);

              try {
                // FirstOrDefault plus null checks means a missing nogging tab or provider simply
                // skips the rename, without throwing.
                var tab = TreeTabs.FirstOrDefault(x => x.TAG == "Nogging");
                if (tab != null) {
                  var provider = tab.RuleParamProvider.FirstOrDefault(x => x.TAG == "Nogging");
                  if (provider != null)
                    provider.GroupName = TreeInfo.Nogging.DisplayName;
                }
              } catch {
              }

              break;

            case ConfigurationType.WoodLog:
            case ConfigurationType.Siding:
            case ConfigurationType.Batting:
            case ConfigurationType.VerticalSiding:
              if (_defaultsFrameInfo != null) {
                try {
                  StandartNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  VerticalNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  VerticalFreeNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                  CutOpeningNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                } catch {
                }

                informationVM.SetTo(TreeInfo);
                TreeInfo.SetTo(TreeTabs);


                try {
                  var tab = TreeTabs.First(x => x.TAG == "Nogging");
                  if (tab != null)
                    tab.RuleParamProvider.First(x => x.TAG == "Nogging").GroupName = TreeInfo.Nogging.DisplayName;
                } catch {
                }
              }

              break;
          }
        } catch {
        }

        TreeInfo.SetTabNames(TreeTabs, mt);
      } catch {
      }
    }

    // Установить данные в соответствии со значениями
    // полученными из соседних конструкций
    private void CopyValuesSetChanged(string name,
      bool vertical, bool horizontal)
    {
      // The horizontal branch passes true as the first argument for plates, the horizontal
      // additional element and the standard noggings. Plates use an empty group name, while the
      // other two use their own GroupName.
      if (horizontal) {
        try {
          _plateVmsManager.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(true,
              x, "", name);
          });

          CommonSettingsVm.CopyValuesSetChanged(true,
            _horAdditionalElementInfoVM.RuleParameters,
            _horAdditionalElementInfoVM.GroupName,
            name);

          // Every call in this try shares one catch, so an exception in the plate or
          // additional-element step skips the standard noggings.
          StandartNoggingsManager.ExecuteOnRuleParameters(
            x => { CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name); });
        } catch {
        }
      }

      // The vertical branch passes false for almost every group. The free vertical noggings,
      // further down, pass true.
      if (vertical) {
        // Вертикальные стойки
        try {
          CommonSettingsVm.CopyValuesSetChanged(false,
            _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters,
            _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName,
            name);
        } catch {
        }

        // Горизонтальные стойки
        if (name != "ruleDepthByCore" &&
          name != "ruleBeamType" &&
          name != "ruleWidth" &&
          name != "ruleDepth") {
          // These two calls sit outside any try, so an exception here reaches the caller and the
          // remaining vertical groups are not updated. The name filter above keeps the four
          // section rules (ruleDepthByCore, ruleBeamType, ruleWidth, ruleDepth) out of the bracing
          // groups.
          CommonSettingsVm.CopyValuesSetChanged(false,
            _bracingInfoVM.RuleParameters, _bracingInfoVM.GroupName, name);
          CommonSettingsVm.CopyValuesSetChanged(false,
            _bracingCornerInfoVM.RuleParameters, _bracingCornerInfoVM.GroupName, name);
        }

        // Bracing groups, joins, frame-end modifiers and vertical noggings share this single try.
        // A throw in an earlier call skips every later one in the block.
        try {
          // Группы раскосов
          CommonSettingsVm.CopyValuesSetChanged(false, _bracingGroupInfoVM.RuleParameters,
            "CommonTypeInfoBase", name);
          CommonSettingsVm.CopyValuesSetChanged(false,
            _bracingGroupInfoVM.RuleParameters, "HorizontalTypeVm", name);

          // Внешние углы
          CommonSettingsVm.CopyValuesSetChanged(false,
            lJoinInfoOuter.RuleParameters,
            "CommonTypeInfoBase", name);
          // Внутренние углы
          CommonSettingsVm.CopyValuesSetChanged(false,
            lJoinInfoInternal.RuleParameters,
            "CommonTypeInfoBase", name);
          // T-образные соединения
          CommonSettingsVm.CopyValuesSetChanged(false,
            tJoinInfo.RuleParameters,
            "CommonTypeInfoBase", name);


          // Повернутые соединения
          VJoinsManager.ExecuteOnRuleParameters(x => {
            // These join managers pass each raw rule-parameter set under the fixed
            // "CommonTypeInfoBase" group name, not under a group name of their own.
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "CommonTypeInfoBase", name);
          });
          // Соединения по направлению проема
          FreeJoinsManager.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "CommonTypeInfoBase", name);
          });

          // The null-conditional call skips the frame-end modifiers when they are absent.
          // VJoinsManager and FreeJoinsManager are called without that guard.
          _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "CommonTypeInfoBase", name);
          });
          // Внешние углы
          CommonSettingsVm.CopyValuesSetChanged(false,
            lJoinInfoOuter.RuleParameters,
            "LNonRotatableType", name);
          // Внутренние углы
          CommonSettingsVm.CopyValuesSetChanged(false,
            lJoinInfoInternal.RuleParameters,
            "LNonRotatableType", name);
          // T-образные соединения
          CommonSettingsVm.CopyValuesSetChanged(false,
            tJoinInfo.RuleParameters,
            "LNonRotatableType", name);

          // Соединения по направлению проема
          FreeJoinsManager.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "LNonRotatableType", name);
          });


          // The same join sets are visited a second time under "LNonRotatableType". A parameter
          // filed under either group name therefore receives the copied value.
          _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "LNonRotatableType", name);
          });

          // Повернутые соединения
          VJoinsManager.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x,
              "LNonRotatableType", name);
          });


          // Все перемычки
          VerticalNoggingsManager.ExecuteOnRuleParameters(
            x => {
              CommonSettingsVm.CopyValuesSetChanged(false,
                x.RuleParameters, x.GroupName, name);
            });
        } catch {
        }


        //Горизонтальные балки
        try {
          // The ridge managers are optional and run in their own try, so they are updated even if
          // the join block above failed.
          _ridgeVmsManager?.ExecuteOnRuleParameters(x => {
            CommonSettingsVm.CopyValuesSetChanged(false,
              x, "", name);
          });
        } catch {
        }

        //Горизонтальные балки не перемычки поуторка для проема
        try {
          VerticalFreeNoggingsManager.ExecuteOnRuleParameters(
            x => {
              // Unlike the other vertical groups, the free vertical noggings pass true, and they
              // use each model's own GroupName.
              CommonSettingsVm.CopyValuesSetChanged(true,
                x.RuleParameters, x.GroupName, name);
            });
          
          // Shares a try with the free nogging update, so it is skipped when that update throws.
          CommonSettingsVm.CopyValuesSetChanged(false,
            _verAdditionalElementInfoVM.RuleParameters, _verAdditionalElementInfoVM.GroupName, name);
        } catch {
        }
      }
    }
  }
}
