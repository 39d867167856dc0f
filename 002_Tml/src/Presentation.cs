namespace Caldetix.Studio.Tml
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Validation;

    #endregion

    #region Presentation
    /// <summary>
    /// Encapsulates a Presentation
    /// </summary>
    [CLSCompliant(true)]
    [DomainObjectId("40bc3ca2-627b-45b4-a874-f5f5a56d15c1")]
    [DisplayNameResource("Caldetix.Studio.Tml.Presentation.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DescriptionResource("Caldetix.Studio.Tml.Presentation.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [ValidationState(ValidationState.Enabled)]
    public class Presentation : State
    {
        #region Constructor, domain properties

        /// <summary>
        /// Initializes a new instance of <see cref="Presentation"/>.
        /// </summary>
        /// <param name="store">Store where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        public Presentation(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartition : null), propertyAssignments)
        {
        }

            /// <summary>
        /// Initializes a new instance of <see cref="Presentation"/>.
        /// </summary>
        /// <param name="partition">Partition where new instance should be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once instance has been created. These
        /// property assignments are processed before rule-based property initialization.</param>
        /// <remarks>
        /// Call this constructor to have the DomainClassInfo.CreateInstance method create an instance of this type.
        /// <para/>
        /// Do not call this constructor directly from your code; use the <see cref="IElementDirectory.CreateElement(DomainClassInfo, PropertyAssignment[])"/> method instead.
        /// This enables the factory design pattern to be implemented for creation of elements by the frameworks and other libraries that you use.
        /// <para/>
        /// If you do need to call this constructor directly, call it only from overrides of the constructors of derived classes and pass
        /// along the partition parameter.
        /// </remarks>
        public Presentation(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Validates the number of presentations that are associated with a prompt.
        /// </summary>
        [ValidationMethod(ValidationCategories.Menu | ValidationCategories.Save | ValidationCategories.Open)]
        private void ValidatePresentationMultiplicity(ValidationContext context)
        {
            // Logs error DSL0001 when this presentation has no linked PresentationBase. It runs
            // from the menu, on save and on open. The message is formatted with the class name,
            // this element's Name and the role name.
            if (PresentationBases.Count == 0)
            {
                context.LogViolation(
                   ViolationType.Error,
                   string.Format(CultureInfo.CurrentCulture, TmlDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink")
                   , "Presentation", this.Name, "PresentationBases"),
                   "DSL0001",
                   this);
            }
        }


        /// <summary>
        /// The presentations in this bucket
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.PresentationBase> PresentationBases
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // A new collection is built on each access over the links in which this element
                // plays the Presentation role. It reads the store's current links rather than
                // holding a copy.
                return new LinkedElementCollection<global::Caldetix.Studio.Tml.PresentationBase>(this, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId);
            }
        }
        /// <summary>
        /// Called to determine if the specified element can be merged into this element.
        /// </summary>
        /// <param name="rootElement">Target root element, if the element specified
        /// by <paramref name="elementGroupPrototype"/> has a root element. Can be null.</param>
        /// <param name="elementGroupPrototype">ElementGroupPrototype to check.</param>
        /// <returns>true if the element can merge the specified element</returns>
        protected override bool CanMerge(global::Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, global::Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
        {
            // A null prototype is rejected before any check. A null rootElement is allowed and
            // falls through to the base check.
            if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");
            if (rootElement != null)
            {
                global::Microsoft.VisualStudio.Modeling.DomainClassInfo target = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
                // Any root whose domain class is PresentationBase or derives from it is accepted
                // here without asking the base.
                if (target.IsDerivedFrom(global::Caldetix.Studio.Tml.PresentationBase.DomainClassId))
                {
                    return true;
                }
            }
            // Root elements of other classes, and prototypes without a root, are left to the base
            // rule.
            return base.CanMerge(rootElement, elementGroupPrototype);
        }

        /// <summary>
        /// Merges sourceElement into the current element by re-establishing sourceElement's relationships
        /// to the element. Typically called by the Merge method. May be overridden by a derived element
        /// to perform any additional steps needed to re-establish the source element's relationships to
        /// the element.
        /// </summary>
        /// <param name="sourceElement">ModelElement being merged into this element.</param>
        /// <param name="elementGroup">The model element group containing the merged elements.</param>
        protected override void MergeRelate(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");
            // Only PresentationBase elements are linked here. Everything else goes to the base.
            global::Caldetix.Studio.Tml.PresentationBase presentationBase = sourceElement as global::Caldetix.Studio.Tml.PresentationBase;
            if (presentationBase != null)
            {
                // Adding to the collection creates a PresentationHasPresentationBases link from
                // this element to the merged one.
                this.PresentationBases.Add(presentationBase);
            }
            else
            {
                base.MergeRelate(sourceElement, elementGroup);
            }
        }

        /// <summary>
        /// Merges the sourceElement into this element by disconnecting sourceElement's relationships
        /// to the element. Called by the Merge method.
        /// </summary>
        /// <param name="sourceElement">ModelElement being merged into this element.</param>
        protected override void MergeDisconnect(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");
            global::Caldetix.Studio.Tml.PresentationBase presentationBase = sourceElement as global::Caldetix.Studio.Tml.PresentationBase;
            if (presentationBase != null)
            {
                // Every link between this element and presentationBase is removed, not only the
                // first.
                foreach (global::Caldetix.Studio.Tml.PresentationHasPresentationBases link in global::Caldetix.Studio.Tml.PresentationHasPresentationBases.GetLinks(this, presentationBase))
                {
                    // Both role ids are passed so the deletion is not propagated along either
                    // role. Only the link goes, and neither end element is deleted with it.
                    link.Delete(global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationDomainRoleId, global::Caldetix.Studio.Tml.PresentationHasPresentationBases.PresentationBaseDomainRoleId);
                }
            }
            else
            {
                // Non-PresentationBase elements are left to the base.
                base.MergeDisconnect(sourceElement);
            }
        }

        /// <summary>
        /// DomainClass id for Presentation
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x40bc3ca2, 0x627b, 0x45b4, 0xa8, 0x74, 0xf5, 0xf5, 0xa5, 0x6d, 0x15, 0xc1);
        #endregion

    }

    #endregion

}
