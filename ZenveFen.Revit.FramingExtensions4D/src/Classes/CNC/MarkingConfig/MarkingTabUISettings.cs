/*
 * Holds WPF Visibility values that show or hide single controls on one marking tab, stored per
 * category in MarkingConfigUISettings.TabsUiSettings. A property without an initializer starts as
 * Visibility.Visible, the enum's default value, so only the ones initialised to Collapsed begin
 * hidden.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingTabUISettings
    {
        public Visibility EnablePrintElementPositionMarkingVisible { get; set; }
        public Visibility PrintElementPositionMarkingVisible { get; set; }

        public Visibility MarkingTextSettingsVisible { get; set; }
        public Visibility MarkingTextSizeVisible { get; set; }
        public Visibility MarkingTextPositionVisible { get; set; }


        public Visibility PositionElementMarkingTextSettingsVisible { get; set; }
        public Visibility PositionElementMarkingTextSizeVisible { get; set; }

        /// <summary>
        /// Starts Collapsed, so the detail position lines option stays hidden until a caller sets
        /// it to Visible.
        /// </summary>
        public Visibility PrintDetailPositionLinesVisible { get; set; } = Visibility.Collapsed;
        public Visibility PrintElementPositionSideLayoutMarkingVisible { get; set; }
        /// <summary>
        /// Both projection options start Collapsed, while
        /// PrintElementPositionSideLayoutMarkingVisible above starts Visible.
        /// </summary>
        public Visibility ProjectLeftElementPositionSideLayoutMarkingVisible { get; set; } = Visibility.Collapsed;
        public Visibility ProjectRightElementPositionSideLayoutMarkingVisible { get; set; } = Visibility.Collapsed;

        public Visibility PrintElementPositionGroupVisible { get; set; }
        public Visibility PrintElementPositionVisible { get; set; }
        public Visibility IncludeRotatedPrintElementPositionVisible { get; set; }
        public Visibility IncludeWithCutEndsPrintElementPositionVisible { get; set; }

        public Visibility MarkingTextYesNoVisible { get; set; }
        public Visibility MarkingTextVerticalBtlVisible { get; set; }
        public Visibility MarkingTextHorizontalBtlVisible { get; set; }
        public Visibility ElementMarkingHeightOfTextVisible { get; set; }
        public Visibility PositionElementMarkingHeightOfTextVisible { get; set; }

        public Visibility ElementMarkingTextCrossMeasOffsetVisible { get; set; }
        /// <summary>
        /// Hidden by default, unlike the cross-measure offset control just above it.
        /// </summary>
        public Visibility MoveOverlappingPositionMarksVisible { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// Starts Collapsed, so the annotation tab appears only when it is explicitly made Visible.
        /// </summary>
        public Visibility ElementAnnotationTabVisible { get; set; } = Visibility.Collapsed;
    }
}
