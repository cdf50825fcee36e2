/*
 * Lets the user copy basic wall types from the template document linked to the current document
 * into the current document. PromptToTransfer finds the template and refuses when it is the
 * current document itself. It then lists every basic wall type in a multi-select dialog with all
 * items pre-checked and hands the checked ones to a WallTypesCopier. Cancelled is returned when no
 * template is defined, when the document is the template, and when nothing is chosen; a message is
 * shown in the first two cases.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public class TransferWallTypes
    {
        private Document _currentDocument;
        /// <summary>
        /// Transfer strategy, fixed to a WallTypesCopier by the constructor.
        /// </summary>
        private IElementTransfer<WallType> _elementTransfer;
        /// <summary>
        /// Used as the title of the selection dialog window.
        /// </summary>
        private string _title;

        public TransferWallTypes(Document currentDocument, string title)
        {
            _currentDocument = currentDocument;
            _title = title;
            _elementTransfer = new WallTypesCopier();
        }

        public Result PromptToTransfer()
        {
            Document templateDocument = SheetTemplateDecorator.GetTemplateDocument(_currentDocument);
            if (templateDocument != null)
            {
                if (DocumentUtils.IsDocumentsEqual(templateDocument, _currentDocument))
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("globalMessageCurrentDocumentIsTemplate"), MessageBoxIcon.Exclamation, true, false);
                    return Result.Cancelled;
                }
                else
                {
                    // Only WallKind.Basic is kept, so curtain and stacked wall types are never
                    // offered.
                    List<WallType> wallTypes = new FilteredElementCollector(templateDocument)
                        .OfClass(typeof(WallType))
                        .Cast<WallType>()
                        .Where(wt => wt.Kind == WallKind.Basic)
                        .ToList();

                    // Replaced by the user's choice, which is an empty list when the dialog is not
                    // confirmed.
                    wallTypes = PromptUserToSelectTypes(wallTypes);
                    // An empty choice skips the transfer and falls through to Cancelled.
                    if (wallTypes.Any())
                    {
                        _elementTransfer.Transfer(templateDocument, _currentDocument, wallTypes);
                        return Result.Succeeded;
                    }
                }
            }
            else
            {
                MessageBoxUtilities.ShowMessage(Localization.GetString("messageNoTemplateDocumentDefined"), MessageBoxIcon.Exclamation, true, false);
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Every item starts selected, and the Ok and Cancel commands set DialogResult and close
        /// the window. Only on Ok are the still-checked types returned; otherwise an empty list is
        /// returned.
        /// </summary>
        private List<WallType> PromptUserToSelectTypes(List<WallType> wallTypes)
        {
            MultiSelectModelBase<WallType> model = new MultiSelectModelBase<WallType>()
            {
                Items = new MultiSelectItemsWithColumnCaptions<WallType>()
                {
                    DisplayColumnCaption = FramingLocalizationUtils.GetString("globalCaptionBasicWallType"),
                    SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionTransfer")
                }
            };

            model.Items.Items = wallTypes
                .Select(wt => new MultiSelectItemModel<WallType>(true, GetDisplayName(wt), wt))
                .ToList();

            MultiSelectOkCancelWindow view = new MultiSelectOkCancelWindow();
            // The command lambdas capture the view, so they are built after the window exists.
            model.OkCommand = new RelayCommand(x=>
            {
                view.DialogResult = true;
                view.Close();
            });
            model.CancelCommand = new RelayCommand(x=>
            {
                view.DialogResult = false;
                view.Close();
            });

            view.DataContext = model;
            view.DataContext = model;

            view.Width = 400;
            view.Height = 550;
            view.Title = _title;
            // The window's settings are bound to this named XML file.
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "TransferWallTypesWindowSettings.xml");
            // ShowDialog returns a nullable bool, and only an explicit true counts as
            // confirmation. Closing the window any other way yields false.
            bool? dialogResult = view.ShowDialog();
            if (dialogResult == true)
            {
                // Reads IsSelected from the model, so any boxes the user unchecked are excluded.
                return model.Items.Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
            }

            return new List<WallType>();
        }

        private string GetDisplayName(WallType wt)
        {
            // The type name is the only text shown for each row.
            return wt.Name;
        }

        /// <summary>
        /// Returns the template only when it differs from the current document. When they match, it
        /// shows a message and returns null; when no template exists, it returns null without a
        /// message.
        /// </summary>
        private Document GetTemplateDocument()
        {
            var templateDocument = SheetTemplateDecorator.GetTemplateDocument(_currentDocument);
            if (templateDocument != null)
            {
                if (!DocumentUtils.IsDocumentsEqual(templateDocument, _currentDocument))
                {
                    return templateDocument;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("globalMessageCurrentDocumentIsTemplate"), MessageBoxIcon.Exclamation, true, false);
                }
            }

            return null;
        }
    }
}
