/*
 * Copes or cuts every straight structural framing beam that meets a selected main beam, and can
 * also remove copings again. CopingAlong checks that exactly one framing instance is selected and
 * opens a single transaction around the whole run. Unless cut mode is requested, it first asks for
 * a coping distance through the same feet/registry/dialog round trip used for single copes.
 * MakeCoping, MakeCopingEPP and UnCope each collect framing elements near the main beam and act on
 * those whose line overlaps the main beam's line. They open no transaction of their own, so the
 * caller must already have one started. MakeCoping reads the document from the static _uiApp set
 * by CopingAlong, while MakeCopingEPP and UnCope take the document as a parameter.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.ElementUtils.CutUtils;

#endregion // Namespaces

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
  /// <summary>
  /// external command for coping along selected structural beam
  /// </summary>
  public class ExternalCommandCopingAlong
  {
    /// <summary>
    /// Set by CopingAlong and read by MakeCoping to reach the active document.
    /// </summary>
    public static UIApplication _uiApp;
    public static string UnitSystem;
    /// <summary>
    /// method for setting original base copings in connected beam 
    /// </summary>
    public static Result CopingAlong(UIApplication uiApp, bool UseCut = false)
    {
      Result res = Result.Succeeded;
      if (uiApp != null)
      {
        // The transaction is only started once the selection checks pass. Every early return
        // either comes before Start or rolls it back, so the transaction is never left open.
        Transaction t = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopeAlong"));
        try
        {
          // get data from dialog
          _uiApp = uiApp;
          UnitSystem = MyUnit.GetUnitSystem(uiApp.ActiveUIDocument.Document);

          Dictionary<string, object> m_params = new Dictionary<string, object>();

          List<FamilyInstance> selectedBeams = new List<FamilyInstance>();
          // Elements that are not family instances are dropped before the count, so one beam
          // selected together with, say, a wall still passes the single-selection check.
          var selection = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
          foreach (Element e in selection)
          {
            if (e is FamilyInstance)
            {
              selectedBeams.Add(e as FamilyInstance);
            }
          }
          // Exactly one family instance is required; zero or several show message008 and change
          // nothing.
          if (selectedBeams.Count == 1)
          {
            // The single instance must belong to the structural framing category; otherwise
            // message011 is shown.
            if (selectedBeams[0].Category.Id.IntegerValue == (int)(BuiltInCategory.OST_StructuralFraming))
            {
              t.Start();

              if (!UseCut)
              {

                m_params["CopingDistanceTo"] = Convert.ToDouble(ZenveFen.Revit.Extentions.Utilities.RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", ZenveFen.Revit.UnitUtilities.MyUnit.MetersToFeet(0).ToString()));
                m_params["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.FeetToUserUnits(Convert.ToDouble(m_params["CopingDistanceTo"]), UnitSystem);

                GetCopingDistanceForm form = new GetCopingDistanceForm(UnitSystem, ref m_params);
                form.ShowDialog();
                m_params = form.m_params;
                if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                  if (t != null && t.GetStatus() == TransactionStatus.Started)
                  {
                    t.RollBack();
                  }
                  return res;
                }
                m_params["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.UserUnitsToFeet(Convert.ToDouble(m_params["CopingDistanceTo"]), UnitSystem);
                ZenveFen.Revit.Extentions.Utilities.RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(m_params["CopingDistanceTo"]));

                // All copings made by MakeCoping fall inside the transaction started above and are
                // committed together.
                MakeCoping(selectedBeams[0], (double)m_params["CopingDistanceTo"], false);
              }
              else
              {
                // In cut mode no dialog is shown and the distance passed is 0, because the cut
                // branch of MakeCoping does not read it.
                MakeCoping(selectedBeams[0], 0, true);
              }
              t.Commit();
            }
            else
            {
              UtilitiesSortCope.ShowMessage("message011", Core.Core.FormProgressTitle);
              return res;
            }
          }
          else
          {
            UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
            return res;
          }

        }
        catch
        {
          if (t != null && t.GetStatus() == TransactionStatus.Started)
          {
            t.RollBack();
          }
        }
      }
      return res;
    }

    /// <summary>
    /// creates beam end copings for a selected structual beam
    /// </summary>
    public static void MakeCoping(FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
    {
      if (!Core.Core.isBeam(oMainBeam))
      {
        return;
      }

      LocationCurve lineLocation1 = oMainBeam.Location as LocationCurve;
      Line lineMainBeam = null;

      // Half of the main beam's width, which CalculateDelta uses to work out how far each
      // neighbour is extended.
      double _bHalfMain = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

      if (lineLocation1.Curve is Line)
      {
        lineMainBeam = lineLocation1.Curve as Line;
        var plmainp0line = lineMainBeam.GetEndPoint(0);
        var plmainp1line = lineMainBeam.GetEndPoint(1);
      }
      FilteredElementCollector collectorFam = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
      // The null argument requests the model bounding box.
      BoundingBoxXYZ bbx = oMainBeam.get_BoundingBox(null);

      if (bbx != null)
      {
        // Only framing whose box meets the main beam's box, widened by a tolerance of 1 (internal
        // units, feet), is examined. Without a box, every framing instance in the document is
        // checked instead.
        BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(bbx.Min, bbx.Max), 1);
        collectorFam = collectorFam.WherePasses(filter).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }
      else
      {
        collectorFam = collectorFam.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }

      foreach (FamilyInstance fi in collectorFam.ToElements())
      {
        // Errors are swallowed per beam, so one element that cannot be extended or coped does not
        // stop the others.
        try
        {
            if (!Core.Core.isBeam(fi))
            {
              continue;
            }

              LocationCurve lineLocation2 = fi.Location as LocationCurve;
              if (lineLocation2.Curve is Line)
              {
                Line lineSecondaryBeam = lineLocation2.Curve as Line;
                // Overlap means the two location lines share a point.
                if (lineMainBeam.Intersect(lineSecondaryBeam) == SetComparisonResult.Overlap)
                {
                  if (!useCut)
                  {
                    var distance = Core.Core.CalculateDelta(lineMainBeam, lineSecondaryBeam, _bHalfMain, fi);
                    // The end of the neighbour lying within 0.001 ft of the main beam's line is
                    // the one extended. A neighbour that merely crosses the main beam with neither
                    // end on it is skipped.
                    if (Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(0)).Distance) < 0.001)
                    {
                      SortCopeUtilities.SetStartExtension(fi, distance);
                    }
                    else if (Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(1)).Distance) < 0.001)
                    {
                      SortCopeUtilities.SetEndExtension(fi, distance);
                    }
                    else
                    {
                      continue;
                    }

                    // The coping is added after the extension, so it is applied to the lengthened
                    // beam.
                    fi.AddCoping(oMainBeam);
                    Parameter param = ParameterUtils.GetParameter(fi, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                    if (param != null)
                    {
                      param.Set(copingDistance);
                    }
                  }
                  else
                  {
                    CutFailureReason cutFailure;
                    // The main beam cuts the neighbour with split faces, but only where Revit
                    // reports that the cut is allowed.
                    if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, fi, out cutFailure))
                    {
                      SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, fi, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                    }
                  }

                }

              }
            
        }
        catch (Exception ex)
        { }

      }


    }

    /// <summary>
    /// Runs the same steps as MakeCoping, but against the document passed in rather than the one
    /// reached through _uiApp. It can therefore be called without CopingAlong having run, as long
    /// as a transaction on doc is open.
    /// </summary>
    public static void MakeCopingEPP(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
    {
      if (!Core.Core.isBeam(oMainBeam))
      {
        return;
      }
      LocationCurve lineLocation1 = oMainBeam.Location as LocationCurve;
      Line lineMainBeam = null;

      double _bHalfMain = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

      if (lineLocation1.Curve is Line)
      {
        lineMainBeam = lineLocation1.Curve as Line;
        var plmainp0line = lineMainBeam.GetEndPoint(0);
        var plmainp1line = lineMainBeam.GetEndPoint(1);
      }
      FilteredElementCollector collectorFam = new FilteredElementCollector(doc);
      BoundingBoxXYZ bbx = oMainBeam.get_BoundingBox(null);

      if (bbx != null)
      {
        // Same search area as MakeCoping: the main beam's box widened by a tolerance of 1, or all
        // framing when no box exists.
        BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(bbx.Min, bbx.Max), 1);
        collectorFam = collectorFam.WherePasses(filter).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }
      else
      {
        collectorFam = collectorFam.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }

      foreach (FamilyInstance fi in collectorFam.ToElements())
      {
        try
        {
          if (!Core.Core.isBeam(fi))
          {
            continue;
          }

          LocationCurve lineLocation2 = fi.Location as LocationCurve;
          if (lineLocation2.Curve is Line)
          {
            Line lineSecondaryBeam = lineLocation2.Curve as Line;
            if (lineMainBeam.Intersect(lineSecondaryBeam) == SetComparisonResult.Overlap)
            {
              if (!useCut)
              {
                var distance = Core.Core.CalculateDelta(lineMainBeam, lineSecondaryBeam, _bHalfMain, fi);
                // As in MakeCoping, only a neighbour with an end within 0.001 ft of the main
                // beam's line is extended and coped; the others are skipped.
                if (Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(0)).Distance) < 0.001)
                {
                  SortCopeUtilities.SetStartExtension(fi, distance);
                }
                else if (Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(1)).Distance) < 0.001)
                {
                  SortCopeUtilities.SetEndExtension(fi, distance);
                }
                else
                {
                  continue;
                }

                fi.AddCoping(oMainBeam);
                Parameter param = ParameterUtils.GetParameter(fi, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                if (param != null)
                {
                  param.Set(copingDistance);
                }
              }
              else
              {
                CutFailureReason cutFailure;

                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, fi, out cutFailure))
                {
                  SolidSolidCutUtils.AddCutBetweenSolids(doc, fi, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                }
              }

            }

          }

        }
        catch (Exception ex)
        { }

      }

    }

    /// <summary>
    /// Finds the same neighbours as MakeCoping and removes their copings instead of adding them;
    /// the caller must hold an open transaction on doc.
    /// </summary>
    public static void UnCope(Document doc, FamilyInstance oMainBeam, double copingDistance, bool useCut = false)
    {
      if (!Core.Core.isBeam(oMainBeam))
      {
        return;
      }

      LocationCurve lineLocation1 = oMainBeam.Location as LocationCurve;
      Line lineMainBeam = null;

      double _bHalfMain = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

      if (lineLocation1.Curve is Line)
      {
        lineMainBeam = lineLocation1.Curve as Line;
        var plmainp0line = lineMainBeam.GetEndPoint(0);
        var plmainp1line = lineMainBeam.GetEndPoint(1);
      }

      FilteredElementCollector collectorFam = new FilteredElementCollector(doc);
      BoundingBoxXYZ bbx = oMainBeam.get_BoundingBox(null);

      if (bbx != null)
      {
        BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(bbx.Min, bbx.Max), 1);
        collectorFam = collectorFam.WherePasses(filter).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }
      else
      {
        collectorFam = collectorFam.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
      }

      foreach (FamilyInstance fi in collectorFam.ToElements())
      {
        try
        {
          if (!Core.Core.isBeam(fi))
          {
            continue;
          }

          LocationCurve lineLocation2 = fi.Location as LocationCurve;
          if (lineLocation2.Curve is Line)
          {
            Line lineSecondaryBeam = lineLocation2.Curve as Line;
            if (lineMainBeam.Intersect(lineSecondaryBeam) == SetComparisonResult.Overlap)
            {
              var distance = Core.Core.CalculateDelta(lineMainBeam, lineSecondaryBeam, _bHalfMain, fi);
              // A neighbour qualifies if either of its ends lies within 0.001 ft of the main
              // beam's line; crossing beams with no end on it keep their copings.
              if (Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(0)).Distance) < 0.001 || Math.Abs(lineMainBeam.Project(lineSecondaryBeam.GetEndPoint(1)).Distance) < 0.001)
              {
                // Every coping that GetCopings lists for the neighbour is removed, not only those
                // made against oMainBeam.
                ElementSet copeds = ElementInfoUtils.GetCopings(fi);

                if (copeds != null)
                {
                  foreach (FamilyInstance fi2 in copeds)
                  {
                    fi.RemoveCoping(fi2);
                  }
                }

              }

            }

          }

        }
        catch (Exception ex)
        { }

      }

    }
  }
}
