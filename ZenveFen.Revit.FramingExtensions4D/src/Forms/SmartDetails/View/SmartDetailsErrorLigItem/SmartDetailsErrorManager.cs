/*
 * Turns the result of applying one smart detail rule to one host element into an error reason, and
 * logs that outcome through the smart details error logger. The public fill method runs the
 * private classifier, which picks one of three cases and logs once for it: mass calculation
 * failed, details inserted, or details not inserted. The classifier then filters its error entries
 * into a list of distinct family instances. The two static helpers build a six-column DataTable
 * holding one row for an element with an error. The row helper fills the name, id, parent id,
 * warning and element cells, and the table helper fills the rule column.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using System.Data;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
  /// <summary>
  /// Smart Details Error Manager
  /// </summary>
  public class SmartDetailsErrorManager
  {
    /// <summary>
    /// Smart details error reasons
    /// </summary>
    public enum SmartDetailsErrorReason
    {
      /// <summary>
      /// No error
      /// </summary>
      None,
      /// <summary>
      /// Outside boundary
      /// </summary>
      OutsideBoundary,
      /// <summary>
      /// Mass Calculation Failed
      /// </summary>
      MassCalculationFailed
    }
    /// <summary>
    /// Get the list of elements with error
    /// </summary>
    /// <param name="configurationName">Configuration name</param>
    /// <param name="currentRule">Current rule</param>
    /// <param name="insertedRule">Inserted rule</param>
    /// <param name="mainElement">Main element</param>
    /// <param name="famSymbol">Family symbol</param>
    /// <param name="message">Message</param>
    /// <returns></returns>
    private List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>> GetNonReapetedElementsWithNotInsertedDetails(string configurationName,SDRule currentRule, InsertedRulesList insertedRule, Element mainElement, FamilySymbol famSymbol, string message = "")
    {
      List<Tuple<ElementId,FamilyInstance, SmartDetailsErrorReason>> non = new List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>>();
      // Only this list is walked by the filtering loop below.
      List<Tuple<ElementId, Element, SmartDetailsErrorReason>> errorElements = new List<Tuple<ElementId,Element,SmartDetailsErrorReason>>();
      List<Tuple<ElementId,Element, SmartDetailsErrorReason>> inserted = new List<Tuple<ElementId, Element, SmartDetailsErrorReason>>();
      SmartDetailsErrorReason errorReason = SmartDetailsErrorReason.None;

      // A null message also counts as non-empty here. For example, no rule with message "x" is a
      // mass calculation failure, while no rule with message "" falls through to the branches
      // below.
      if (currentRule == null && message!="")
      {
        //If it was not possible to calculate area of the wall, then we can not use this type of the wall for applying rules of smart details.
        errorReason = SmartDetailsErrorReason.MassCalculationFailed;
        // The family symbol is stored as the tuple's element, and the reason is
        // MassCalculationFailed.
        inserted.Add(new Tuple<ElementId,Element, SmartDetailsErrorReason>(mainElement.Id,famSymbol,errorReason));
        // This is the only branch that passes the message to the logger, and it passes a null
        // rule.
        SmartDetailsErrorLogItem.SmartDetailsErrorLoger.Log(SDReportItemType.MassCalculatingError,
         new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, errorReason),
          mainElement, configurationName, message, null);
      }
      else if (insertedRule != null)
      {
        // A record with at least one inserted element GUID counts as success, and the reason stays
        // None.
        if (insertedRule.InsertedElementGUIDS.Count > 0)
        {
          // The element is looked up by the inserted family symbol GUID in the main element's
          // document.
          Element htype = CollectorUtils.GetElement(mainElement.Document, insertedRule.InsertedFramilySymbolGUID);
          errorElements.Add(new Tuple<ElementId,Element, SmartDetailsErrorReason>(mainElement.Id,htype, errorReason));
          SmartDetailsErrorLogItem.SmartDetailsErrorLoger.Log(SDReportItemType.SuccessfulyInserted,
          new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, htype, errorReason), mainElement, configurationName, currentRule);
        }
        else
        {
          // The rule has a record but inserted nothing, so the details are reported as not
          // inserted.
          errorReason = SmartDetailsErrorReason.OutsideBoundary;
          errorElements.Add(new Tuple<ElementId,Element ,SmartDetailsErrorReason>(mainElement.Id,famSymbol, errorReason));
          SmartDetailsErrorLogItem.SmartDetailsErrorLoger.Log(SDReportItemType.SomeDetailsNotInserted,
              new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, errorReason), mainElement, configurationName, currentRule);
        }
      }
      else
      {
        // With no inserted-rule record, the outcome is also OutsideBoundary, and currentRule may
        // be null when it is logged.
        errorReason = SmartDetailsErrorReason.OutsideBoundary;
        errorElements.Add(new Tuple<ElementId,Element, SmartDetailsErrorReason>( mainElement.Id, famSymbol, errorReason));
        SmartDetailsErrorLogItem.SmartDetailsErrorLoger.Log(SDReportItemType.SomeDetailsNotInserted,
            new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, errorReason), mainElement, configurationName, currentRule);
      }

      // Each branch above adds at most one entry to errorElements, so this loop runs zero or one
      // times.
      foreach (var toInsert in errorElements)
      {
        // Entries whose element is null are skipped.
        if (toInsert.Item2 != null)
        {
          // Any exception while casting or comparing drops the entry without stopping the method.
          try
          {
            var famInstance = toInsert.Item2 as FamilyInstance;
            if (famInstance != null)
            {
              // The first check is whether an entry with the same family symbol id is already in
              // the list; if not, the instance is added.
              var exist = non.Find(x => x.Item2.Symbol.Id == famInstance.Symbol.Id);
              if (exist == null)
              {
                non.Add(new Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>(toInsert.Item1,famInstance, toInsert.Item3));
              }
              else
              {
                // A same-symbol entry exists, so the instance is added only if no entry shares
                // both its host id and its name.
                var outN = non.Find(x => x.Item2.Host.Id == famInstance.Host.Id && x.Item2.Name == famInstance.Name);
                if (outN == null)
                {
                  non.Add(new Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>(toInsert.Item1, famInstance, toInsert.Item3));
                }
                else
                {
                  //je nivo
                  if (exist.Item2.Host is Autodesk.Revit.DB.Level)
                  {
                    // An entry that matches on symbol, host and name is still added when the
                    // earlier same-symbol entry is hosted by a Level.
                    non.Add(new Tuple<ElementId,FamilyInstance, SmartDetailsErrorReason>(toInsert.Item1, famInstance, toInsert.Item3));
                  }
                }
              }
            }
          }
          catch { }
        }
      }

      return non;
    }

    /// <summary>
    /// Fill smart details error loger
    /// </summary>
    /// <param name="configurationName">Configuration name</param>
    /// <param name="currentRule">Current rule</param>
    /// <param name="insertedRule">Inseted rule</param>
    /// <param name="mainElement">Main element</param>
    /// <param name="famSymbol">Family symbol</param>
    /// <param name="message">Message</param>
    public void FillSmartDetailsErrorLoger(string configurationName,SDRule currentRule, InsertedRulesList insertedRule, Element mainElement, FamilySymbol famSymbol, string message = "")
    {
      // The method is called for the logging it does; the returned list is not used here.
      List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>> non = GetNonReapetedElementsWithNotInsertedDetails(configurationName,currentRule, insertedRule, mainElement, famSymbol, message);
    }
    /// <summary>
    /// Create Data Table for Error Messages
    /// </summary>
    /// <param name="elementsWithError">Elements with error</param>
    /// <param name="message">Message</param>
    /// <returns>Data table as type: DataTable</returns>
    public static DataTable CreateDataTableErrorMessages(Tuple<ElementId,Element, SmartDetailsErrorReason> elementsWithError, string message, Element parentElement,SDRule currentRule)
    {
      DataTable dtm = new DataTable();

      // Column order matters, because the row helper writes cells by index: 0 is the name, 1 the
      // parent id, 2 the element id, 3 the warning, 4 the element and 5 the rule.
      dtm.Columns.Add(LabelUtils.GetLabelFor(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM), typeof(string));
      dtm.Columns.Add(Localization.GetString("columnNameSuperComponentId"), typeof(int));
      dtm.Columns.Add(LabelUtils.GetLabelFor(BuiltInParameter.ID_PARAM), typeof(int));
      // The caller's message becomes the header of column 3. If it equals an existing column name,
      // Add throws, and because this line is outside the try block, the exception reaches the
      // caller.
      dtm.Columns.Add(message, typeof(string));
      dtm.Columns.Add("Element",typeof(Element));
      dtm.Columns.Add("Rule", typeof(string));
      // A null tuple returns a table with columns but no rows.
      if (elementsWithError!= null)
      {
        try
        {
          // If filling the row throws, the row is dropped and the table comes back empty.
          DataRow mrow = dtm.NewRow();         
          FillRowDataForGravityPoint(elementsWithError, mrow,parentElement);
          if (currentRule != null)
          {
            mrow[5] = currentRule.RuleName;
          }
          else
          {
            // No rule means the mass calculation case, so a localized label takes the rule name's
            // place.
            mrow[5] = Localization.GetString("labelMassCalculation");
          }
          
          dtm.Rows.Add(mrow);
        }
        catch { }
      }
      return dtm;
    }
    /// <summary>
    /// Fill Row Data For Gravity Point
    /// </summary>
    /// <param name="data">Element with errors</param>
    /// <param name="r">Data for the row</param>
    /// <param name="parentElement">The computational envelope where gravity point has been placed</param>
    public static void FillRowDataForGravityPoint(Tuple<ElementId,Element, SmartDetailsErrorReason> data, DataRow r, Element parentElement)
    {
      // The family and type name is used first. If it is blank, the fallback joins category and
      // element name with a colon: "Walls" and "Generic" give "Walls:Generic", and a name alone
      // gives "Generic".
      string info = ElementInfoUtils.GetFamilyAndTypeName(data.Item2, false);
      if (String.IsNullOrWhiteSpace(info))
      {
        string categoryInfo = string.Empty;
        if (data.Item2?.Category != null && !string.IsNullOrWhiteSpace(data.Item2.Category.Name))
        {
          categoryInfo = data.Item2.Category.Name;
        }
        string famTypeInfo = string.Empty;
        if (!string.IsNullOrWhiteSpace(data.Item2?.Name))
        {
          famTypeInfo = data.Item2.Name;
        }
        if (!string.IsNullOrWhiteSpace(categoryInfo) && !string.IsNullOrWhiteSpace(famTypeInfo))
        {
          info = categoryInfo + ":" + famTypeInfo;
        }
        else
        {
          info = categoryInfo + famTypeInfo;
        }
      }

      // The name is wrapped in double quotes, so Walls:Generic is stored as "Walls:Generic".
      r[0] = "\"" + info + "\"";

      if (data.Item2 != null)
      {
        // Cells that are never set keep DBNull, such as the id when the element is null.
        r[2] = data.Item2.Id.IntegerValue;
      }

      if (parentElement != null)
      {
        // The parent element's id goes into the super component id column.
        r[1] = parentElement.Id.IntegerValue;
      }
      // Only OutsideBoundary gets a warning text; None and MassCalculationFailed leave column 3 as
      // DBNull.
      if (data.Item3 == SmartDetailsErrorReason.OutsideBoundary)
      {
        r[3] = Localization.GetString("warnSomeDetailsNotInserted");
      }
      
      // The element object itself is kept in the row alongside its display name and id.
      r[4] = data.Item2;
    }
  }
}
