/*
 * Declares every framing command as an empty subclass of FramingCommand, so each class adds only
 * its type identity and two Revit attributes. Manual transaction mode means Revit opens no
 * transaction around a run: any model change must happen inside a transaction that the shared code
 * opens and commits itself. Because the type is all that differs, renaming a class or moving it
 * between namespaces changes what it does or where it shows, not any code in it.
 */
using Autodesk.Revit.Attributes;

// The framing commands, one a job; each runs FramingCore's action of its own name. The last
// part of the namespace is the pull-down of the ribbon that holds the command's button.

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Frame
{
    /// <summary>
    /// With the body empty, all behavior is inherited from FramingCommand. A new command needs only
    /// a new class with both attributes copied and a name that matches its action.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cFrameLayers : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cFrameIdentical : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cUpdateIdenticalHosts : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cUpdateIdenticalByLink : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteIdenticalFrames : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cFindWithSameProfile : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAddCopiedElement : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cChangeFramingParameters : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cChangeWallJoin : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyAdditionalElement : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSaveConfigFromFrame : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCalculateMass : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Copy
{
    /// <summary>
    /// Moving one of these to another namespace moves its button to that pull-down but leaves its
    /// action unchanged, since the action follows the class name alone.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCopyFrame : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCopyToSimilar : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCopyGroup : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCopySingleGroupItem : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteGroupFrames : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSelectHostsInGroup : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Assemblies
{
    /// <summary>
    /// Revit finds an external command by its full class name. Renaming one of these, or changing
    /// its namespace, leaves any button or manifest entry that names the old type unable to load
    /// it.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCreateAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCreateAssemblyForSimilar : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDisassembleAssemblyForSimilar : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cUpdateAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCreateFrameHostAssemblies : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCreatePartAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDisassembleAnyAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cFrameAssemblies : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCalculateAssemblyDimensionParameters : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCreateMakeshiftAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteMakeshiftAssembly : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cUpdateMakeshiftAssembly : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Openings
{
    /// <summary>
    /// These are public, non-abstract classes with only the implicit parameterless constructor,
    /// which Revit needs to create the command object by reflection.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyJoinedOpening : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifySubOpeningOfJoinedOpening : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cReverseOpeningDeleteType : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAddVerticalBlock : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAddExternalAsAdditional : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteExternalAdditional : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Bracing
{
    /// <summary>
    /// Under manual regeneration Revit does not update the model after each change. Inside one
    /// transaction, geometry read right after moving or creating elements can be stale until
    /// Document.Regenerate runs or the transaction commits.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cBracingBetweenTwo : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cBracingBetweenFour : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAddCornerBrace : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyBrace : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteBrace : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyBraceGroup : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteBraceGroup : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cCutBeamEnds : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Align
{
    /// <summary>
    /// Each name must keep matching its action's name exactly as written, so none of these can be
    /// renamed here alone.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignStudsBySelectedStud : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignStudsByExternalStud : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignStudsByExternalFaceAndStudFace : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignStudsByTwoFaces : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignStudsByTwoExternalStuds : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignVerticalSiding : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAllignCripples : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAlignNoggingsWithFace : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAlignNoggingsFaceWithFace : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Split
{
    /// <summary>
    /// Since Revit opens no transaction, a command cancelled before the shared code opens one
    /// leaves the model untouched, with nothing to roll back.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSplitTopBottomPlate : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteTopBottomPlateSplits : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAutoSplitTopBottomPlates : FramingCommand { }
    /// <summary>
    /// Commands sharing a name stem, such as cAutoSplitTopBottomPlates and
    /// cAutoSplitAllFramesTopBottomPlates, are still separate types and so run separate actions.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cAutoSplitAllFramesTopBottomPlates : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSplitNogging : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteNoggingSplits : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSplitStud : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDeleteStudSplit : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyPartSplit : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Parts
{
    /// <summary>
    /// Under manual mode, a command that only changes the selection needs no transaction at all,
    /// since setting the selection is not a model change.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cApplySheathing : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cResetParts : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSelectPartsByLayer : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSelectPartsByLayerInLevel : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSelectPartsByLayerInProject : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cDrawNailingLines : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Marks
{
    /// <summary>
    /// Any parameter writes these commands cause must sit inside a transaction opened by the shared
    /// code, because Revit throws when the document is modified outside one.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSortMarkFramingAndPart : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cMarkAllFramesByNumberingSetup : FramingCommand { }
}

namespace ZenveFen.Revit.FramingExtensions4D.Commands.Settings
{
    /// <summary>
    /// A command that only shows a dialog can finish without opening any transaction, and manual
    /// mode lets Revit run it that way.
    /// </summary>
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cFramingConfiguration : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cWorkshopDrawingConfig : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cPartConfiguration : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cSheathingConfiguration : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cTemplateFilesPathConfiguration : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cLoadAnnotationSymbols : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cTransferWallTypes : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyStructuralFramingTypes : FramingCommand { }
    [Transaction(TransactionMode.Manual)] [Regeneration(RegenerationOption.Manual)] public class cModifyStructuralConnectionTypes : FramingCommand { }
}
