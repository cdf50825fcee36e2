/*
 * Extension on UIDocument that asks SelectionUtils.GetElementsFromSelection for elements limited
 * to the category ids from GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false). It keeps only the
 * Wall instances among them, in the order received.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Utilities;
 
 
using ZenveFen.ElementUtils;
using Autodesk.Revit.UI;
 
 

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallSelectionManager
    {
        public static List<Wall> GetWallsFromSelection(this UIDocument uiDoc)
        {
            List<Element> selectedWalls = SelectionUtils.GetElementsFromSelection(uiDoc,
                GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false));
            List<Wall> walls = ElementWallsToWalls(selectedWalls);

            return walls;
            
        }

        /// <summary>
        /// Null entries and non-wall elements are dropped; an empty input gives an empty list.
        /// </summary>
        private static List<Wall> ElementWallsToWalls(List<Element> selectedWalls)
        {
            List<Wall> ls = new List<Wall>();
            foreach (Element e in selectedWalls)
            {

                if (e != null && e is Wall)
                {
                    Wall wall = e as Wall;
                    ls.Add(wall);
                }


            }
            return ls;

        }


    }
}
