using System;
using System.Collections.Generic;

using System.Drawing; // Simple access to Bitmap - use Microsoft.VisualstudioModeling.Imaging for more elaborate control
using System.Globalization;
using System.ComponentModel; // Attributes
using System.Drawing.Design; // ToolboxItemFilterAttribute
using System.Resources; // Resource manager
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design; // ToolboxItem

using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Base class for toolbox helper classes.
	/// </summary>
	public abstract class TmlToolboxHelperBase
	{
		/// <summary> 
		/// FilterString used to filter tool items to the TML diagram surface
		/// Tool whose FilterString property is the same as the DiagramFilterString can be dragged onto the Tml surface
		/// </summary>
		public const string ToolboxFilterString = "Tml.1.0";
		
		/// <summary> 
		/// FilterString used to filter tool items to Transition diagram surface only
		/// Tool whose FilterString property is the same as the TransitionDiagramFilterString can be dragged onto the Transition surface
		/// </summary>        
		public const string TransitionFilterString = "Transition.1.0";
        
        private IServiceProvider sp; // The VS global service provider

		/// <summary>
		/// Constructs a TmlToolboxHelperBase. 
		/// </summary>
		/// <param name="serviceProvider">A service provider.</param>
		protected TmlToolboxHelperBase(IServiceProvider serviceProvider)
		{
			// The service provider is required, since every call to CreateToolboxItems builds its
			// Store from it.
			if(serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");
			sp = serviceProvider;
		}

		/// <summary>
		/// Gets the IServiceProvider that was passed to the constructor.
		/// </summary>
		protected IServiceProvider ServiceProvider
		{
			get { return sp;}
		}

		/// <summary>
		/// Gets the name of the default tool box tab.
		/// </summary>
		public static string DefaultToolboxTabName
		{
			get
			{
				// The key contains a space and is the same literal each toolbox item passes as its
				// tab name. Renaming it means changing every item as well.
				return TmlDomainModel.SingletonResourceManager.GetString("Voice StudioToolboxTab", CultureInfo.CurrentUICulture);
			}
		}

		/// <summary>
		/// Gets the number of tools that will be created by the helper in the default tool tab.
		/// </summary>
		public static int DefaultToolboxTabToolboxItemsCount
		{
			get
			{ 
				// Keep this equal to the number of items CreateToolboxItems adds to the default
				// tab, currently 11 with positions 1 to 11. Adding or removing a tool there means
				// changing this value too.
				return 11;  
			}
		}

		/// <summary>
		/// Returns a list of toolbox items.
		/// </summary>
		/// <returns>A list of toolbox items.</returns>
		public virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			List<ModelingToolboxItem> toolboxItems = new List<ModelingToolboxItem>();

			// This store exists only to build the tool prototypes. It is disposed once the list is
			// filled, so no item may keep a reference to a live element from it.
			using (Store store = new Store(ServiceProvider))
			{
				// The factory can only create the domain class ids used below once both domain
				// models are loaded into this store.
				store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(TmlDomainModel));
				ResourceManager resourceManager = TmlDomainModel.SingletonResourceManager;
				CultureInfo culture = CultureInfo.CurrentUICulture;
				
				// Creating prototype elements needs an open transaction. It is always rolled back
				// below, so the temporary store never keeps them, and every prototype must be
				// built before the Rollback call.
				using (Transaction t = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					// The second argument is the item's position in the tab, running 1 to 11 in
					// the order the items are added. The literal tab name must match the resource
					// key DefaultToolboxTabName reads, or the items land in a different tab.
					toolboxItems.Add(new ModelingToolboxItem(
						"StartToolboxItem",
						1,
						resourceManager.GetString("StartToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("StartToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Start",
						resourceManager.GetString("StartToolboxTooltip", culture),
						CreateElementToolPrototype(store, Start.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"ExitToolboxItem",
						2,
						resourceManager.GetString("ExitToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("ExitToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Exit",
						resourceManager.GetString("ExitToolboxTooltip", culture),
						CreateElementToolPrototype(store, Exit.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"PresentationToolboxItem",
						3,
						resourceManager.GetString("PresentationToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("PresentationToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Presentation",
						resourceManager.GetString("PresentationToolboxTooltip", culture),
						CreateElementToolPrototype(store, Presentation.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					// The tool's name is DataFetch but it creates Fetch elements. The override in
					// TmlToolboxHelper also matches on Fetch.DomainClassId.
					toolboxItems.Add(new ModelingToolboxItem(
						"DataFetchToolboxItem",
						4,
						resourceManager.GetString("DataFetchToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("DataFetchToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"DataFetch",
						resourceManager.GetString("DataFetchToolboxTooltip", culture),
						CreateElementToolPrototype(store, Fetch.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"DecisionToolboxItem",
						5,
						resourceManager.GetString("DecisionToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("DecisionToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Decision",
						resourceManager.GetString("DecisionToolboxTooltip", culture),
						CreateElementToolPrototype(store, Decision.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					// TmlToolboxHelper overrides the prototype for UserInput, Record,
					// Presentation, Fetch, Transfer and SubDialog. The remaining tools get the
					// bare element built by the base method.
					toolboxItems.Add(new ModelingToolboxItem(
						"UserInputToolboxItem",
						6,
						resourceManager.GetString("UserInputToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("UserInputToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"UserInput",
						resourceManager.GetString("UserInputToolboxTooltip", culture),
						CreateElementToolPrototype(store, UserInput.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"RecordToolboxItem",
						7,
						resourceManager.GetString("RecordToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("RecordToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Record",
						resourceManager.GetString("RecordToolboxTooltip", culture),
						CreateElementToolPrototype(store, Record.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"ModuleToolboxItem",
						8,
						resourceManager.GetString("ModuleToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("ModuleToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Module",
						resourceManager.GetString("ModuleToolboxTooltip", culture),
						CreateElementToolPrototype(store, Module.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"TransferToolboxItem",
						9,
						resourceManager.GetString("TransferToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("TransferToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Transfer",
						resourceManager.GetString("TransferToolboxTooltip", culture),
						CreateElementToolPrototype(store, Transfer.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					toolboxItems.Add(new ModelingToolboxItem(
						"SubDialogToolboxItem",
						10,
						resourceManager.GetString("SubDialogToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("SubDialogToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"SubDialog",
						resourceManager.GetString("SubDialogToolboxTooltip", culture),
						CreateElementToolPrototype(store, SubDialog.DomainClassId),
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)));
					
					// This tool passes a null prototype, so using it adds no element group.
					// Besides the Tml Require filter it also carries an Allow filter for
					// TransitionFilterString, so it is the one item also offered on the Transition
					// surface.
					toolboxItems.Add(new ModelingToolboxItem(
						"TransitionToolboxItem",
						11,
						resourceManager.GetString("TransitionToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resourceManager.GetObject("TransitionToolboxBitmap", culture)),
						"Voice StudioToolboxTab", // tab name
						resourceManager.GetString("Voice StudioToolboxTab", culture), // tab resource
						"Transition",
						resourceManager.GetString("TransitionToolboxTooltip", culture),
						(ElementGroupPrototype)null, // this tool does not create prototypes
						new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
						new ToolboxItemFilterAttribute(TransitionFilterString, ToolboxItemFilterType.Allow)));
					
					// Note that we always rollback the transaction as we don't want
					// to save any used model elements (used during CreateElementToolPrototype())
					// or change the store in any way at all.
					t.Rollback();
				}
			}
			
			// The list stays valid after the rollback and store disposal, because each prototype
			// was created while the transaction was still open.
			return toolboxItems;
		}

		/// <summary>
		/// Returns a ElementGroupPrototype describing the specified domain class.
		/// </summary>
		/// <returns>A ElementGroupPrototype that describes the specified domain class.</returns>
		/// <param name="store">A store that contains the DomainDataDirectory.</param>
		/// <param name="domainClassId">A DomainClass id identifying the class for which to create a prototype.</param>
		protected virtual ElementGroupPrototype CreateElementToolPrototype(Microsoft.VisualStudio.Modeling.Store store, Guid domainClassId)
		{
			// Create element of domainClass
			ModelElement element = store.ElementFactory.CreateElement(domainClassId);

			// Get ElementGroupPrototype
			ElementGroup group = new ElementGroup(store.DefaultPartition);
			// The group holds this single new element as its root. The prototype made from it is
			// what the tool adds when used.
			group.AddGraph(element, true);
			return group.CreatePrototype();
		}
	}
}
