/*
 * Supplies the view that was active in the given UI document when the provider was built. Provide
 * returns that stored view on every call, even after the user switches to another view.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Common.ValueProviders.Interfaces;

using System;

namespace  ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service
{
    public class ActiveViewProvider : ElementProvider<View>,
        IProvider<View>
    {
        private View _view;

        public ActiveViewProvider(UIDocument uiDoc) : base(uiDoc.ActiveView)
        {
            if (uiDoc == null)
            {
                throw new ArgumentNullException("uiDoc", "UIDocument cannot be null for ViewCreator");
            }
            _view = uiDoc.ActiveView;
        }

        public View Provide()
        {
            return _view;
        }
    }
}
