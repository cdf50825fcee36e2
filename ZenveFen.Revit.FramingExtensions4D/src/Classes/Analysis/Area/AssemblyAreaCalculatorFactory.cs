/*
 * Lets the user pick how frame area is computed and returns an assembly area calculator for that
 * choice. The chooser lists every FrameAreaCalculationType value with a localized label and
 * preselects the default saved in FrameAreaCalculationSettings. The new choice is saved before
 * Create maps it to a calculator.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public static class AssemblyAreaCalculatorFactory
    {
        /// <summary>
        /// Shows a chooser of calculation types, remembers the choice as the new default and
        /// returns a matching calculator, or null on failure. A cancelled chooser throws
        /// OperationCanceledException, so the caller's job stops.
        /// </summary>
        public static IAssemblyAreaCalculator CreateWitUiPrompt(string title)
        {
            try
            {
                // Each item's id is the enum name, so the selected id can be parsed back into the
                // enum below.
                var model = new SelectItemVm() { Items = new List<DisplayModel>() };
                foreach (var item in Enum.GetValues(typeof(FrameAreaCalculationType)))
                {
                    model.Items.Add(new DisplayModel(item.ToString(), MultilangEnumerationConv.GetMultilanguageString(item)));
                }
                var settings = FrameAreaCalculationSettings.Get();
                model.SelectedId = settings.DefaultCalculationType.ToString();

                var dialog = new SelectValueWithCombobox() { DataContext = model, Width = 300, Title = title };
                dialog.LabelSelectValue.Text = Ac.Mui.Localization.GetString("globalCaptionSelectAreaCalculationMethod");
                if (dialog.ShowDialog() != true)
                {
                    throw new OperationCanceledException();
                }

                //model.SelectedId stores value from selected item
                FrameAreaCalculationType type;
                // If parsing fails, type keeps the enum's default value, and that value is then
                // saved and used.
                Enum.TryParse<FrameAreaCalculationType>(model.SelectedId, out type);
                settings.DefaultCalculationType = type;
                // The choice is saved before Create runs, so even a type that Create cannot map
                // becomes the next preselected default.
                settings.Persist();

                return Create(type);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
            }
            // Reached when any exception other than cancellation is swallowed by the filter above;
            // cancellation alone escapes to the caller.
            return null;
        }
         
        private static IAssemblyAreaCalculator Create(FrameAreaCalculationType areaCalculationType)
        {
            // Only the two opening-related types map to a calculator. Both wrap the same
            // AssemblyAreaCalculator and differ only in the per-frame calculator their factory
            // lambda builds.
            switch (areaCalculationType)
            {
                case FrameAreaCalculationType.AreaIncludingOpenings:
                    return new AssemblyAreaCalculator((host, frame) =>
                    {
                        return new FrameAreaIncludingOpeningsCalculator(host, frame);
                    });
                case FrameAreaCalculationType.AreaExcludingOpenings:
                    return new AssemblyAreaCalculator((host, frame) =>
                    {
                        return new FrameAreaExcludingOpeningsCalculator(host, frame);
                    });
                default:
                    // Any other type, including the settings' initial default, gives null, and
                    // CreateWitUiPrompt returns that null.
                    return null;
            }
        }
    }
}
