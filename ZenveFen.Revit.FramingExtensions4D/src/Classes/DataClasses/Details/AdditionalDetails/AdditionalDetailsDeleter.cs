/*
 * Deletes face-hosted family instances tied to a given vertical element inside one transaction
 * named "Delete", then refreshes the active view. When the element's own family is face-hosted,
 * the sweep moves up to its host and removes only the instances that share the element's type.
 * Otherwise it removes every face-hosted instance found on the element itself, whatever its type.
 * The commit sits in the finally block, so deletions made before an exception stay in the model.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public static class AdditionalDetailsDeleter
    {
        public static void DeleteOnVertical(UIDocument uiDoc, FamilyInstance element)
        {
            // Параметры транзакции
            Transaction tr = new Transaction(uiDoc.Document, "Delete");
            try
            {
                tr.Start();

                // Определяем тип хоста
                if (element.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face)
                {

                    // Получаем хост вертикали
                    FamilyInstance hostElem = element.GetHost() as FamilyInstance;
                    if (hostElem != null)
                    {
                        // Выискиваем все элементы данного хоста
                        List<FamilyInstance> count = hostElem.GetHostedElements(el => el.GetHostElement(), false).FindAll(x => x is FamilyInstance).Cast<FamilyInstance>().ToList(); //false - получить вложенные в хост, а не утопленные в нём
                        count = count.FindAll(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face);
                        // Matching on symbol id keeps other kinds of face-hosted details on the
                        // same host from being deleted.
                        count = count.FindAll(x => x.Symbol.Id == element.Symbol.Id);
                        DocumentUtils.DeleteElements(count.Cast<Element>().ToList(), uiDoc.Document);
                    }
                }
                else
                {
                    // Выискиваем все элементы данного хоста
                    List<FamilyInstance> count = element.GetHostedElements(el => el.GetHostElement(), false).FindAll(x => x is FamilyInstance).Cast<FamilyInstance>().ToList(); //false - получить вложенные в хост, а не утопленные в нём
                    // There is no type filter in this branch, so all face-hosted instances of any
                    // type on the element go.
                    count = count.FindAll(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face);
                    DocumentUtils.DeleteElements(count.Cast<Element>().ToList(), uiDoc.Document);
                }

                // Обновление активного вида
                DocumentRefreshUtils.RefreshActiveView(uiDoc);
            }
            catch
            {
                // Returning here still runs the finally block, so the transaction commits whatever
                // was deleted before the failure.
                return;
            }
            finally
            {
                try
                {
                    // Commit errors are swallowed, so the caller gets no sign of failure in either
                    // case.
                    tr.Commit();
                }
                catch { }
            }
        }
    }
}
