#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.Revit.UnitUtilities;
#endregion // Namespaces

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
  /// <summary>
  /// external command for selecting and processing info for sort and cope
  /// </summary>
  public class ExternalCommandCope
  {
    public static UIApplication _uiApp;

    public static string UnitSystem;
    public static List<FamilyInstance> CopedBeams = new List<FamilyInstance>();

    /// <summary>
    /// Asks for a main beam and a beam to cope, asks for a coping distance, extends the main beam's
    /// end to reach the other beam and copes it. Returns Succeeded even when the dialog is
    /// cancelled.
    /// </summary>
    public static Result CopeSelected(UIApplication uiApp)
    {
      // Cleared on each run so it holds only the beams coped in this run.
      CopedBeams = new List<FamilyInstance>();
      Document _Doc = uiApp.ActiveUIDocument.Document;
      UIDocument _UIdoc = new UIDocument(_Doc);
      Autodesk.Revit.Creation.Application revitCreation = _Doc.Application.Create;
      Result res = Result.Succeeded;
      _uiApp = uiApp;
      UnitSystem = MyUnit.GetUnitSystem(uiApp.ActiveUIDocument.Document);

      Reference oMainBeamReference;
      FamilyInstance oMainBeam;
      Reference oBeamReference;
      FamilyInstance oBeam;
      Dictionary<string, object> m_params;

      // Repeats until both picks are beams. Cancelling a pick ends the command. Each pick that
      // fails leaves its reference null, and GetElement(null) is caught as well, so the loop
      // shows message012 and starts both picks again.
      while (true)
      {
        oMainBeamReference = null;
        try
        {
          oMainBeamReference = _UIdoc.Selection.PickObject(ObjectType.Element);
        }
        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
        {
          return Result.Cancelled;
        }
        catch { }

        oMainBeam = null;
        try
        {
           oMainBeam = _Doc.GetElement(oMainBeamReference) as FamilyInstance;
        }
        catch { }

        oBeamReference = null;
        try
        {
          oBeamReference = _UIdoc.Selection.PickObject(ObjectType.Element);
        }
        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
        {
          return Result.Cancelled;
        }
        catch { }

        oBeam = null;
        try
        {
          oBeam = _Doc.GetElement(oBeamReference) as FamilyInstance;
        }
        catch { }

        m_params = new Dictionary<string, object>();
        if (oMainBeam == null || oBeam == null)
        {
          UtilitiesSortCope.ShowMessage("message012", Core.Core.FormProgressTitle);
        }
        else if (oMainBeam != null && oBeam != null && Core.Core.isBeam(oMainBeam) && Core.Core.isBeam(oBeam))
        {

          break;
        }
        else { 
          UtilitiesSortCope.ShowMessage("message012", Core.Core.FormProgressTitle);
        }
      }

      // The last distance is stored in feet. The fallback is zero metres, so the first run opens
      // the form with 0.
      m_params["CopingDistanceTo"] = Convert.ToDouble(ZenveFen.Revit.Extentions.Utilities.RegistryConfig.LoadLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", ZenveFen.Revit.UnitUtilities.MyUnit.MetersToFeet(0).ToString()));
      // Shown in the user's units. The value is converted back to feet before it is saved or used.
      m_params["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.FeetToUserUnits(Convert.ToDouble(m_params["CopingDistanceTo"]), UnitSystem);

      GetCopingDistanceForm form = new GetCopingDistanceForm(UnitSystem, ref m_params);
      form.ShowDialog();
      m_params = form.m_params;
      // Cancelling returns before any transaction is started, so the model is left as it was.
      if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
      {
        return res;
      }

      // Revit parameters are set in feet, the internal length unit, so the entered value goes back
      // to feet here.
      m_params["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.UserUnitsToFeet(Convert.ToDouble(m_params["CopingDistanceTo"]), UnitSystem);
      ZenveFen.Revit.Extentions.Utilities.RegistryConfig.SaveLastValue(Properties.Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(m_params["CopingDistanceTo"]));

      MakeCoping4Selected(oMainBeam, oBeam, (double)m_params["CopingDistanceTo"],  uiApp.ActiveUIDocument.Document);
      return Result.Succeeded;
    }

    /// <summary>
    /// Extends beamTo's end to reach beamWith, then copes beamTo with beamWith. The two steps run
    /// in separate transactions, so a failed extension does not stop the coping.
    /// </summary>
    public static void MakeCoping4Selected(FamilyInstance beamTo, FamilyInstance beamWith, double copingDistance, Document doc)
    {
      LocationCurve lineLocation1 = beamTo.Location as LocationCurve;
      Line lineMainBeam = null;

      if (lineLocation1.Curve is Line)
      {
        lineMainBeam = lineLocation1.Curve as Line;
        var plmainp0line = ZenveFen.Geometry.CurveUtils.GetEndPoint(lineMainBeam, 0);
        var plmainp1line = ZenveFen.Geometry.CurveUtils.GetEndPoint(lineMainBeam, 1);
      }
      Transaction t = new Transaction(doc);

      try
      {
        LocationCurve lineLocation2 = beamWith.Location as LocationCurve;
        if (lineLocation2.Curve is Line)
        {
          Line lineSecondaryBeam = lineLocation2.Curve as Line;
          // Only a main beam whose location line overlaps the coped beam's line is extended. If
          // beamTo's location is not a Line, lineMainBeam is null, so the extension step is
          // skipped.
          if (lineSecondaryBeam.Intersect(lineMainBeam) == SetComparisonResult.Overlap)
          {
            object beamWithWidth = ParameterUtils.GetValue(beamWith.Symbol, "b", "bf");
            if (beamWithWidth!=null)
            {
              // Half the flange width of beamWith, looked up by the symbol parameter "b" or "bf".
              double _bHalfTo = (double)beamWithWidth / 2;
              double _delta = 0;

              double _alpha1 = BeamUtils.Angle(beamWith, beamTo);
              // If the beams are not square within 0.001 rad, the extension is half width /
              // sin(alpha) plus half of beamTo's width / tan(alpha). At alpha = 90° this gives
              // just the half width. For example, widths 0.5 and 0.4 at 60° give 0.25/0.866 +
              // 0.2/1.732 ≈ 0.404.
              if (Math.Abs(_alpha1 - Math.PI/2)>0.001)
              {
                // Folds obtuse angles to the acute one, so sin and tan stay positive.
                if (_alpha1 > Math.PI / 2)
                {
                  _alpha1 = Math.PI - _alpha1;
                }
                _delta = _bHalfTo / Math.Sin(_alpha1) + (double)ParameterUtils.GetValue(beamTo.Symbol, "b", "bf") / 2 / Core.Core.Tangent(_alpha1);
              }
              else
              {
                _delta = _bHalfTo;
              }
              t.Start("Adding Coping");
                // The end of the main beam that lies on the other beam's line is the one extended.
                // If neither end is within 0.001, nothing is extended.
                if (Math.Abs(lineSecondaryBeam.Project(ZenveFen.Geometry.CurveUtils.GetEndPoint(lineMainBeam, 0)).Distance) < 0.001)
                {
                  SortCopeUtilities.SetStartExtension(beamTo, _delta);
                }
                else if (Math.Abs(lineSecondaryBeam.Project(ZenveFen.Geometry.CurveUtils.GetEndPoint(lineMainBeam, 1)).Distance) < 0.001)
                {
                  SortCopeUtilities.SetEndExtension(beamTo, _delta);
                }
              t.Commit();
            }
          }
        }
      }
      catch (Exception e)
      {
        if (t.GetStatus() == TransactionStatus.Started)
        {
          t.RollBack();
        }
      }

      try
      {
        t = new Transaction(doc);
        t.Start("Adding Coping");
        // A beam is recorded in CopedBeams only if AddCoping and the commit succeed.
        beamTo.AddCoping(beamWith);
        Parameter copingDistanceParameter = ParameterUtils.GetParameter(beamTo, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
        if (copingDistanceParameter != null)
        {
          copingDistanceParameter.Set(copingDistance);
        }

        t.Commit();
        CopedBeams.Add(beamTo);
      }
      catch
      {
        if (t.GetStatus() == TransactionStatus.Started)
        {
          t.RollBack();
        }
      }
    }


    /// <summary>
    /// Every structural framing instance in the active document. It relies on _uiApp having been
    /// set by an earlier command.
    /// </summary>
    public static List<FamilyInstance> GetAllBeams()
    {
      List<FamilyInstance> allConduits = new List<FamilyInstance>();
      FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
      ICollection<Element> collection = collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming).ToElements();
      foreach (Element e in collection)
      {
        allConduits.Add((FamilyInstance)e);
      }
      return allConduits;
    }
  }
}
