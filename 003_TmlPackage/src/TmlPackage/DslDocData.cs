using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;

using Constants = Caldetix.Studio.Tml.Constants;

namespace Caldetix.Studio.Tml
{

	#region TmlDocDataBase
	/// <summary>
	/// Keeps the model in fileName and the diagram in fileName + DiagramExtension. While it holds
	/// the lock on the diagram document, that document is saved as a subordinate of this one.
	/// </summary>
	internal abstract class TmlDocDataBase : ModelingDocData
	{
		#region Fields
		private VsValidationController validationController;
		private ErrorListObserver errorListObserver;

		// For diagram files subordinate to model files
		private SubordinateDocumentLockHolder diagramDocumentLockHolder;
		#endregion

		#region Constructor and other methods
		/// <summary>
		/// DocData constructor
		/// </summary>
		protected TmlDocDataBase(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}
		#endregion
		
		/// <summary>
		/// Gets the resource string to use when constructing a new file name.
		/// </summary>
		protected override string FormatList
		{
			get
			{				
				return TmlDomainModel.SingletonResourceManager.GetString("FormatList");
			}
		}

		#region Optional overrides
		/// <summary>
		/// Exposes an accessor by which clients may control ValidationController behavior.
		/// </summary>
		public VsValidationController ValidationController
		{
			// Created on first use. The Error List observer is attached only here, so only this
			// controller's messages reach the Error List.
			get
			{
				if(validationController == null)
				{
					validationController = CreateValidationController();
					errorListObserver = new ErrorListObserver(ServiceProvider);
					validationController.AddObserver(errorListObserver);
				}

				return validationController;
			}
		}

		/// <summary>
		/// Allows the derived classes to specify their own validation controller type
		/// </summary>
		protected virtual VsValidationController CreateValidationController()
		{
			return new VsValidationController(ServiceProvider, typeof(global::Caldetix.Studio.Tml.TmlExplorerToolWindow));
		}

		/// <summary>
		/// Dispose the validation controller.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The observer is removed before it is disposed. base.Dispose sits in finally so
				// it still runs if this cleanup throws.
				if (validationController != null)
				{
					validationController.ClearMessages();
					validationController.RemoveObserver(errorListObserver);
					validationController = null;
					if (errorListObserver != null)
					{
						errorListObserver.Dispose();
						errorListObserver = null;
					}
				}
				if (diagramDocumentLockHolder != null)
				{
					diagramDocumentLockHolder.Dispose();
					diagramDocumentLockHolder = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Returns the list of domain models that will be used by the document
		/// </summary>
		/// <returns>IList of Type</returns>
		protected override IList<Type> GetDomainModels()
		{
			return new Type[] { 
				typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), 
				typeof(global::Caldetix.Studio.Tml.TmlDomainModel)};
		}

		/// <summary>
		/// Loads the document data from the specified file.
		/// </summary>
		protected override void Load(string fileName, bool isReload)
		{
			// Collect up loading errors so that they can be displayed atomically in the Error List 
			// via a single transaction.
			SerializationResult serializationResult = new SerializationResult();
			
			// Attempt model loading.
			VoiceApplicationModel rootElement = null;

			// Model file schema resolver.
			ISchemaResolver schemaResolver = new ModelingSchemaResolver(this.ServiceProvider);
			
			// Enabled before loading so the diagram rules are active while elements are added to
			// the Store.
			TmlDomainModel.EnableDiagramRules(this.Store);

			// Create the filename for the diagram file,
			// if we have not loaded a diagram file before.
			String diagramFileName = fileName + this.DiagramExtension;
			rootElement = TmlSerializationHelper.Instance.LoadModelAndDiagram(
				serializationResult, this.Store, fileName, diagramFileName, schemaResolver, null);

			// The diagram may have added elements into the Error List, so need to hold these until after adding those.
			SuspendErrorListRefresh();
			try
			{
				// Report serialization errors to the error list
				foreach (SerializationMessage error in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, error));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			// Errors are already in the Error List before this throws, so the user can see why the
			// open failed.
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
			}
			else
			{
				// Assign the root element
				this.SetRootElement(rootElement);
				// The diagram is locked only for files inside a project whose diagram file exists
				// on disk.
				if (this.Hierarchy != null && File.Exists(diagramFileName))
				{
					// If there is already a document open with the diagram extension, don't lock it now because we want
					// to preserve any unsaved changes, allow some other handler (e.g, the other Dsl package) to handle the open, or possibly the OpenWith dlg.
					if (this.diagramDocumentLockHolder == null)
					{
						uint diagramItemId = SubordinateFileHelper.GetChildProjectItemId(this.Hierarchy, this.ItemId, DiagramExtension);
						// VSITEMID_NIL means the diagram is not a child item of this file in the
						// project, so no lock is taken.
						if (diagramItemId != VSConstants.VSITEMID_NIL)
						{
							this.diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(this.ServiceProvider, this, diagramFileName, diagramItemId);
							// SetRootElement has already run when this throws.
							if (this.diagramDocumentLockHolder == null)
							{
								// Let the load complete, but issue warning message and leave diagramDocumentLockHolder null so that
								// the next save will not overwrite the subordinate document (since we don't own it).
								throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, TmlDomainModel.SingletonResourceManager.GetString("CannotCloseExistingDiagramDocument"), diagramFileName));
							}
						}
					}
				}
			}
		}

		//return value indicates whether the save should be allowed.
		//allowUserInterface is false in a context where we are saving on behalf of another process.
		protected override bool CanSave(bool allowUserInterface)
		{
			// Without UI, a fresh controller is used. It has no Error List observer, so saving for
			// another process leaves the Error List untouched.
			VsValidationController localValidationController = allowUserInterface ? ValidationController : CreateValidationController();

			if (localValidationController == null)
			{
				return true;
			}

			// True only when Load validation fails and reports at least one error. In that case a
			// save without UI is refused.
			bool transactionSuspended = !localValidationController.Validate(Store, ValidationCategories.Load) && localValidationController.ErrorMessages.Count != 0;

			//Only pop Save validation prompts when we have a VS UI present.
			if (allowUserInterface)
			{
				localValidationController.Validate(Store, ValidationCategories.Save);
				if (localValidationController.ErrorMessages.Count != 0)
				{
					// The prompt text depends on whether the Load category also failed. The
					// default button is No, so the save happens only if the user picks Yes.
					String messageResource = transactionSuspended ? "UnloadableSaveValidationFailed" : "SaveValidationFailed";
					DialogResult result = PackageUtility.ShowMessageBox(ServiceProvider, TmlDomainModel.SingletonResourceManager.GetString(messageResource),
						OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND, OLEMSGICON.OLEMSGICON_WARNING);
					return result == DialogResult.Yes;
				}
			}
			// Without UI, only Load validation errors can block the save.
			return !transactionSuspended;
		}

		/// <summary>
		/// An event was triggered after the document was saved
		/// </summary>
		protected override void OnDocumentSaved(EventArgs e)
		{
			base.OnDocumentSaved(e);
			DocumentSavedEventArgs docEventData = e as DocumentSavedEventArgs;
			if (docEventData != null && ServiceProvider != null)
			{
				// This is for the file move and rename scenarios.
				// Since we are registering by full name, those two scenarios involve reregistering in RDT by new name.
				if (StringComparer.OrdinalIgnoreCase.Compare(docEventData.OldFileName, docEventData.NewFileName) == 0)
				{
					IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (rdt != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(rdt.NotifyOnAfterSave(diagramDocumentLockHolder.SubordinateDocData.Cookie));
					}
				}
			}
		}

		/// <summary>
		/// Saves the document to a file.
		/// </summary>
		/// <param name="fileName">The name of the file to use when saving.</param>
		protected override void Save(string fileName)
		{
			// Collect up loading errors so that they can be displayed atomically in the Error List 
			// via a single transaction.
			SerializationResult serializationResult = new SerializationResult();
			VoiceApplicationModel testDomainModel = (VoiceApplicationModel)this.RootElement;

			// The comparison ignores case, so a change of letter case alone does not count as a
			// rename.
			bool filesRenamed = StringComparer.OrdinalIgnoreCase.Compare(fileName, this.FileName) != 0;

			IList<PresentationElement> presentationElements = PresentationViewsSubject.GetPresentation(this.RootElement);
			// On a save-as while the diagram lock is held, only the model file is written here.
			if (presentationElements.Count > 0 && (!filesRenamed || diagramDocumentLockHolder == null))
			{
				// Only the first presentation element is used. If it is not a TmlDiagram, neither
				// the model nor the diagram is written and no error is reported.
				TmlDiagram topLevelDiagram = presentationElements[0] as TmlDiagram;
				if (topLevelDiagram != null)
				{
					string diagramFileName = fileName + DiagramExtension;
					try
					{
						// Avoid file change events generated from our own save.
						SuspendFileChangeNotification(diagramFileName);
						// Notifications are suspended only for the diagram file, not for the model
						// file.
						TmlSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, testDomainModel, fileName, topLevelDiagram, diagramFileName, this.Encoding, true);
					}
					finally
					{
						ResumeFileChangeNotification(diagramFileName);
					}

				}
			}
			else
			{
				TmlSerializationHelper.Instance.SaveModel(serializationResult, testDomainModel, fileName, this.Encoding, true);
			}
			
			// The serialization may have added elements into the Error List, so need to hold these until after adding those.
			SuspendErrorListRefresh();
			try
			{
				// Report serialization errors to the error list
				foreach (SerializationMessage error in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, error));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			// Messages are reported first so the failure reason stays visible after the throw.
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}

		public override void MarkDocumentChangedForBackup()
		{
			base.MarkDocumentChangedForBackup();
			// Marks the held diagram document too, so its backup copy is also refreshed.
			if (diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
			{
				// Needed to ensure the diagram file is updated.
				diagramDocumentLockHolder.SubordinateDocData.MarkDocumentChangedForBackup();
			}
		}

		// For files subordinate to existing projectItems - do nothing if it is dependent Xml.
		// For freely existing items - must create a projectItem if it does not already exist.
		protected override void SaveSubordinateFile(DocData subordinateDocument, string fileName)
		{
			// Collect up loading errors so that they can be displayed atomically in the Error List 
			// via a single transaction.
			SerializationResult serializationResult = new SerializationResult();
			IList<PresentationElement> presentationElements = PresentationViewsSubject.GetPresentation(this.RootElement);
			// With no TmlDiagram nothing is written, the result stays empty, and the RDT is still
			// notified below.
			if (presentationElements.Count > 0)
			{
				TmlDiagram topLevelDiagram = presentationElements[0] as TmlDiagram;
				if (topLevelDiagram != null)
				{
					try
					{
						// Avoid file change events generated from our own save.
						SuspendFileChangeNotification(fileName);
						TmlSerializationHelper.Instance.SaveDiagram(serializationResult, topLevelDiagram, fileName, this.Encoding, true);
					}
					finally
					{
						ResumeFileChangeNotification(fileName);
					}
				}
			}
			
			// The diagram will have added elements into the Error List, so need to hold these until after adding those.
			SuspendErrorListRefresh();
			try
			{
				// Report serialization errors to the error list
				foreach (SerializationMessage error in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(this.ServiceProvider, error));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			// The running document table is notified only after a successful diagram save.
			if (!serializationResult.Failed)
			{
				// Needed for the cookie reregistration in the file move or rename cases
				if (this.ServiceProvider != null)
				{
					IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (rdt != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(rdt.NotifyOnAfterSave(diagramDocumentLockHolder.SubordinateDocData.Cookie));
					}
				}
			}
			else
			{
				throw new InvalidOperationException(global::Caldetix.Studio.Tml.TmlDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}

		/// <summary>
		/// Override to return the appropriate extension string.
		/// </summary>
		protected virtual string DiagramExtension
		{
			// Load, Save and SaveSubordinateFile all build the diagram path from this. It matches
			// the ".diagram" used in ProvideRelatedFile and Constants.DefaultDiagramExtension.
			get
			{
				return ".diagram";
			}
		}

		protected override string SerializedModel
		{
			get
			{
				// Returns an empty string when the root is missing or is not a
				// VoiceApplicationModel.
				string content = string.Empty;
				VoiceApplicationModel root = this.RootElement as VoiceApplicationModel;
				if (root != null)
				{
					content = TmlSerializationHelper.Instance.GetSerializedModelString(root, this.Encoding);
				}
				return content;
			}
		}

		#endregion
	}
	#endregion

	#region TmlDocData
	internal class TmlDocData : TmlDocDataBase
	{
		/// <summary>
		/// DocData constructor
		/// </summary>
		public TmlDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}
	}
	#endregion
}
