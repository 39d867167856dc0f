using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;


namespace Caldetix.Studio.Tml
{
	#region TmlToolboxHelper class

	/// <summary>
	/// Implements the toolbox helper for the DSL.
	/// </summary>
	public class TmlToolboxHelper: TmlToolboxHelperBase
	{
		/// <summary>
		/// Constructs a TmlToolboxHelper.
		/// </summary>
		/// <param name="serviceProvider">A service provider.</param>
		public TmlToolboxHelper(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Returns an ElementGroupPrototype that can be used to create one or more model elements of the specified kind.
		/// </summary>
		/// <param name="store">Store where the element group will be created.</param>
		/// <param name="domainClassId">The specified kind of model elements.</param>
		/// <returns>A ElementGroupPrototype that can be used to create one or more model elements of the specified kind.</returns>
		protected override ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
		{
			// Each branch below builds a preconfigured root element. Any other class id falls
			// through to the base method and gets a bare element.
			if (domainClassId == UserInput.DomainClassId)
			{
				UserInput userInput = new UserInput(store);

				// Error Handler
				userInput.ErrorHandler = new ErrorHandler(store);
				// Every element that has an error handler gets the same default name. Elements
				// created from these tools therefore start with identical handler names.
				userInput.ErrorHandler.Name = "Default Error Handler";

				// Presentation base
				AudioPresentation audioPresentation = new AudioPresentation(store);
				// The language is taken from the UI culture when the toolbox is built, for example
				// "en-US". New elements carry that tag whatever culture is active when they are
				// dropped.
				audioPresentation.Language = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag;
				audioPresentation.Modality = "Audio";
				userInput.PresentationBases.Add(audioPresentation);

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				// The root goes into the group so that the prototype carries the error handler and
				// audio presentation created just above.
				group.AddGraph(userInput, true);
				return group.CreatePrototype();
			}

			if (domainClassId == Record.DomainClassId)
			{
				Record record = new Record(store);

				// Error Handler
				record.ErrorHandler = new ErrorHandler(store);
				record.ErrorHandler.Name = "Default Error Handler";

				// Presentation base
				AudioPresentation audioPresentation = new AudioPresentation(store);
				audioPresentation.Language = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag;
				audioPresentation.Modality = "Audio";
				record.PresentationBases.Add(audioPresentation);

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				group.AddGraph(record, true);
				return group.CreatePrototype();
			}
			
			if(domainClassId == Presentation.DomainClassId)
			{
				Presentation presentation = new Presentation(store);

				// Presentation base
				AudioPresentation audioPresentation = new AudioPresentation(store);
				audioPresentation.Language = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag;
				audioPresentation.Modality = "Audio";
				presentation.PresentationBases.Add(audioPresentation);

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				group.AddGraph(presentation, true);
				return group.CreatePrototype();
			}

			if (domainClassId == Fetch.DomainClassId)
			{
				Fetch fetch = new Fetch(store);

				// Error Handler
				fetch.ErrorHandler = new ErrorHandler(store);
				fetch.ErrorHandler.Name = "Default Error Handler";

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				group.AddGraph(fetch, true);
				return group.CreatePrototype();
			}
			if (domainClassId == SubDialog.DomainClassId)
			{
				SubDialog subDialog = new SubDialog(store);

				// Error Handler
				subDialog.ErrorHandler = new ErrorHandler(store);
				subDialog.ErrorHandler.Name = "Default Error Handler";

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				group.AddGraph(subDialog, true);
				return group.CreatePrototype();
			}
			if (domainClassId == Transfer.DomainClassId)
			{
				Transfer transfer = new Transfer(store);

				// Error Handler
				transfer.ErrorHandler = new ErrorHandler(store);
				transfer.ErrorHandler.Name = "Default Error Handler";

				ElementGroup group = new ElementGroup(store.DefaultPartition);
				group.AddGraph(transfer, true);
				return group.CreatePrototype();
			}

			// Start, Exit, Decision and Module reach this point, along with any class id not
			// matched above.
			return base.CreateElementToolPrototype(store, domainClassId);
		}
	}
	#endregion // TmlToolboxHelper class
}
