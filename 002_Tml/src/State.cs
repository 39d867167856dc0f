namespace Caldetix.Studio.Tml
{
    #region Using Directives

using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

    #endregion

    #region State

    /// <summary>
    /// Encapsulates a View
    /// </summary>
    [CLSCompliant(true)]
    [DomainObjectId("0032f518-1baf-4ec3-bac0-1e7390cbab00")]
    [DisplayNameResource("Caldetix.Studio.Tml.State.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DescriptionResource("Caldetix.Studio.Tml.State.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
    public abstract class State : ModelElement
    {
        #region Constructor, domain properties

        /// <summary>
        /// Returns the encoded value of the Name property.
        /// </summary>
        /// <returns>System.String containing the encoded value of the Name property.</returns>
        public string GetEncodedNameValue()
        {
            // EncodedName is derived on each read from the current Name, so it never needs storing
            // or updating separately.
            return NavigationHelper.EncodeName(this.Name);
        }
        /// <summary>
        /// Both fields start as empty strings rather than null. The setters can still store null.
        /// </summary>
        private string namePropertyStorage = string.Empty;
        private string notesPropertyStorage = string.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="State"/>.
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
        protected State(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Unique name for the view.
        /// </summary>
        [DisplayNameResource("Caldetix.Studio.Tml.State/Name.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DescriptionResource("Caldetix.Studio.Tml.State/Name.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [CategoryResource("Caldetix.Studio.Tml.State/Name.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DomainObjectId("811089d5-078c-400f-8c61-f6c0c24acbaf")]
        [ElementName]
        public string Name
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.namePropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Writes go through the handler so the store's ValueChanging and ValueChanged path
                // runs. Assigning namePropertyStorage directly would skip it.
                State.NamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Any notes that need to be added about the View
        /// </summary>
        [DisplayNameResource("Caldetix.Studio.Tml.State/Notes.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DescriptionResource("Caldetix.Studio.Tml.State/Notes.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [CategoryResource("Caldetix.Studio.Tml.State/Notes.Category", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DomainObjectId("1af57e55-c775-45e2-b71b-36a831978f9f")]
        public string Notes
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.notesPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Same path as Name: the handler raises the change notifications around the write.
                State.NotesPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Returns the encoded Name value to allow it to be serialized and restored using XmlSerializer
        /// </summary>
        [ReadOnly(true)]
        [DisplayNameResource("Caldetix.Studio.Tml.State/EncodedName.DisplayName", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DescriptionResource("Caldetix.Studio.Tml.State/EncodedName.Description", typeof(global::Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DomainObjectId("4c9d244d-7090-4c63-b13f-6ecad91acad3")]
        [DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
        public string EncodedName
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // EncodedName has no setter. Its handler only computes, and the cast gives access
                // to the typed GetValue.
                return ((DomainPropertyValueHandler<State, string>)State.EncodedNamePropertyHandler.Instance).GetValue(this);
            }
        }

        /// <summary>
        /// The Voice applicaiton that this State is a part of .
        /// </summary>
        public virtual global::Caldetix.Studio.Tml.VoiceApplicationModel VoiceApplicationModel
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Returns null when no VoiceApplicationModelHasStates link exists, or when the
                // linked element is not a VoiceApplicationModel.
                return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId) as global::Caldetix.Studio.Tml.VoiceApplicationModel;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Setting replaces the single link in this role. Setting null leaves the state
                // unlinked.
                global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.VoiceApplicationModelHasStates.StateDomainRoleId, value);
            }
        }

        /// <summary>
        /// The Target State of the transition.
        /// </summary>
        public virtual global::Caldetix.Studio.Tml.State Target
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // The role id names the role this state plays. As the source of a Transition, the
                // element at the other end is its target.
                return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId) as global::Caldetix.Studio.Tml.State;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Caldetix.Studio.Tml.Transition.SourceStateDomainRoleId, value);
            }
        }

        /// <summary>
        /// The Source State of the transition.
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.State> Source
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Here this state plays the target role, so the collection holds the states that
                // transition into it. There can be several.
                return new LinkedElementCollection<global::Caldetix.Studio.Tml.State>(this, global::Caldetix.Studio.Tml.Transition.TargetStateDomainRoleId);
            }
        }

        /// <summary>
        /// The Variable Source State of the data transition.
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.UserInput> RecoSources
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This state plays the State role of RecoTransition. The linked elements are the
                // UserInput elements on the other end.
                return new LinkedElementCollection<global::Caldetix.Studio.Tml.UserInput>(this, global::Caldetix.Studio.Tml.RecoTransition.StateDomainRoleId);
            }
        }

        /// <summary>
        /// The Variable Source State of the data transition.
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Caldetix.Studio.Tml.Data> DataSources
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Same pattern as RecoSources, over DataTransition links, yielding Data elements.
                return new LinkedElementCollection<global::Caldetix.Studio.Tml.Data>(this, global::Caldetix.Studio.Tml.DataTransition.StateDomainRoleId);
            }
        }

        /// <summary>
        /// The Targets of the transition of this state
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State> Targets
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is a read-only view over TransitionBase links in which this state is the
                // source. It cannot add or remove transitions.
                return new ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State>(this, global::Caldetix.Studio.Tml.TransitionBase.SourceStateDomainRoleId);
            }
        }

        /// <summary>
        /// The Sources of the transition of this state
        /// </summary>
        public virtual global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State> Sources
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // This is a read-only view over TransitionBase links in which this state is the
                // target.
                return new ReadOnlyLinkedElementCollection<global::Caldetix.Studio.Tml.State>(this, global::Caldetix.Studio.Tml.TransitionBase.TargetStateDomainRoleId);
            }
        }

        /// <summary>
        /// DomainClass id for State
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0x0032f518, 0x1baf, 0x4ec3, 0xba, 0xc0, 0x1e, 0x73, 0x90, 0xcb, 0xab, 0x00);
        /// <summary>
        /// Property Name
        /// </summary>
        public static readonly Guid NameDomainPropertyId = new Guid(0x811089d5, 0x078c, 0x400f, 0x8c, 0x61, 0xf6, 0xc0, 0xc2, 0x4a, 0xcb, 0xaf);
        /// <summary>
        /// Property Notes
        /// </summary>
        public static readonly Guid NotesDomainPropertyId = new Guid(0x1af57e55, 0xc775, 0x45e2, 0xb7, 0x1b, 0x36, 0xa8, 0x31, 0x97, 0x8f, 0x9f);
        /// <summary>
        /// Property EncodedName
        /// </summary>
        public static readonly Guid EncodedNameDomainPropertyId = new Guid(0x4c9d244d, 0x7090, 0x4c63, 0xb1, 0x3f, 0x6e, 0xca, 0xd9, 0x1a, 0xca, 0xd3);
        /// <summary>
        /// Shared singleton: the private constructor means Instance is the only object of this
        /// class.
        /// </summary>
        internal sealed class NamePropertyHandler : DomainPropertyValueHandler<State, string>
        {
            private NamePropertyHandler()
                : base()
            {
            }

            /// <summary>
            /// Gets the Id of the domain property to which this handler corresponds.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return global::Caldetix.Studio.Tml.State.NameDomainPropertyId; }
            }

            /// <summary>
            /// Gets the value of the Name domain property.
            /// </summary>
            /// <param name="element">Element for which to fetch the property value.</param>
            /// <returns>Property value.</returns>
            public sealed override string GetValue(State element)
            {
                // The cast to object makes this a reference null check regardless of any equality
                // operator.
                if ((object)element == null) throw new ArgumentNullException("element");
                return element.namePropertyStorage;
            }

            /// <summary>
            /// Sets the new value of the Name domain property.
            /// </summary>
            public sealed override void SetValue(State element, string newValue)
            {
                if ((object)element == null) throw new ArgumentNullException("element");
                string oldValue = GetValue(element);
                // String comparison is by value, so assigning an equal string raises no
                // notifications. Null and empty count as different.
                if (newValue != oldValue)
                {
                    // ValueChanging runs before the field changes and ValueChanged after it, both
                    // with the old and new values. Swapping these steps would report a stale or
                    // premature value.
                    this.ValueChanging(element, oldValue, newValue);

                    element.namePropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Singleton instance of the handler.
            /// </summary>
            public static readonly NamePropertyHandler Instance = new NamePropertyHandler();
        }
        internal sealed class NotesPropertyHandler : DomainPropertyValueHandler<State, string>
        {
            private NotesPropertyHandler()
                : base()
            {
            }

            /// <summary>
            /// Gets the Id of the domain property to which this handler corresponds.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return global::Caldetix.Studio.Tml.State.NotesDomainPropertyId; }
            }

            /// <summary>
            /// Gets the value of the Notes domain property.
            /// </summary>
            /// <param name="element">Element for which to fetch the property value.</param>
            /// <returns>Property value.</returns>
            public sealed override string GetValue(State element)
            {
                if ((object)element == null) throw new ArgumentNullException("element");
                return element.notesPropertyStorage;
            }

            /// <summary>
            /// Sets the new value of the Notes domain property.
            /// </summary>
            public sealed override void SetValue(State element, string newValue)
            {
                if ((object)element == null) throw new ArgumentNullException("element");
                string oldValue = GetValue(element);
                // As with Name, an unchanged value is a no-op and raises nothing.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);

                    element.notesPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Singleton instance of the handler.
            /// </summary>
            public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();
        }
        /// <summary>
        /// Calculated handler: it defines no SetValue, so EncodedName can only be read.
        /// </summary>
        internal sealed class EncodedNamePropertyHandler : CalculatedPropertyValueHandler<State, string>
        {
            private EncodedNamePropertyHandler()
                : base()
            {
            }

            /// <summary>
            /// Gets the Id of the domain property to which this handler corresponds.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get { return global::Caldetix.Studio.Tml.State.EncodedNameDomainPropertyId; }
            }

            /// <summary>
            /// Gets the value of the EncodedName domain property.
            /// </summary>
            /// <param name="element">Element for which to fetch the property value.</param>
            /// <returns>Property value.</returns>
            public sealed override string GetValue(State element)
            {
                if ((object)element == null) throw new ArgumentNullException("element");
                // The value is recomputed from Name on every call.
                return element.GetEncodedNameValue();
            }

            /// <summary>
            /// Singleton instance of the handler.
            /// </summary>
            public static readonly EncodedNamePropertyHandler Instance = new EncodedNamePropertyHandler();
        }

        #endregion

    }
    #endregion

}
