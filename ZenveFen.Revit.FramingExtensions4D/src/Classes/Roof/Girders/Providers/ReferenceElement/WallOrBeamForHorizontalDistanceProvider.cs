/*
 * Asks the user to pick a wall or structural framing element whose location curve runs along the
 * frame's LeftToRight vector, then selects it in the UI and refreshes the active view. The
 * constructor builds the selection filter once from the frame vector it is given, so the set of
 * pickable elements is fixed for the life of the instance.
 */
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.ReferenceElement
{
    public class WallOrBeamForHorizontalDistanceProvider : IProvider<Element>
    {

        DocumentContainer _docH;
        FrameVectorBase _fv;
        private SelectionFilterWithIFilter _selectionFilter;

        public WallOrBeamForHorizontalDistanceProvider(DocumentContainer docH, FrameVectorBase fv)
        {
            _docH = docH;
            _fv = fv;
            InitSelectionFilter();
        }

        private void InitSelectionFilter()
        {
            IFilter<Element> f = ConstructSelectionFilter();
            _selectionFilter = new SelectionFilterWithIFilter(f);
        }

        private IFilter<Element> ConstructSelectionFilter()
        {
            // AND composition: an element must pass both the category filter and the direction
            // predicate.
            ICompositionFilter<Element> filter = new CompositeElementAndFilter<Element>();


            filter.Filters.Add(new ElementsCategoryFilter(new List<int>() { (int)BuiltInCategory.OST_Walls, (int)BuiltInCategory.OST_StructuralFraming }));
            filter.Filters.Add(new ElementPredicateFilter(CheckIfElementLocationGoesIsSameAsFrameVectorsRightDir));

            return filter;
        }

        private bool CheckIfElementLocationGoesIsSameAsFrameVectorsRightDir(Element elem)
        {
            var locCurve = elem.GetLocationCurveCurve();
            var elemVector = locCurve.GetVectorOfCurve();
            // The direction matches in either sense within a tolerance of 0.0001, so a curve
            // running right to left is accepted as well.
            return elemVector.IsVectorsEqualAnySideByPointCompare(_fv.LeftToRight, 0.0001);
        }



        public Element Provide()
        {
            Element elem = SelectionUtils.PromptUserToSelectInModel(_docH.UiApp, ObjectType.Element, _selectionFilter, Ac.Mui.Localization.GetString("messageSelectWallorBeamForHorizontalDistance"), true);

            // Only a picked element is highlighted; if setting the selection or refreshing the
            // view fails, the error is swallowed and the element is still returned.
            if (elem != null)
            {
                try
                {
                    _docH.UiDoc.Selection.SetElementIds(new List<ElementId>() { elem.Id });
                    _docH.RefreshActiveView();
                }
                catch (Exception)
                {

                }


            }
            return elem;
        }
    }
}
