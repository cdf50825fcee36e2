/*
 * Collects the document's structural-truss elements and keeps only Truss instances whose truss
 * type is not marked as metal. If nothing is left, it shows a localized "no frames" message. It
 * then clears the user's selection and returns the list, which is empty rather than null when
 * nothing qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Utilities;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.ElementUtils;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Element = Autodesk.Revit.DB.Element;
using MessageBoxUtilities = ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class AllTrussDataProvider : ICncFrameDataProvider<Truss>
    {
        public List<Truss> Provide(DocumentContainer docH)
        {
            var frames = new List<Element>();
            var res = new List<Truss>();
            frames = CollectorUtils.GetElementsOfCategory(docH.Doc, BuiltInCategory.OST_StructuralTruss);

            if (!CollectionUtils.IsNullOrEmptyIList(frames))
            {
                // The type test comes first, and the || short-circuits, so (x as Truss).TrussType
                // is only evaluated for real trusses and never on a null cast result.
                frames.RemoveAll(x => (x is Truss) == false || TrussUtils.IsMetalTrussByMetalTrussParam((x as Truss).TrussType) == true);
            }

            if (!CollectionUtils.IsNullOrEmptyIList(frames))
            {
                res = frames.Cast<Truss>().ToList();
            }


            // res is still the empty list from its declaration when the category had no elements
            // or when every truss was metal, so both cases reach the message.
            if (CollectionUtils.IsNullOrEmptyIList(res))
            {
                MessageBoxUtilities.ShowMessage(
                            Ac.Mui.Localization.GetString("messageNoFramesForExport"), System.Windows.Forms.MessageBoxIcon.Asterisk, true, false);
            }

            SelectionUtils.ClearSelection(docH.ActiveUiDocument);

            return res;
        }


    }

}
