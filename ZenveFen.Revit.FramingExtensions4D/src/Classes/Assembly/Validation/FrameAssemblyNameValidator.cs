/*
 * Checks an assembly name for a framing host. Invalid characters are checked first, and only a
 * name that passes that check is tested for being blank. A blank name hides the progress display
 * and opens a warning dialog that names the host's family, type and element id. The user then
 * chooses to cancel or to skip this host, and that choice becomes the validation result. The host
 * label in the text comes from global tool state, or from a localized part caption when the host
 * is a Part.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Brite.Controls;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.AppDomainUtils;

using Ac.ProgressBar;

using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class FrameAssemblyNameIsNotEmptyValidator : IAssemblyNameValidator
    {
        /// <summary>
        /// When false, Cancel is the only button offered.
        /// </summary>
        private readonly bool _showSkipButton;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Set by the outer validator from whether the direct host is a Revit Part. It only changes
        /// the label used in the dialog text.
        /// </summary>
        private readonly bool _isPart;

        public FrameAssemblyNameIsNotEmptyValidator(FramingHost frameHost, bool showSkipButton, bool isPart)
        {
	        _isPart = isPart;
			_showSkipButton = showSkipButton;
            _frameHost = frameHost;
		}

		public ValidationResult Validate(string name)
        {
            // Whitespace-only names, such as three spaces, count as empty and prompt the user just
            // like an empty string.
            if (string.IsNullOrWhiteSpace(name))
            {
                return PromtToSelectActionWhenNameIsEmpty();
            }

            return ValidationResult.Valid;
        }

        public ValidationResult PromtToSelectActionWhenNameIsEmpty()
        {
	        var frameHostString = GLOBAL_STATE.GetToolFrameHostString();
	        if (_isPart)
	        {
		        frameHostString = FramingLocalizationUtils.GetString("globalCaptionPart", "");
	        }

			var buttons = new List<MessageBoxExButton>();
            if (_showSkipButton)
            {
                buttons.Add(
                    new MessageBoxExButton("SkipAndContinue",
                        "_Skip this " + frameHostString + " and Continue Create Assembly for Next " +
                        frameHostString));
            }

            buttons.Add(new MessageBoxExButton("Cancel", "_Cancel"));

            // The progress display is hidden before the modal dialog opens and is not shown again
            // here.
            Progress.Hide(false);
            var result =
                   MessageBoxEx.Show(
                frameHostString + " parameter \"Mark\" is empty.\n\n" + 
                frameHostString + " - " + _frameHost.DirectFrameHost.GetFamilyAndTypeName(false) +
                " , Id - " + _frameHost.DirectFrameHost.Id.IntegerValue + "\n\nHow do you want to proceed?\n",
                ConfigAppDomain.GetComponentDisplayName(), buttons, MessageBoxExIcons.Warning);

            // Any result other than "Cancel" maps to skip-and-continue, including the
            // "SkipAndContinue" key.
            if (result == "Cancel")
            {
                return ValidationResult.InvalidAndCancelOperation;
            }

            return ValidationResult.InvalidSkipAndContinueOperation;

        }
    }

    public class FrameAssemblyNameValidator : IAssemblyNameValidator
    {
        private readonly IAssemblyNameValidator _emptyNameValidator;
        private readonly IAssemblyNameValidator _invalidCharactersValidator = new AssemblyNameDoesNotContainsInvalidCharactersValidator();

        public FrameAssemblyNameValidator(FramingHost frameHost, bool showSkipButton)
        {
            // A null host or null direct host yields false here, so the label falls back to the
            // global host string.
            _emptyNameValidator = new FrameAssemblyNameIsNotEmptyValidator(frameHost, showSkipButton, frameHost?.DirectFrameHost is Part);
		}

		public ValidationResult Validate(string value)
        {
            // A failure from the character check is returned unchanged. The empty-name prompt is
            // reached only when this first check passes.
            var validationResult = _invalidCharactersValidator.Validate(value);
            if (validationResult == ValidationResult.Valid)
            {
                validationResult = _emptyNameValidator.Validate(value);
            }

            return validationResult;
        }


    }


}
