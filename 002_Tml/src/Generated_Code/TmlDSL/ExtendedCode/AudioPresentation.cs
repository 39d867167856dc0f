/*
 * AudioPresentation is a PresentationBase element that carries a Type setting and owns two link
 * collections, Audio elements and Grammars, through the AudioPresentationHasAudio and
 * AudioPresentationHasGrammars relationships. Type uses the same handler pattern as the Audio
 * properties: the getter reads the field and the setter goes through a singleton handler that
 * notifies the store only on a real change. The merge overrides decide which dropped elements this
 * presentation accepts and how they are attached or detached. Grammar and Audio elements,
 * including derived ones, are linked through the matching collection; anything else falls back to
 * the base class.
 */
#region Namespace Imports

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.Win32;

#endregion

namespace Caldetix.Studio.Tml
{
    [DisplayNameResource("Caldetix.Studio.Tml.AudioPresentation.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    [DomainObjectId("625d15a3-cb48-4eec-b9b6-df77eedcf032")]
    [DescriptionResource("Caldetix.Studio.Tml.AudioPresentation.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    public class AudioPresentation : PresentationBase
    {
        /// <summary>
        /// Must match the class's DomainObjectId attribute.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid("625d15a3-cb48-4eec-b9b6-df77eedcf032");

        public static readonly Guid TypeDomainPropertyId = new Guid("b25153d9-3ac8-4d8a-b9f3-4a23901459ec");

        /// <summary>
        /// Keep in step with the DefaultValue attribute on Type.
        /// </summary>
        private AudioTypeEnum typePropertyStorage = AudioTypeEnum.Sequential;

        /// <summary>
        /// Uses the store's default partition and forwards the property assignments.
        /// </summary>
        public AudioPresentation(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        public AudioPresentation(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        #region Public Properties

        /// <summary>
        /// Read-only in a property grid only; code can still change Type through the setter.
        /// </summary>
        [DomainObjectId("b25153d9-3ac8-4d8a-b9f3-4a23901459ec")]
        [ReadOnly(true)]
        [DefaultValue(AudioTypeEnum.Sequential)]
        [DescriptionResource("Caldetix.Studio.Tml.AudioPresentation/Type.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.AudioPresentation/Type.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public AudioTypeEnum Type
        {
            [DebuggerStepThrough]
            get { return typePropertyStorage; }
            [DebuggerStepThrough]
            set { TypePropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Each read builds a new collection over the links in the AudioPresentation role, so
        /// adding to or removing from it creates or removes AudioPresentationHasAudio links.
        /// </summary>
        public virtual LinkedElementCollection<Audio> Audio
        {
            [DebuggerStepThrough]
            get { return new LinkedElementCollection<Audio>(this, AudioPresentationHasAudio.AudioPresentationDomainRoleId); }
        }

        /// <summary>
        /// Like Audio, a fresh view on every read; changes go to AudioPresentationHasGrammars
        /// links.
        /// </summary>
        public virtual LinkedElementCollection<Grammar> Grammars
        {
            [DebuggerStepThrough]
            get { return new LinkedElementCollection<Grammar>(this, AudioPresentationHasGrammars.AudioPresentationDomainRoleId); }
        }

        #endregion

        #region Merge

        /// <summary>
        /// Accepts a merge when the root element's domain class is Grammar, Audio or derived from
        /// either; other cases and a null root go to the base class.
        /// </summary>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // A null prototype throws even when rootElement is null.
            if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");

            if (rootElement != null)
            {
                DomainClassInfo rootElementDomainInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);

                if (rootElementDomainInfo.IsDerivedFrom(Grammar.DomainClassId))
                {
                    return true;
                }

                // The global:: prefix is needed because inside this class the name Audio resolves
                // to the Audio property, not the Audio type.
                if (rootElementDomainInfo.IsDerivedFrom(global::Caldetix.Studio.Tml.Audio.DomainClassId))
                {
                    return true;
                }
            }

            // Reached for a null root or for classes this override does not handle.
            return base.CanMerge(rootElement, elementGroupPrototype);
        }

        /// <summary>
        /// Attaches a merged element by adding it to the matching link collection; Grammar is tried
        /// first, then Audio, then the base class.
        /// </summary>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            Grammar sourceGrammar = sourceElement as Grammar;
            if (sourceGrammar != null)
            {
                this.Grammars.Add(sourceGrammar);
                return;
            }

            global::Caldetix.Studio.Tml.Audio sourceAudio = sourceElement as global::Caldetix.Studio.Tml.Audio;
            if (sourceAudio != null)
            {
                this.Audio.Add(sourceAudio);
                return;
            }

            base.MergeRelate(sourceElement, elementGroup);
        }

        /// <summary>
        /// Reverses MergeRelate by deleting every link between this presentation and the given
        /// element.
        /// </summary>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");

            Grammar sourceGrammar = sourceElement as Grammar;
            if (sourceGrammar != null)
            {
                // GetLinks returns all links joining this presentation and that grammar, so
                // duplicates are removed too.
                foreach (ElementLink link in AudioPresentationHasGrammars.GetLinks(this, sourceGrammar))
                {
                    // Passing both role ids tells Delete not to propagate across those roles, so
                    // only the link is removed and both ends stay in the store.
                    link.Delete(AudioPresentationHasGrammars.AudioPresentationDomainRoleId, AudioPresentationHasGrammars.GrammarDomainRoleId);
                }
                return;
            }

            global::Caldetix.Studio.Tml.Audio sourceAudio = sourceElement as global::Caldetix.Studio.Tml.Audio;
            if (sourceAudio != null)
            {
                foreach (ElementLink link in AudioPresentationHasAudio.GetLinks(this, sourceAudio))
                {
                    link.Delete(AudioPresentationHasAudio.AudioPresentationDomainRoleId, AudioPresentationHasAudio.AudioDomainRoleId);
                }
                return;
            }

            // Elements that are neither Grammar nor Audio are left to the base class.
            base.MergeDisconnect(sourceElement);
        }

        #endregion

        /// <summary>
        /// Singleton handler for Type; it writes the field only when the new enum value differs
        /// from the stored one and brackets that write with ValueChanging and ValueChanged.
        /// </summary>
        internal sealed class TypePropertyHandler : DomainPropertyValueHandler<AudioPresentation, AudioTypeEnum>
        {
            public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

            private TypePropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return AudioPresentation.TypeDomainPropertyId; }
            }

            public sealed override AudioTypeEnum GetValue(AudioPresentation element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.typePropertyStorage;
            }

            public sealed override void SetValue(AudioPresentation element, AudioTypeEnum newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                AudioTypeEnum oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.typePropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }
    }
}
