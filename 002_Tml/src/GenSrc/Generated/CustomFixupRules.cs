/*
 * Keeps diagrams in step with the model: when a state, a confirmation, an error handler or a link
 * between elements is added, the rule works out which model element should host it and hands both
 * to Diagram.FixUpDiagram, which places the new element on the diagram under that parent.
 * ElementAdded picks a lookup by the element's type. The GetParentFor methods return the owning
 * model, the owning UserInput, or the first set owner of an error handler. Links get the nearest
 * diagram or swimlane that contains both of their end shapes. A null parent means no fixup happens
 * for that element.
 */
namespace Caldetix.Studio.Tml
{
   // Each attribute registers the rule for one domain class, and every one is InitiallyDisabled,
   // so the rule does nothing until it is enabled through the store's rule manager. TopLevelCommit
   // defers it until the outermost transaction commits. The three transition classes use priority
   // 300100, ErrorHandler and Confirmation use 300021, and the rest use 300020.
   [global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Start), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Transition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.RecoTransition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Transfer), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Decision), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Module), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.DataTransition), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300100 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.ErrorHandler), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300021 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.SubDialog), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Confirmation), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300021 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Exit), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Presentation), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Record), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.UserInput), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	[global::Microsoft.VisualStudio.Modeling.RuleOnAttribute(typeof(global::Caldetix.Studio.Tml.Fetch), FireTime=global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit, Priority=300020 , InitiallyDisabled=true)]
	internal sealed class FixUpDiagram : global::Microsoft.VisualStudio.Modeling.AddRule
	{
		
		/// <summary>
		/// RuleOn 'Start' FireTime=TopLevelCommit. Disabled.
		/// </summary>
		public sealed override void ElementAdded(global::Microsoft.VisualStudio.Modeling.ElementAddedEventArgs e)
		{
			#region Default Code
			global::Microsoft.VisualStudio.Modeling.ModelElement element;
			if (e == null) throw new global::System.ArgumentNullException("e");
			element = e.ModelElement;
			// Because the rule runs at top-level commit, an element added and then deleted inside
			// the same transaction is still reported here; it is skipped so it gets no shape.
			if (element.IsDeleted) return;
			// Links are tested before any domain class, and the later branches are tried in order
			// with only the first match running, so a class that passes more than one test is
			// handled by the earliest branch.
			if (element is global::Microsoft.VisualStudio.Modeling.ElementLink)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				// A link's parent is not read from the model but found from the shapes of its two
				// ends.
				parent = GetParentForRelationship((global::Microsoft.VisualStudio.Modeling.ElementLink)element);
				if (parent != null)
				{
					// FixUpDiagram gets the parent model element and the new element; when the
					// parent is null, for example for a link whose end shapes were not found, the
					// element gets no shape from this rule.
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.SubDialog)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				// This branch is tested ahead of the Fetch branch below, so an element that
				// matches both is handled here.
				parent = GetParentForSubDialog((global::Caldetix.Studio.Tml.SubDialog)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Record)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForRecord((global::Caldetix.Studio.Tml.Record)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.UserInput)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForUserInput((global::Caldetix.Studio.Tml.UserInput)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Fetch)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForFetch((global::Caldetix.Studio.Tml.Fetch)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Decision)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForDecision((global::Caldetix.Studio.Tml.Decision)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Presentation)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForPresentation((global::Caldetix.Studio.Tml.Presentation)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Transfer)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForTransfer((global::Caldetix.Studio.Tml.Transfer)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Exit)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForExit((global::Caldetix.Studio.Tml.Exit)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Module)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForModule((global::Caldetix.Studio.Tml.Module)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.ErrorHandler)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				// Error handlers can hang off several kinds of owner, and this lookup returns the
				// first one that is set.
				parent = GetParentForErrorHandler((global::Caldetix.Studio.Tml.ErrorHandler)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Start)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				parent = GetParentForStart((global::Caldetix.Studio.Tml.Start)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			else if (element is global::Caldetix.Studio.Tml.Confirmation)
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement parent;
				// A Confirmation is parented on its UserInput rather than on the model, so the
				// fixup is done against the UserInput.
				parent = GetParentForConfirmation((global::Caldetix.Studio.Tml.Confirmation)element);
				if (parent != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram.FixUpDiagram(parent, element);
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForFetch(global::Caldetix.Studio.Tml.State root)
		{
			// Every state lookup returns the state's VoiceApplicationModel, which is null while
			// the state is not attached to a model; ElementAdded then skips the fixup. The
			// parameter is typed State, so ElementAdded passes Fetch, Module, Decision and the
			// other states straight in.
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForModule(global::Caldetix.Studio.Tml.State root)
		{
			// Same lookup as for Fetch: the owning model, or null when the state is unattached.
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForDecision(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForExit(global::Caldetix.Studio.Tml.State root)
		{
			// Same lookup as for Fetch: the owning model, or null when the state is unattached.
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForTransfer(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}

		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForStart(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.UserInput GetParentForConfirmation(global::Caldetix.Studio.Tml.Confirmation root)
		{
			// Returns the Confirmation's UserInput, or null when it has none, in which case
			// ElementAdded does no fixup.
			global::Caldetix.Studio.Tml.UserInput parent = root.UserInput;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForSubDialog(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForPresentation(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForUserInput(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static global::Caldetix.Studio.Tml.VoiceApplicationModel GetParentForRecord(global::Caldetix.Studio.Tml.State root)
		{
			global::Caldetix.Studio.Tml.VoiceApplicationModel parent = root.VoiceApplicationModel;
			if (parent == null) return null;
			return parent;
		}
		#region Override and extend Default Code
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="elementLink"></param>
		/// <returns></returns>
		private static global::Microsoft.VisualStudio.Modeling.ModelElement GetParentForRelationship(global::Microsoft.VisualStudio.Modeling.ElementLink elementLink)
		{
			// Perform a check to see if we have two linked elements
			// of the appropriate type
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.ModelElement> linkedElements = elementLink.LinkedElements;
			// Only a link joining exactly two elements is handled; for any other count the method
			// falls through to return null, and the link gets no shape from this rule.
			if (
				linkedElements.Count == 2)
			{
				// Get shape for linked elements
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape0 =
					linkedElements[0] as global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement;
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape1 =
					linkedElements[1] as global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement;

				// Check for shapes not found for both elements
				if (
					shape0 == null)
				{
					// When an end is a model element rather than a shape, its presentation
					// elements are searched and the first ShapeElement is used. If the element
					// appears on several diagrams, only that first shape decides the parent.
					global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> shapes =
						global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[0]);
					foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement link1Shape in shapes)
					{
						// just keep going through until we find our shape
						global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement =
							link1Shape as global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement;
						if (null != shapeElement)
						{
							shape0 = shapeElement;
							break;
						}
					}
				}
				if (
					shape1 == null)
				{
					// Same search for the second end of the link.
					global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> shapes =
						global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[1]);
					foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement link2Shape in shapes)
					{
						// just keep going through until we find our shape
						global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shapeElement =
							link2Shape as global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement;
						if (null != shapeElement)
						{
							shape1 = shapeElement;
							break;
						}
					}
				}

				// Debug.Fail reports only in debug builds; in every build the method then returns
				// null, so ElementAdded skips the fixup.
				if ((shape0 == null)
					|| (shape1 == null))
				{
					global::System.Diagnostics.Debug.Fail("Unable to find source and/or target shape for view fixup.");
					return null;
				}

				// find the first parent in the list of Shape0's parents which is an ancestor
				// of Shape1.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement parentShape = shape0.ParentShape;
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape1Parent = shape1.ParentShape;
				// Walks up from shape0's parent. For each candidate, the inner loop climbs from
				// shape1's parent to test whether the candidate is on shape1's parent chain, and
				// the first hit is the nearest shared container. Example: shape0 sits in swimlane
				// S on diagram D, and shape1 sits directly on D. S is not on D's chain (D, then
				// null), so the outer loop moves up to D, which equals shape1's parent and ends
				// the search with D.
				while (parentShape != shape1Parent && parentShape != null)
				{
					global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetContainer = shape1Parent;
					// The inner climb stops either at the candidate, which is a hit, or at null
					// after passing the top of shape1's chain, which is a miss.
					while (parentShape != targetContainer && targetContainer != null)
					{
						targetContainer = targetContainer.ParentShape;
					}
					if (parentShape == targetContainer)
					{
						break;
					}
					// If no candidate ever matches, parentShape reaches null and the loop ends.
					parentShape = parentShape.ParentShape;
				}

				// The shared container is raised to the nearest Diagram or SwimlaneShape, so a
				// link between shapes nested inside some other container shape is hosted by the
				// enclosing swimlane or diagram. In the example above, D is already a Diagram and
				// this loop does nothing.
				while (parentShape != null &&
					!(parentShape is global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram) &&
					!(parentShape is global::Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneShape))
				{
					// if we haven't found the Diagram as our parent, our parentShape var contains
					// the:
					// - SwimLane, which HAS TO BE the direct parent 
					// OR
					// - or our shape0's direct parent (thus we need to go one level up from shape0).
					parentShape = parentShape.ParentShape;
				}

				// In debug builds this assertion reports when no Diagram or SwimlaneShape was
				// found above the two ends.
				global::System.Diagnostics.Debug.Assert(parentShape != null && parentShape.ModelElement != null,
					"Unable to find common parent for view fixup.");

				// we the first parent ancestot which is common to the shape0 and shape1.
				return parentShape.ModelElement;
			}

			return null;
		
		}
		/// <summary>
		/// Get the parent element to be fixed up.
		/// </summary>
		/// <param name="childElement"></param>
		/// <returns></returns>
		private global::Microsoft.VisualStudio.Modeling.ModelElement GetParentForErrorHandler(global::Caldetix.Studio.Tml.ErrorHandler childElement)
		{
			// Owners are tried in a fixed order: UserInput, Record, the Fetch when it is a
			// SubDialog, the Fetch as such, then Transfer. The first non-null owner is returned,
			// so if several are set the earliest in this order wins. With none set, the method
			// returns null and no fixup occurs.
			global::Caldetix.Studio.Tml.UserInput parent0 = childElement.UserInput;
			if (parent0 != null) return parent0;
			global::Caldetix.Studio.Tml.Record parent1 = childElement.Record;
			if (parent1 != null) return parent1;
			global::Caldetix.Studio.Tml.SubDialog parent2 = childElement.Fetch as global::Caldetix.Studio.Tml.SubDialog;
			if (parent2 != null) return parent2;
			global::Caldetix.Studio.Tml.Fetch parent3 = childElement.Fetch;
			if (parent3 != null) return parent3;
			global::Caldetix.Studio.Tml.Transfer parent4 = childElement.Transfer;
			if (parent4 != null) return parent4;
			return null;
		}
		#endregion
	}
}
