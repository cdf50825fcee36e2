/*
 * Adds, edits and removes an additional vertical block on a frame in a Revit document. ProptToAdd
 * asks for a stud to find the frame and loads the last-used block settings. It then shows the
 * settings window, resolves the element the block is measured from, registers the block with the
 * frame's additional-elements manager and runs Update. ProptToAdd stores the chosen frame and host
 * in instance fields, which GetDefaultSettings, the settings window and PickStudFromCurrentFrame
 * read. Modify and Delete work only on the block and frame passed to them. Depending on a global
 * setting, Update either runs a short update for one block and persists the frame, or rebuilds the
 * whole frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Utilities;
using Ac.Mui;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
  public class AdditionalVerticalBlockServices
  {
    /// <summary>
    /// The frame and host chosen by ProptToAdd or PickStudFromCurrentFrame. GetDefaultSettings and
    /// the instance settings window read these, so they must be set first.
    /// </summary>
    TotalFrame _currentFrame = null;
    FramingHost _currentHostObject = null;

    Document _doc;
    UIDocument _uiDoc;

    private readonly string _formCaption;
    /// <summary>
    /// Source of the last-used block: GetDefaultSettings reads from it, and ProptToAdd saves to it
    /// unless the add ends with Cancelled.
    /// </summary>
    private ISingularRepositoryWithMaybe<DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock> _defaultSettingsProvider;

    public AdditionalVerticalBlockServices(string formCaption)
    {
      _formCaption = formCaption;
      this._defaultSettingsProvider=new GlobalLastUsedVerticalBlockSettingsProvider();
    }

    /// <summary>
    /// Returns Cancelled only when a start-element pick yields nothing or Update reports failure.
    /// Every other path returns Succeeded, including a dismissed dialog and a swallowed exception.
    /// Settings are saved as last-used only when a frame was found and no Cancelled return
    /// happened.
    /// </summary>
    public Result ProptToAdd(UIDocument uiDoc, string caption)
    {
      _doc = uiDoc.Document;
      _uiDoc = uiDoc;

      FamilyInstance selectedStud = null;

      XYZ selectedPoint2;
      // selectedStud and selectedPoint2 receive the picked stud and its pick point; the returned
      // object holds the stud's frames and host.
      WallAndFrames whf = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out selectedStud, out selectedPoint2,
        promptCaption: FramingLocalizationUtils.GetString("globalMessageSelectFrameToAddAdditionalStudTo"));
      if (whf != null && whf.Frames != null && whf.Frames.Count > 0)
      {
        XYZ selectedPoint = null;
        FamilyInstance startSegmemtStud = null;

        _currentHostObject = whf.FrameHost;
        _currentFrame = whf.Frames[0];

        // The first stud is reused as the start element only if it belongs to one of this frame's
        // vertical segments. Otherwise startSegmemtStud stays null and a second pick may follow.
        if (_currentFrame.FindVerticalSegmentByBeamUid(selectedStud.UniqueId) != null)
        {
          startSegmemtStud = selectedStud;
          selectedPoint = selectedPoint2;
        }
        // The manager must exist before the block is added to it further down.
        _currentFrame.InitAdditionalManagerIfEmpty();

        DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock additionalVerticalBlock =
          GetDefaultSettings(_currentFrame.GetConfigurationType());

        // Replaces any created segment held by a block loaded from the last-used settings, so it
        // starts with an empty beam list.
        additionalVerticalBlock.CreatedSegment = new FrameSegment();
        additionalVerticalBlock.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();

        try
        {
          // If the dialog is not accepted, nothing is added, but the settings are still saved
          // below.
          if (LetUserModifyCreateData(additionalVerticalBlock.Settings))
          {
            try
            {
              FramingUpdater.StartProgress(true, "");

              Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingAdditionalElements"));

              // A second pick is needed when the first stud was not a vertical segment of this
              // frame. In FromSelectedExternal mode the pick happens even if the first stud was
              // usable.
              if (startSegmemtStud == null || additionalVerticalBlock.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
              {
                if (additionalVerticalBlock.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelected)
                {
                  // A null stud, from no pick or a swallowed failure, cancels the add.
                  PickStudFromCurrentFrame(out selectedPoint, out startSegmemtStud, AdditionalElementType.Vertical);
                  if (startSegmemtStud != null)
                  {
                    additionalVerticalBlock.StartSegment = new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(startSegmemtStud), "-1-", startSegmemtStud, StudType.INVALID)
                    {
                      PickedSegmentPoint = selectedPoint
                    };
                  }
                  else
                    return Result.Cancelled;
                }
                else if (additionalVerticalBlock.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
                {
                  // pick from all frames inside document
                  PickStudFromAnyFrame(out selectedPoint, out startSegmemtStud, _doc, _currentFrame.CommonWallFrameInfo.FrameV);

                  if (startSegmemtStud != null)
                  {
                    additionalVerticalBlock.StartSegment = new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(startSegmemtStud), "-1-", startSegmemtStud, StudType.INVALID)
                    {
                      PickedSegmentPoint = selectedPoint
                    };
                  }
                  else
                    return Result.Cancelled;
                }
                else // är nu FromStartEndOFFrame.
                {
                  // In start/end-of-frame mode, the start segment is identified by this fixed beam
                  // UID instead of a picked beam.
                  additionalVerticalBlock.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
                }
              }
              else
              {
                // Reached when the first stud is a vertical segment of this frame and the mode is
                // not FromSelectedExternal. This includes start/end mode, where the stud still
                // becomes the start segment.
                additionalVerticalBlock.StartSegment = new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(startSegmemtStud), "-1-", startSegmemtStud, StudType.INVALID)
                {
                  PickedSegmentPoint = selectedPoint
                };
              } //skall använda vald plus sida av frame

              // set UID to start segment!
              VerticalFrameSegment vfs = _currentFrame.FindVerticalSegmentByBeamUid(additionalVerticalBlock.StartSegment.SegmentBeamUID);
              // When the beam UID matches no vertical segment of this frame, SegmentUID is left
              // unchanged.
              if (vfs != null)
                additionalVerticalBlock.StartSegment.SegmentUID = vfs.UID;

              // The full-frame update path receives only the frame, so the block must already be
              // registered in it.
              _currentFrame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Add(additionalVerticalBlock);

              FramingUpdater fu = FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame);
              // Update returns the updater result only on the full path; the short path returns
              // false unless it throws, so a short update that completes counts as success.
              if (Update(additionalVerticalBlock, whf))
                return Result.Cancelled;
            }
            finally
            {
              // Runs on every exit from the inner try, including the early Cancelled returns.
              if (Progress.IsShown)
                Progress.Hide(true);
            }
          }
        }
        catch { }
        // Exceptions from the steps above are swallowed, and the settings are still saved. The
        // Cancelled returns leave before this save.
        this._defaultSettingsProvider?.Save(additionalVerticalBlock);
      }
      return Result.Succeeded;
    }

    /// <summary>
    /// Reuses the last-used block or builds a new one from the current frame's default vertical
    /// stud info; the second case needs _currentFrame set. The join identity is overwritten in both
    /// cases with a T join, the wood-tool flag and the given configuration type.
    /// </summary>
    public DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock GetDefaultSettings(DefaultConfig.Config.ConfigurationType ct)
    {
      DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock additionalVerticalBlock;
      var settings = this._defaultSettingsProvider?.Get();
      // A null provider or a null result falls to the else branch. There, the nested initializer
      // sets Block on the Settings object the constructor already created instead of replacing it.
      if(settings?.HasValue==true)
        additionalVerticalBlock = settings.Value;
      else
        additionalVerticalBlock=new AdditionalVerticalBlock() { Settings = { Block = CustomConnectionBase.CreateSingleItemCustomConnection( _currentFrame.DefaultFrameInfo.DefaultVerticalStudsInfo) } };
      additionalVerticalBlock.Settings.Block.Definition.Identity =
          new CustomJoinTypeIdentity(WallJoinType.T, GLOBAL_STATE.IsWoodTool(), ct);
      return additionalVerticalBlock;
    }

    bool LetUserModifyCreateData(AdditionalVerticalBlockSettings settings)
    {
      // Needs _currentFrame and _doc from ProptToAdd. The window caption is the one passed to the
      // constructor.
      return LetUserModifyCreateData(settings, this._currentFrame, this._doc, DefaultSettingsUtilities.InitMaterialClassTypes(this._doc), this._formCaption);
    }

    /// <summary>
    /// Returns true only when the window closes with DialogResult true, after the view model has
    /// written the custom join parameters back. A cancelled, closed or throwing dialog gives false.
    /// </summary>
    static bool LetUserModifyCreateData(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, BeamTypesCahce beamsCache, string caption)
    {
      try
      {
        // Refreshes the global beam cache from the document. This is a separate call from the
        // beamsCache argument.
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc);

      
        AdditionalVerticalBlockVm vm;
        MainWindow mw = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
        var result = false;
      
        // Hands back the view model that is used after the dialog closes.
        mw.Init(settings, frame, doc, 999, beamsCache,GLOBAL_STATE.GetCurrentStructuralMaterialType(), caption, out vm);

        mw.buttonCancel.Content = Ac.Mui.Localization.GetString("globalCaptionClose");
        mw.SetTitle(caption);

        mw.configGrid.Visibility = Visibility.Collapsed;
        mw.configBorder.Visibility = Visibility.Collapsed;
        mw.Width = 900d;
        mw.Height = 650d;


        // Binds the window settings to a per-dialog XML file after the fixed size is set and
        // before the dialog opens.
        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mw, "VerticalBlockWindowSettings.xml");
        mw.ShowDialog();
        if (mw.DialogResult.HasValue)
        {
          if (mw.DialogResult.Value)
          {
            // Runs before true is returned, so callers read the updated settings.
            vm.UpdateCustomJoinParameters();
            return mw.DialogResult.Value;
          }
        }
      }
      catch { }

      return false;
    }

    /// <summary>
    /// Because Update returns true on stop or failure, this returns true only when the dialog is
    /// accepted and Update succeeds. Any exception gives false.
    /// </summary>
    public static bool Modify(DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock block,
      WallAndFrames selectedFrame, BeamTypesCahce beamCache, Document doc, string caption)
    {
      bool res = false;
      try
      {
        TotalFrame frame = selectedFrame.Frames.FirstOrDefault();
        if (LetUserModifyCreateData(block.Settings, frame, doc, beamCache, caption))
        {
          res = !Update(block, selectedFrame);
        }
      }
      catch { }
      return res;
    }

    /// <summary>
    /// Uses the short block updater when the global setting allows, otherwise rebuilds the whole
    /// frame. Like the updater, it returns true when the update was stopped or failed.
    /// </summary>
    static bool Update(DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock block, WallAndFrames selectedFrame)
    {
      bool res = false;
      try
      {
        TotalFrame frame = selectedFrame.Frames.FirstOrDefault();

        // get frame updater
        FramingUpdater fu = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, frame);
        if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
        {
          // Updates only this block, using the updater's frame manager and the frame polygon. res
          // stays false unless something throws.
          var ab = new AdditionalBlockUpdater(fu._frameManager, FramePolygon.GetFramePolygon(fu));
          ab.Update(block,false);
          // The short path persists the frame on the host's main layer itself after the block
          // update.
          frame.PersistOn(selectedFrame.FrameHost, frame.LayerInfo.MainLayer);
        }
        else
        {
          // The full path passes on whatever fu.Update reports for the whole frame.
          res = fu.Update(frame);
        }
      }
      catch
      {
        // A failure in either path is reported as true, the same as a stopped update.
        res = true;
      }
      return res;
    }

    /// <summary>
    /// Prompts only in FromSelectedExternal mode; a picked stud becomes the block's start segment.
    /// Otherwise returns null and leaves the block unchanged.
    /// </summary>
    static FamilyInstance PickElementIfExternal(AdditionalVerticalBlock block, Document doc, FrameVectorBase fv)
    {
      FamilyInstance picked = null;

      if (block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
      {
        XYZ  pickedPoint;
        PickStudFromAnyFrame(out pickedPoint, out picked, doc, fv);

        if (picked != null)
        {
          block.StartSegment = new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(picked), "-1-", picked, StudType.INVALID)
          {
            PickedSegmentPoint = pickedPoint
          };
        }
      }

      return picked;
    }

    static void PickStudFromAnyFrame(out XYZ pickedPoint, out FamilyInstance pickedStud, Document doc, FrameVectorBase fv)
    {

      // Only a progress bar that was visible on entry is shown again after the prompt.
      bool progressWasShown = Progress.IsShown;

      if (progressWasShown)
        Progress.Hide();
      UIDocument uiDoc=new UIDocument(doc);

      try
      {
        ISelectionFilter filter = ExternalElementSelectionFilter.GetFilter(fv.BottomToTop, fv.Normal);
        // The as cast turns a picked element that is not a FamilyInstance into null, which callers
        // treat as nothing picked.
        pickedStud = uiDoc.PromptUserToSelectInModel(ObjectType.Element, filter, FramingLocalizationUtils.GetString("messageSelectVerticalStud"), out pickedPoint) as FamilyInstance;
        uiDoc.ClearSelection();
      }
      finally
      {
        // Runs even if the prompt throws; the exception still propagates to the caller.
        if (progressWasShown)
          Progress.Show(false);
      }
    }

    /// <summary>
    /// Without a current frame, picks a stud from any frame and adopts that frame and host as
    /// current; otherwise picks only from the current frame. pickedStud is null if nothing valid
    /// was picked or anything threw.
    /// </summary>
    void PickStudFromCurrentFrame(out XYZ pickedPoint, out FamilyInstance pickedStud, AdditionalElementType pickOnlyOfType)
    {
      bool progressWasShown = Progress.IsShown;

      if (progressWasShown)
        Progress.Hide(false);

      // Set first so that the swallowed-exception path returns nothing picked.
      pickedStud = null;
      pickedPoint = null;

      try
      {
        // Without a current frame, any vertical line element can be picked, or joist and stud
        // lines for non-wall hosts. The frame is then found from the stud.
        if (_currentHostObject == null || _currentFrame == null)
        {
          ISelectionFilter filt = new VerticalLocationLineSelectionFilter();
          string prompt = FramingLocalizationUtils.GetString("messageSelectVerticalStud");

          if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
          {
            filt = new VerticalJoistOrStudLineSelectionFilter(_doc);
          }

          pickedStud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pickedPoint, prompt, filt);
          _uiDoc.ClearSelection();

          // find frame here if null, else pick stud
          if (pickedStud != null)
          {
            // The pick counts only when both frame and host are found. Otherwise it is discarded
            // and the current fields keep their values.
            TotalFrame frame = pickedStud.GetFrameFromStud();
            FramingHost fh = pickedStud.GetFramedHostObjectFromStud();

            // set frame here!
            // REM DANGER Frame may be null here  - if not host have been found
            if (fh != null && frame != null)
            {
              _currentHostObject = fh;
              _currentFrame = frame;
            }
            else
            {
              pickedStud = null;
            }

            // pickedStud is non-null here only if fh was found, so IsArc is never called on a null
            // host. Arc hosts are refused unless the requested type is Vertical.
            if (pickedStud != null && pickOnlyOfType != AdditionalElementType.Vertical && fh.IsArc())
            {
              pickedStud = null;
            }
          }
        }
        else
        {
          // Only vertical studs of the current frame are accepted, or horizontal elements when a
          // support stud is requested.
          ISelectionFilter filt = new OnlyVerticalStudSelectionFilter(_doc, _currentFrame);
          string prompt = FramingLocalizationUtils.GetString("messageSelectVerticalStud");

          if (pickOnlyOfType == AdditionalElementType.SupportStudVertical)
          {
            filt = new OnlyHorizontalStudSelectionFilter(_currentFrame);
            prompt = Ac.Mui.Localization.GetString("messageSelectHorizontalElement");
          }

          pickedStud = StudSelectionManager.GetSingleStud(_uiDoc, _currentFrame, out pickedPoint, prompt, filt);
        }
      }
      catch
      {
      }
      finally
      {
        if (progressWasShown)
          Progress.Show(false);
      }
    } //end PickStudFromCurrentFrame

    /// <summary>
    /// Removes the block's created beams and the block, then stores the frame. A full UpdateFrame
    /// runs only when updateFrame is true and short updates are off, and its result is returned.
    /// Every other path returns false, including a swallowed exception.
    /// </summary>
    public static bool Delete(DataClasses.AdditionalElement.AdditionalVerticalBlock.AdditionalVerticalBlock block,
      TotalFrame frame, FramingHost frameHost, bool updateFrame)
    {
      bool res = false;
      try
      {
        if (updateFrame)
        {
          // The null-conditional calls skip beam removal for a block without a created segment or
          // profile curve, but the block is still removed from the manager.
          block?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
          frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);

          // With short updates on, this branch does the same as the updateFrame false branch.
          if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
          {
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
          }
          else
          {
            FramingUpdater fu = FramingUpdater.GetUpdaterForFrame(frameHost, frame);
            res = fu.UpdateFrame(frame, true, null, false, null, false);
          }
        }
        else
        {
          block?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
          frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);

          frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
        }
      }
      catch { }
      return res;
    }
  }
}
