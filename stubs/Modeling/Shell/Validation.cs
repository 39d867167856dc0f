// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// VsValidationController and ErrorListObserver (validation messages shown in the shell's error list).
using System;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>The validation controller of a designer in the shell; its tool window shows the elements messages name.</summary>
	public class VsValidationController : ValidationController
	{
		public VsValidationController(IServiceProvider serviceProvider, Type toolWindowType)
		{
		}
	}

	/// <summary>Puts the messages of the validation controllers it observes in the shell's error list.</summary>
	public class ErrorListObserver : ValidationMessageObserver, IDisposable
	{
		private ErrorListTaskProvider errorList;

		public ErrorListObserver(IServiceProvider serviceProvider)
		{
			this.errorList = new ErrorListTaskProvider(serviceProvider);
		}

		protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
			errorList.Add(new ValidationErrorListItem(addedMessage));
		}

		protected override void OnValidationMessagesCleared()
		{
			errorList.Clear();
		}

		public void Dispose()
		{
			if (errorList != null)
			{
				errorList.Dispose();
				errorList = null;
			}
		}
	}

	/// <summary>An error list entry for a validation message.</summary>
	internal sealed class ValidationErrorListItem : ErrorListItem
	{
		private readonly ValidationMessage message;

		public ValidationErrorListItem(ValidationMessage message)
		{
			this.message = message;
		}

		public override string Text
		{
			get { return message.Description; }
		}

		public override __VSERRORCATEGORY ErrorCategory
		{
			get
			{
				switch (message.Type)
				{
					case ViolationType.Error:
						return __VSERRORCATEGORY.EC_ERROR;
					case ViolationType.Warning:
						return __VSERRORCATEGORY.EC_WARNING;
					default:
						return __VSERRORCATEGORY.EC_MESSAGE;
				}
			}
		}
	}
}
