/*
 * Validates an assembly name for a single Revit element. Invalid characters are checked first,
 * then a blank name triggers a warning dialog showing the element's family, type and id. The user
 * either cancels the whole operation or, when allowed, skips this element, and that choice is
 * returned as the validation result. Unlike the framing version, the dialog uses fixed wording
 * rather than a host label.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Brite.Controls;

using Ac.ProgressBar;

using ZenveFen.ElementUtils;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public class TrussAssemblyNameIsNotEmptyValidator : IAssemblyNameValidator
    {
        private readonly bool _showSkipButton;
	    /// <summary>
	    /// Used only to fill the dialog text with the element's family, type and id.
	    /// </summary>
	    private readonly Element _el;

		public TrussAssemblyNameIsNotEmptyValidator(Element el, bool showSkipButton)
        {
            _showSkipButton = showSkipButton;
	        _el = el;
		}

		public ValidationResult Validate(string name)
        {
            // Whitespace-only names are treated the same as empty ones.
            if (string.IsNullOrWhiteSpace(name))
            {
                return PromtToSelectActionWhenNameIsEmpty();
            }

            return ValidationResult.Valid;
        }

        public ValidationResult PromtToSelectActionWhenNameIsEmpty()
        {
            var buttons = new List<MessageBoxExButton>();
            // Without the skip button, the dialog offers only Cancel.
            if (_showSkipButton)
            {
                buttons.Add(
                    new MessageBoxExButton("SkipAndContinue", "_Skip this Element and Continue to Create Assembly for Next Element"));
            }

            buttons.Add(new MessageBoxExButton("Cancel", "_Cancel"));

            // The progress display is hidden before the dialog and not restored here.
            Progress.Hide(false);
            var result =
                   MessageBoxEx.Show(
                "\"Mark\" parameter is empty.\n\n" +
                "Element - " + _el.GetFamilyAndTypeName(false) +
                " , Id - " + _el.Id.IntegerValue + "\n\nHow do you want to procceed?\n",
                ConfigAppDomain.GetComponentDisplayName(), buttons, MessageBoxExIcons.Warning);

            // Any result other than "Cancel" is treated as skip-and-continue.
            if (result == "Cancel")
            {
                return ValidationResult.InvalidAndCancelOperation;
            }

            return ValidationResult.InvalidSkipAndContinueOperation;

        }
    }

    public class TrussAssemblyNameValidator : IAssemblyNameValidator
    {
        private readonly IAssemblyNameValidator _emptyNameValidator;
        private readonly IAssemblyNameValidator _invalidCharactersValidator = new AssemblyNameDoesNotContainsInvalidCharactersValidator();

        public TrussAssemblyNameValidator(Element el, bool showSkipButton)
        {
			// No Part check is made here, unlike the frame validator; the element is passed
			// straight through.
			_emptyNameValidator = new TrussAssemblyNameIsNotEmptyValidator(el, showSkipButton);
		}

		public ValidationResult Validate(string value)
        {
            // The empty-name prompt only runs if the characters are valid, so the user is never
            // asked about a name that was already rejected.
            var validationResult = _invalidCharactersValidator.Validate(value);
            if (validationResult == ValidationResult.Valid)
            {
                validationResult = _emptyNameValidator.Validate(value);
            }

            return validationResult;
        }

    }


}
