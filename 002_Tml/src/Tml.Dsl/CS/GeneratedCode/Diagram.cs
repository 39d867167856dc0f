using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// DomainClass TmlDiagram.
	/// <para>Domain Specific Language for CaldeTix Studio</para>
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Caldetix.Studio.Tml.TmlDiagram.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Caldetix.Studio.Tml.TmlDiagram.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("5e07dc5b-60a3-4bc0-bfeb-978961573d9c")]
	public class TmlDiagram : Diagram
	{
		#region Constructor

		/// <summary>
		/// TmlDiagram domain class constructor.
		/// </summary>
		/// <param name="store">Store in which this element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be
		/// assigned to the newly created element. Can be null or an empty list.</param>
		public TmlDiagram(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// TmlDiagram domain class constructor.
		/// </summary>
		/// <param name="partition">Partition in which this element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be
		/// assigned to the newly created element. Can be null or an empty list.</param>
		public TmlDiagram(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Customize appearance

		/// <summary>
		/// Called when the ClassStyleSet property is being retrieved.
		/// </summary>
		/// <remarks>
		/// This method is called the first time the ClassStyleSet property is retrieved.
		/// Overriding this method allows the default style set to be altered.
		/// </remarks>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// classStyleSet is static, so the first access builds one style set that every
				// TmlDiagram instance then shares.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		#endregion // Customize appearance

		#region Diagram overrrides

		/// <summary>
		/// Accesses the ShapeFields collection for this shape. The ShapeFields collection
		/// provides a collection of ShapeField objects that connect model element properties to
		/// shape.
		/// </summary>
		/// <remarks>
		/// This method is called the first time the ShapeFields property is accessed.
		/// Overriding the CreateShapeFields method allows you to add, remove or rearrange ShapeFields.
		/// </remarks>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// shapeFields is static, so every TmlDiagram shares the list built on the first
				// access.
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}

				return shapeFields;
			}
		}

		/// <summary>
		/// The list of Toolbox filter attributes on accept the ToolboxItems or DomainClasses
		/// expecting to be dropped onto this diagram type. 
		/// </summary>
		/// <value>ToolboxItemFilterAttribute[]</value>
		/// <remarks>
		/// The return value from this method is cached in the TargetToolboxItemFilterAttributes
		/// property, so the ToolboxItemFilterAttribute[] is only created once per
		/// Diagram instance.  To set them for all instances of a diagram,
		/// use the DiagramDocView or ShapeDesigner ToolboxFilterAttributes override property.
		/// </remarks>
		public override System.Collections.ICollection TargetToolboxItemFilterAttributes
		{
			// This array is static and is shared by every instance. With Require, only toolbox
			// items carrying the Tml.1.0 filter are accepted on this diagram.
			get { return toolboxFilters; }
		}

		/// <summary>
		/// Gets a value indicating whether the diagram should automatically place contained child shapes.
		/// </summary>
		/// <value>
		/// <see langword="true" /> to indicate that the diagram should automatically place child shapes; otherwise, <see langword="false" />. The default behavior is <see langword="true" />.
		/// </value>
		/// <remarks>
		/// Normally, you will not override this property because it is a custom code hookup, not a behavioral property.
		/// </remarks>
		public override bool ShouldAutoPlaceChildShapes
		{
			get
			{
				// Child shapes are placed automatically when added.
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether ports are enabled for the current domain class.
		/// </summary>
		/// <value>
		/// <see langword="true" /> if ports are supported for this diagram; otherwise, <see langword="false" />. The default value is <see langword="true" />.
		/// </value>
		public override bool SupportsPorts
		{
			get
			{
				// Ports are enabled for shapes on this diagram.
				return true;
			}
		}

		/// <summary>
		/// Determines whether a diagram shape should be instantiated for the specified model element
		/// when loading a diagram or performing full validation.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns>
		/// <see langword="true" /> if diagram should create a corresponding shape; otherwise, 
		/// <see langword="false" />. The default value is <see langword="true" />.
		/// </returns>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			// Every element is offered a shape. CreateChildShape decides which shape class, if
			// any, presents it.
			return true;
		}

		/// <summary>
		/// The method is called when a ShapeElement is added to the
		/// diagram and being configured.
		/// </summary>
		/// <remarks>
		/// This method is present for overriding purposes.
		/// Actual element configuration takes place in the 
		/// ShapeElement(Partition, params PropertyAssignment[])
		/// constructor.
		/// </remarks>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			// Connectors skip the base configuration and are wired directly to their end shapes.
			// Every other child shape goes through the base.
			BinaryLinkShape connector = child as BinaryLinkShape;
			if (connector == null)
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
				return;
			}

			NodeShape sourceShape;
			NodeShape targetShape;
			GetSourceAndTargetForConnector(connector, out sourceShape, out targetShape);
			// Both ends must already have node shapes on this diagram. The assert checks this only
			// in debug builds.
			Debug.Assert(sourceShape != null && targetShape != null, "Unable to find source and target shapes for connector.");

			// Connecting to the shapes found on this diagram keeps the connector attached to this
			// view's nodes, not to shapes on other diagrams.
			connector.Connect(sourceShape, targetShape);
		}

		/// <summary>
		/// Determines the source and target shapes for a connector.
		/// </summary>
		/// <param name="connector"></param>
		/// <param name="sourceShape"></param>
		/// <param name="targetShape"></param>
		/// <remarks>
		/// This code determines the source and target shapes from the related model element,
		/// using the shapes on this diagram that present the elements linked by the relationship.
		/// </remarks>
		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			sourceShape = null;
			targetShape = null;

			if (sourceShape == null || targetShape == null)
			{
				// Both ends come from the relationship behind the connector, not from any shape
				// the caller passes in.
				NodeShape[] nodes = GetEndShapesForConnector(connector);

				if (sourceShape == null)
				{
					sourceShape = nodes[0];
				}
				if (targetShape == null)
				{
					targetShape = nodes[1];
				}
			}
		}

		/// <summary>
		/// Finds the from (source) and to (target) shapes for a connector
		/// from the related domain relationship.  This method iterates
		/// through the shapes for the linked elements, looking for
		/// NodeShapes on this diagram.
		/// </summary>
		/// <param name="connector">Connector to find links for</param>
		/// <returns>An array holding the source node and the target node;
		/// an entry is null if no shape is found.</returns>
		private NodeShape[] GetEndShapesForConnector(BinaryLinkShape connector)
		{
			ElementLink relationship = connector.ModelElement as ElementLink;
			NodeShape sourceShape = null, targetShape = null;

			if (relationship != null)
			{
				ReadOnlyCollection<ModelElement> linkedElements = relationship.LinkedElements;
				// A binary link must have exactly two linked elements. Index 0 is taken as the
				// source end and index 1 as the target end.
				Debug.Assert(linkedElements.Count == 2, "Link has wrong number of linked elements");
				if (linkedElements.Count == 2)
				{
					Diagram view = Diagram;
					// An element may be presented on several diagrams, or by non-node shapes. Only
					// the first NodeShape on this diagram is used, and any later matches are
					// ignored.
					foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(linkedElements[0]))
					{
						NodeShape shape = pe as NodeShape;
						if (shape != null && shape.Diagram == view)
						{
							sourceShape = shape;
							break;
						}
					}
					foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(linkedElements[1]))
					{
						NodeShape shape = pe as NodeShape;
						if (shape != null && shape.Diagram == view)
						{
							targetShape = shape;
							break;
						}
					}
				}
			}

			// The array always holds two entries, source then target. Either entry is null when no
			// node shape on this diagram was found, or when the connector does not present an
			// ElementLink.
			return new NodeShape[] { sourceShape, targetShape };
		}

		/// <summary>
		/// Creates a DomainModelShape for the model element during diagram load, validation or user actions.
		/// </summary>
		/// <param name="element">The model element.</param>
		/// <returns>Shape for specified model element.</returns>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			// The branches are tested in order and the first match wins, so an element class must
			// be tested before any class it derives from.
			if (element is global::Caldetix.Studio.Tml.SubDialog)
			{
				// Node shapes start at their default size. Connectors get no size, because their
				// geometry follows their ends.
				SubDialogShape shape = new SubDialogShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Fetch)
			{
				DataFetchShape shape = new DataFetchShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Decision)
			{
				DataDecisionShape shape = new DataDecisionShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Record)
			{
				RecordShape shape = new RecordShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.UserInput)
			{
				UserInputShape shape = new UserInputShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.DataTransition)
			{
				// DataTransition and RecoTransition share this connector class. Its decorator map
				// tells the two apart by domain class.
				MultiPathTransitionConnector connector = new MultiPathTransitionConnector(Partition);
				return connector;
			}

			else if (element is global::Caldetix.Studio.Tml.Module)
			{
				ModuleShape shape = new ModuleShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Start)
			{
				StartShape shape = new StartShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.ErrorHandler)
			{
				ErrorHandlerShape shape = new ErrorHandlerShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Exit)
			{
				ExitShape shape = new ExitShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Presentation)
			{
				PresentationShape shape = new PresentationShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.Transition)
			{
				TransitionConnector connector = new TransitionConnector(Partition);
				return connector;
			}

			else if (element is global::Caldetix.Studio.Tml.Transfer)
			{
				TransferShape shape = new TransferShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			else if (element is global::Caldetix.Studio.Tml.RecoTransition)
			{
				MultiPathTransitionConnector connector = new MultiPathTransitionConnector(Partition);
				return connector;
			}

			else if (element is global::Caldetix.Studio.Tml.Confirmation)
			{
				ConfirmationShape shape = new ConfirmationShape(Partition);
				if (shape != null)
					shape.Size = shape.DefaultSize;
				return shape;
			}

			// Element types not matched above are left to the base to create or refuse.
			return base.CreateChildShape(element);
		}

		/// <summary>
		/// Called from Initialize. Override to provide an alternate list of shape fields.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// These handlers go onto static events of the shape classes, so they fire for every
			// such shape in the process. Each call to this method adds another copy of every
			// handler.
			global::Caldetix.Studio.Tml.DataFetchShapeBase.DecoratorsInitialized += TmlDiagram.DataFetchShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.ModuleShape.DecoratorsInitialized += TmlDiagram.ModuleShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.DataDecisionShapeBase.DecoratorsInitialized += TmlDiagram.DataDecisionShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.TransferShape.DecoratorsInitialized += TmlDiagram.TransferShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.SubDialogShapeBase.DecoratorsInitialized += TmlDiagram.SubDialogShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.PresentationShape.DecoratorsInitialized += TmlDiagram.PresentationShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.UserInputShapeBase.DecoratorsInitialized += TmlDiagram.UserInputShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.RecordShape.DecoratorsInitialized += TmlDiagram.RecordShapeDecoratorMap.OnDecoratorsInitialized;
			global::Caldetix.Studio.Tml.MultiPathTransitionConnectorBase.DecoratorsInitialized += TmlDiagram.MultiPathTransitionConnectorDecoratorMap.OnDecoratorsInitialized;
		}

		#endregion

		#region OnIsMouseEnter support for "Optimized Mouse Action"

		/// <summary>
		/// Handles pointer event when set up for "Optimized Mouse Action".
		/// </summary>
		/// <remarks>
		/// Overriding this message allows a mouse action to be established as soon as possible.
		/// Use when, when clicking or dragging, we need to begin the mouse action as soon as the 
		/// pointer enters the shape.
		/// </remarks>
		/// <param name="pointArgs">DiagramPointEventArgs</param>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			// A null argument is rejected before any view is touched.
			if (pointArgs == null)
			{
				throw new ArgumentNullException("pointArgs");
			}

			// With no active view there is nothing to switch, so the event is ignored.
			DiagramView diagramView = ActiveDiagramView;
			if (diagramView != null)
			{
				// Find the mouse action for the selected toolbox item.
				MouseAction mouseAction = null;

				// Only a toolbox item carrying the Transition.1.0 filter gets the connect action.
				// Any other selection clears the mouse action, so default pointer handling
				// applies.
				if (diagramView.SelectedToolboxItemSupportsFilterString("Transition.1.0"))
				{
					// The connect action is created once per diagram and reused. This way the
					// deactivation handler is attached only once.
					if (transitionConnectAction == null)
					{
						transitionConnectAction = new TransitionConnectAction(this);
						transitionConnectAction.MouseActionDeactivated += OnConnectActionDeactivated;
					}
					mouseAction = transitionConnectAction;
				}
				else
				{
					mouseAction = null;
				}

				// Nothing to do if this IS the active mouse action
				DiagramClientView view = pointArgs.DiagramClientView;
				// Assigning only on change leaves an action that is already active untouched.
				if (view.ActiveMouseAction != mouseAction)
				{
					view.ActiveMouseAction = mouseAction;
				}
			}
		}

		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			DiagramView activeView = ActiveDiagramView;

			// The view or its toolbox may be gone by the time the action deactivates, so both are
			// checked.
			if (activeView != null && activeView.Toolbox != null)
			{
				// Once a connect gesture ends, the toolbox is told its selected item was used, so
				// it can clear that selection.
				activeView.Toolbox.SelectedToolboxItemUsed();
			}
		}
		#endregion

		#region Connect Action Management
		/// <summary>
		/// On the disposing path this releases the connect action. The base cleanup runs in the
		/// finally block even if that release throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (transitionConnectAction != null)
					{
						transitionConnectAction.Dispose();
						// Clearing the field stops a second Dispose from disposing the action
						// again. A later mouse enter then builds a fresh action.
						transitionConnectAction = null;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion // Connect Action Management

		#region Private statics/members

		/// <summary>
		/// Contains the Toolbox filter attributes which this diagram class responds to.
		/// </summary>
		private static ToolboxItemFilterAttribute[] toolboxFilters =
			new ToolboxItemFilterAttribute[] { new ToolboxItemFilterAttribute("Tml.1.0", ToolboxItemFilterType.Require) };

		/// <summary>
		/// This field belongs to each diagram instance and is created lazily in OnViewMouseEnter.
		/// </summary>
		private TransitionConnectAction transitionConnectAction;

		#region Style property support
		/// <summary>
		/// Returns a set of vs-based styles relevant to this TmlDiagram instance.
		/// </summary>
		private static StyleSet classStyleSet;
		#endregion // Style properties support

		/// <summary>
		/// Shape fields for this shape type.
		/// </summary>
		private static IList<ShapeField> shapeFields;

		#endregion // Private statics/members

		#region Domain class Id

		/// <summary>
		/// TmlDiagram domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x5e07dc5b, 0x60a3, 0x4bc0, 0xbf, 0xeb, 0x97, 0x89, 0x61, 0x57, 0x3d, 0x9c);
		#endregion

		#region Custom shape Decorator map initialization support
		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class DataFetchShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				// The sender must be a ShapeElement, or the cast throws InvalidCastException.
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				// This binds the shape's NameDecorator text to the State Name property of the
				// presented element.
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);

				propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class ModuleShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				// This binds NameDecorator to the State Name property, like the other node maps.
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class DataDecisionShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class TransferShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class SubDialogShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class PresentationShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);

				propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class UserInputShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class RecordShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);

				propertyInfo = new AssociatedPropertyInfo(
					Caldetix.Studio.Tml.State.NameDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);
			}
		}

		/// <summary>
		/// Helper class used to associate a Decorator instance with a
		/// property. These values are then hooked up in a generated method on
		/// shape for the DecoratorsInitialized event.
		/// </summary>
		internal static class MultiPathTransitionConnectorDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				ShapeElement shape = ( ShapeElement )sender;

				// This map serves both RecoTransition and DataTransition, because CreateChildShape
				// gives both the same connector class. The first binding ties NameDecorator to
				// RecoTransition.Label.
				AssociatedPropertyInfo propertyInfo = new AssociatedPropertyInfo(
					global::Caldetix.Studio.Tml.RecoTransition.LabelDomainPropertyId
				);
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, propertyInfo);

				propertyInfo = new AssociatedPropertyInfo(
					global::Caldetix.Studio.Tml.DataTransition.NameDomainPropertyId
				);
				// This binding passes the DataTransition class id, so it applies only when the
				// connector presents a DataTransition, and then shows its Name.
				ShapeElement.FindDecorator(shape.Decorators, "NameDecorator").AssociateValueWith(shape.Store, Caldetix.Studio.Tml.DataTransition.DomainClassId, propertyInfo);
			}
		}
		#endregion // Custom shape Decorator map initialization support
	}
}
