/*
 * Deletes every element returned by an injected provider from the container's document in one
 * DocumentUtils call, or shows the configured informational message when the provider returns a
 * null or empty list. DeleteAll reports true only after the deletion call returns; an exception
 * from the provider, the deletion or the message box is swallowed and reported as false, the same
 * result as the nothing-found case.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Common;

public class InsertedRaftersDeleter
{
    private DocumentContainer _docH;
    private string _messageNoInsertedFound;
    /// <summary>
    /// Queried afresh on each DeleteAll call, so its current result is exactly the set that gets
    /// deleted.
    /// </summary>
    private IProvider<List<Element>> _projectGirdersProvider;

    public InsertedRaftersDeleter(
        DocumentContainer docH,
        string messageNoInsertedFound,
        IProvider<List<Element>> projectGirdersProvider)
    {
        _docH = docH;
        _messageNoInsertedFound = messageNoInsertedFound;
        _projectGirdersProvider = projectGirdersProvider;
    }

    public bool DeleteAll()
    {
        try
        {
            // try get all girders and check if there some inserted
            List<Element> allGirders = _projectGirdersProvider.Provide();

            // select non empty element collection
            if (!allGirders.IsNullOrEmptyIList())
            {
                // delete all elements
                DocumentUtils.DeleteElements(allGirders, _docH.Doc);
                return true;
            }
            else
            {
                // message that there were no more girders found
                MessageBoxUtilities.ShowMessage(_messageNoInsertedFound, MessageBoxIcon.Information, true, false);
            }
        }
        catch { }
        return false;
    }
}
