/*
 * Wraps Revit's interactive selection to obtain studs, either one or a list, sometimes together
 * with the clicked point, an end index of the stud's location curve, or the wall and frame the
 * stud belongs to. Each method builds an ISelectionFilter around a new StudSelectionFilter and
 * hands it to SelectionUtils or Selection.PickObject with a localized prompt. The filter may be
 * wrapped in frame, join, additional-element or logical-AND filters. Results are narrowed to
 * FamilyInstance with an as-cast. Exceptions are swallowed, so failure shows up as null or an
 * empty list, and callers must check the result.
 */
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Ac.Mui;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class StudSelectionManager
    {
        /// <summary>
        /// Succeeds only when the helper yields exactly one stud. Zero results return null
        /// silently. Several results show the single-stud message and also return null.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc)
        {
          
            try
            {
                ISelectionFilter selFilter = new StudSelectionFilter();
                

                List<FamilyInstance> sel = SelectionUtils.GetSelectedFamilyInsatncesOrPrompt(uiDoc, selFilter, Localization.GetString("messageSelectStud"));

               

                if (sel.Count == 1) return sel[0];
                else if (sel.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Overload that uses the plain stud filter and forwards the prompt; the empty-message
        /// fallback happens in the overload it calls.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, string message = "")
        {
            ISelectionFilter filter =  new StudSelectionFilter();
            return GetSingleStud(uiDoc, out frame, filter
                , message);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, ISelectionFilter filter
            , string message = "")
        {
            // Assigned before the try so the out parameter has a value on every return path,
            // including the one that follows a swallowed exception.
            frame = null;
            try
            {
                // A null, empty or whitespace-only message falls back to the localized select-stud
                // prompt.
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = FramingLocalizationUtils.GetString("messageSelectStud", "");
                }

                List<FamilyInstance> sel = SelectionUtils.GetSelectedFamilyInsatncesOrPrompt(uiDoc, filter, message);

                if (sel.Count == 1)
                {

                    // frame receives whatever the lookup returns, and the stud is returned
                    // regardless; if the lookup throws, the catch leaves frame null and the method
                    // returns null.
                    frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(sel[0]);


                    return sel[0];
                }
                else if (sel.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Single pick with the plain stud filter that also reports the clicked point; a picked
        /// element that is not a FamilyInstance becomes null through the as-cast.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint)
        {
            pickedPoint = null;
            try
            {

                StudSelectionFilter studSelectionFilter = new StudSelectionFilter();
                FamilyInstance selectedStud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, studSelectionFilter
                    , FramingLocalizationUtils.GetString("messageSelectStudOrPlate", ""), out pickedPoint, true) as FamilyInstance;

                return selectedStud;
            }
            catch
            {
            }
            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, WallAndFrames frame, out XYZ pickedPoint)
        {

          
            // Set first so that a swallowed exception still leaves the out parameter assigned.
            pickedPoint = null;
            try
            {

                // Only the first entry of frame.Frames is used to restrict the pick; a null frame
                // throws inside the try and the method returns null.
                ISelectionFilter filter = new StudInNeededFrameSelectionFilter(frame.Frames[0], new StudSelectionFilter());

                FamilyInstance selStud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, Localization.GetString("messageSelectStudOrPlate"), out pickedPoint
                    , true) as FamilyInstance;

                return selStud;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Picks one stud and reports, through nearestLcEnd, the end value that
        /// UtilsWallPlus.GetLocationCurveEndFromPoint gives for the stud's location curve and the
        /// clicked point. On any failure nearestLcEnd stays 0.
        /// </summary>
        public static FamilyInstance GetSingleStudAndEnd(UIDocument uiDoc, out int nearestLcEnd)
        {
            nearestLcEnd =0;
            try
            {

                ISelectionFilter filter = new StudSelectionFilter();

                

                Reference selStudRef = null;
                // PickObject throws when the user cancels. The inner catch turns that into a null
                // reference, so the method returns null without reaching the outer catch.
                try
                {
                     selStudRef = uiDoc.Selection.PickObject(ObjectType.Element, filter,
                    Localization.GetString("messageSelectStudForRidge"));
                }
                catch
                {
                    
                   
                }

               

                if (selStudRef == null) return null;
                  

                Element selStud = uiDoc.Document.GetElement(selStudRef);

                if (selStud == null) return null;

                var curve = LocationUtils.GetLocationCurveCurve(selStud);
                
                
                // Reference.GlobalPoint is the model point where the user clicked on the element,
                // which is why PickObject is used here instead of the selection helper.
                nearestLcEnd = UtilsWallPlus.GetLocationCurveEndFromPoint(curve
                    , selStudRef.GlobalPoint);

               

                // nearestLcEnd is already set at this point, even when the as-cast yields null for
                // a non-FamilyInstance element.
                return selStud as FamilyInstance;
            }
            catch
            {
            }

            return null;
        }

        public static FamilyInstance GetSingleStudInWallJoinAndFrame(Document doc, UIDocument uiDoc,out WallAndFrames frame)
        {
            frame = null;
            try
            {
                // The stud must pass both the stud filter and the join filter that wraps it.
                StudInJoinSelectionFilter selFilter = new StudInJoinSelectionFilter(new StudSelectionFilter());

                List<FamilyInstance> sel = SelectionUtils.GetSelectedFamilyInsatncesOrPrompt(uiDoc, selFilter,
                    FramingLocalizationUtils.GetString("messageSelectStudInJoin", ""));
                // With exactly one stud, the host and the frame are looked up separately. frame is
                // built only when both are found, yet the stud is returned even if frame stays
                // null.
                if (sel.Count == 1)
                {
                    var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(sel[0]);

                    
                    TotalFrame totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(sel[0],null);

                    if (host != null && totalFrame != null)
                    {
                        frame = new WallAndFrames(host);

                        frame.AddFrame(totalFrame);
                    }
                    return sel[0];
                }
                else if (sel.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch
            {
            }
            return null;
        }

        public static FamilyInstance GetSingleStudInAdditionalAndFrame(UIDocument uiDoc, out WallAndFrames frame)
        {
            frame = null;
            try
            {
                // Same flow as the join variant, but the stud filter is wrapped in a
                // StudInAdditionalSelectionFilter configured for horizontal additional elements.
                StudInAdditionalSelectionFilter selFilter = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false, DataClasses.AdditionalElement.AdditionalElementType.Horizontal, true);

                List<FamilyInstance> sel = SelectionUtils.GetSelectedFamilyInsatncesOrPrompt(uiDoc, selFilter,
                    Localization.GetString("messageSelectStudInAdditional"));
                if (sel.Count == 1)
                {
                    var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(sel[0]);

                   
                    TotalFrame totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(sel[0],null);

                    if (host != null && totalFrame != null)
                    {
                        frame = new WallAndFrames(host);

                        frame.AddFrame(totalFrame);
                    }
                    return sel[0];
                }
                else if (sel.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Unlike the single-stud methods, this returns any number of studs. Only a null message is
        /// replaced, so an empty string is passed through unchanged.
        /// </summary>
        public static List<FamilyInstance> GetSelectedStudsOrPrompt(UIDocument uiDoc, string message = null)
        {
            // Created up front so that an exception returns this empty list rather than null.
            List<FamilyInstance> sel = new List<FamilyInstance>();

            try
            {
                ISelectionFilter selFilter = new StudSelectionFilter();

                if (message == null) message = Localization.GetString("messageSelectStud");
                
             
                 sel = SelectionUtils.GetSelectedFamilyInsatncesOrPrompt(uiDoc, selFilter, message);
             
            }
            catch
            {
            }
            return sel;
        }

        /// <summary>
        /// The pick is restricted to studs inside the given frame, and the clicked point is
        /// discarded.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame)
        {
          
            try
            {
                XYZ selectedPoint;

                string message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate", "");
                ISelectionFilter filter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter());

                return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                    filter, message,out selectedPoint,true) as FamilyInstance;
            }
            catch
            {
            }
            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, ISelectionFilter filter, string message = null)
        {

          
            try
            {
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate", "");
                }

                XYZ selectedPoint;

                // The caller's filter is ANDed with the stud filter, and the result is then
                // restricted to the frame, so a stud must satisfy all three checks.
                ISelectionFilter combFilteter = new StudInNeededFrameSelectionFilter(frame, new LogicalAndSelectionFilter(new ISelectionFilter[]
                {
                    new StudSelectionFilter(), filter
                }));

                FamilyInstance selStud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                    combFilteter, message, out selectedPoint, true) as FamilyInstance;

                return selStud;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Here the frame check wraps only the stud filter, and the caller's filter is ANDed
        /// outside it. message is used as given, without the fallback that other overloads apply.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, out XYZ pickedPoint
            , string message, ISelectionFilter aditionalFilter)
        {
            
            pickedPoint = null;
            try
            {
                ISelectionFilter inFramFilter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter());

               

                LogicalAndSelectionFilter combinedFilter = new LogicalAndSelectionFilter(new List<ISelectionFilter>() { inFramFilter, aditionalFilter });

                FamilyInstance selStud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                    combinedFilter, message, out pickedPoint, true) as FamilyInstance;

                return selStud;
            }
            catch
            {
            }
            return null;
        }
    }
}
