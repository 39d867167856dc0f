/*
 * Audio is a model element in the modeling store that holds five values (content text, XML text, a
 * handler choice, a count and a mark flag) and at most one link back to an AudioPresentation. Each
 * property getter reads its private storage field directly. Each setter instead goes through a
 * singleton nested value handler. The handler compares the old and new values and, only when they
 * differ, brackets the field write with ValueChanging and ValueChanged so the store is told about
 * the change. The static Guids identify the class and each property to the store and repeat the
 * DomainObjectId attribute values.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Design;

namespace Caldetix.Studio.Tml
{
    [CLSCompliant(true)]
    [DomainObjectId("afb103d1-bc24-4a2c-b54f-8cef74e8474f")]
    [DescriptionResource("Caldetix.Studio.Tml.Audio.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("Caldetix.Studio.Tml.Audio.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    public class Audio : ModelElement
    {
        /// <summary>
        /// Must stay equal to the class's DomainObjectId attribute, since the store finds this
        /// class's metadata by this id, as in GetDomainClass calls elsewhere.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid("afb103d1-bc24-4a2c-b54f-8cef74e8474f");
        /// <summary>
        /// Each property id must match the DomainObjectId on its property and is what the matching
        /// handler's DomainPropertyId returns.
        /// </summary>
        public static readonly Guid ContentDomainPropertyId = new Guid("0288163a-22c5-481f-a000-f9682bef75e2");
        public static readonly Guid XMLDomainPropertyId = new Guid("9d72da46-7083-4927-8599-1a8744f97a83");
        public static readonly Guid HandlerDomainPropertyId = new Guid("9d44d61e-de97-41f9-9773-22dbb8182dcb");
        public static readonly Guid CountDomainPropertyId = new Guid("ba836925-ebac-4559-9e2c-f8c301b40b92");
        public static readonly Guid MarkDomainPropertyId = new Guid("d831ad9e-bed7-4b4b-9401-b75da0eb7f7e");

        /// <summary>
        /// The storage fields are written only by the nested handlers; both strings start empty, so
        /// a new element reads "" rather than null.
        /// </summary>
        private string contentPropertyStorage = string.Empty;
        private string xMLPropertyStorage = string.Empty;
        /// <summary>
        /// Keep this initial value in step with the DefaultValue attribute on Handler.
        /// </summary>
        private AudioHandlerEnum handlerPropertyStorage = AudioHandlerEnum.Prompt;
        /// <summary>
        /// Count starts at 0 and Mark at false by C# field defaults.
        /// </summary>
        private short countPropertyStorage;
        private bool markPropertyStorage;

        /// <summary>
        /// Delegates to the partition constructor using the store's default partition, passing the
        /// property assignments through unchanged.
        /// </summary>
        public Audio(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        /// <summary>
        /// The base constructor applies the property assignments to the new element in the given
        /// partition.
        /// </summary>
        public Audio(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// ReadOnly(true) only stops editing in a property grid; code can still assign through the
        /// setter.
        /// </summary>
        [DomainObjectId("0288163a-22c5-481f-a000-f9682bef75e2")]
        [ReadOnly(true)]
        [DescriptionResource("Caldetix.Studio.Tml.Audio/Content.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.Audio/Content.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public string Content
        {
            [DebuggerStepThrough]
            get { return contentPropertyStorage; }
            // Writing through the handler rather than the field is what raises the change
            // notifications; assigning the field directly would skip them.
            [DebuggerStepThrough]
            set { ContentPropertyHandler.Instance.SetValue(this, value); }
        }

        [DomainObjectId("9d72da46-7083-4927-8599-1a8744f97a83")]
        [ReadOnly(true)]
        [DescriptionResource("Caldetix.Studio.Tml.Audio/XML.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.Audio/XML.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public string XML
        {
            [DebuggerStepThrough]
            get { return xMLPropertyStorage; }
            [DebuggerStepThrough]
            set { XMLPropertyHandler.Instance.SetValue(this, value); }
        }

        [DomainObjectId("9d44d61e-de97-41f9-9773-22dbb8182dcb")]
        [ReadOnly(true)]
        [DefaultValue(AudioHandlerEnum.Prompt)]
        [DescriptionResource("Caldetix.Studio.Tml.Audio/Handler.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.Audio/Handler.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public AudioHandlerEnum Handler
        {
            [DebuggerStepThrough]
            get { return handlerPropertyStorage; }
            [DebuggerStepThrough]
            set { HandlerPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Count can hold any short value (-32768 to 32767), and no range check is made here or in
        /// its handler.
        /// </summary>
        [DomainObjectId("ba836925-ebac-4559-9e2c-f8c301b40b92")]
        [ReadOnly(true)]
        [DescriptionResource("Caldetix.Studio.Tml.Audio/Count.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.Audio/Count.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public short Count
        {
            [DebuggerStepThrough]
            get { return countPropertyStorage; }
            [DebuggerStepThrough]
            set { CountPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// Unlike the other four properties, Mark has no ReadOnly attribute, so it stays editable
        /// in a property grid.
        /// </summary>
        [DomainObjectId("d831ad9e-bed7-4b4b-9401-b75da0eb7f7e")]
        [DescriptionResource("Caldetix.Studio.Tml.Audio/Mark.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        [DisplayNameResource("Caldetix.Studio.Tml.Audio/Mark.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
        public bool Mark
        {
            [DebuggerStepThrough]
            get { return markPropertyStorage; }
            [DebuggerStepThrough]
            set { MarkPropertyHandler.Instance.SetValue(this, value); }
        }

        /// <summary>
        /// The value comes from the AudioPresentationHasAudio link where this element plays the
        /// Audio role; the as-cast gives null when no presentation is linked.
        /// </summary>
        public virtual AudioPresentation AudioPresentation
        {
            [DebuggerStepThrough]
            get { return DomainRoleInfo.GetLinkedElement(this, AudioPresentationHasAudio.AudioDomainRoleId) as AudioPresentation; }
            // Setting this replaces the element linked in that role rather than adding a second
            // one.
            [DebuggerStepThrough]
            set { DomainRoleInfo.SetLinkedElement(this, AudioPresentationHasAudio.AudioDomainRoleId, value); }
        }

        /// <summary>
        /// The private constructor plus the static Instance make this the single handler for
        /// Content; the other handlers below follow the same pattern for their own field.
        /// </summary>
        internal sealed class ContentPropertyHandler : DomainPropertyValueHandler<Audio, string>
        {
            public static readonly ContentPropertyHandler Instance = new ContentPropertyHandler();

            private ContentPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return Audio.ContentDomainPropertyId; }
            }

            public sealed override string GetValue(Audio element)
            {
                // A null element throws before any field is read.
                if (element == null) throw new ArgumentNullException("element");
                return element.contentPropertyStorage;
            }

            public sealed override void SetValue(Audio element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                // Reading the old value through GetValue reuses its null check and gives the value
                // to compare against.
                string oldValue = GetValue(element);
                // Strings compare by value, so assigning the same text raises no events; null and
                // "" count as different, so either one replaces the other.
                if (newValue != oldValue)
                {
                    // ValueChanging runs before the write so listeners still see the old stored
                    // value, and ValueChanged runs after it; both calls are skipped when nothing
                    // changes.
                    ValueChanging(element, oldValue, newValue);
                    element.contentPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Same compare-then-notify pattern as the Content handler, applied to the XML storage
        /// field.
        /// </summary>
        internal sealed class XMLPropertyHandler : DomainPropertyValueHandler<Audio, string>
        {
            public static readonly XMLPropertyHandler Instance = new XMLPropertyHandler();

            private XMLPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return Audio.XMLDomainPropertyId; }
            }

            public sealed override string GetValue(Audio element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.xMLPropertyStorage;
            }

            public sealed override void SetValue(Audio element, string newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                string oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.xMLPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Handler for the enum-valued Handler property; its default is Prompt.
        /// </summary>
        internal sealed class HandlerPropertyHandler : DomainPropertyValueHandler<Audio, AudioHandlerEnum>
        {
            public static readonly HandlerPropertyHandler Instance = new HandlerPropertyHandler();

            private HandlerPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return Audio.HandlerDomainPropertyId; }
            }

            public sealed override AudioHandlerEnum GetValue(Audio element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.handlerPropertyStorage;
            }

            public sealed override void SetValue(Audio element, AudioHandlerEnum newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                AudioHandlerEnum oldValue = GetValue(element);
                // Enum values compare by their underlying number, so reassigning the current
                // choice is a no-op.
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.handlerPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Count handler; for example, setting 3 when the stored value is already 3 leaves the
        /// field untouched and raises nothing.
        /// </summary>
        internal sealed class CountPropertyHandler : DomainPropertyValueHandler<Audio, short>
        {
            public static readonly CountPropertyHandler Instance = new CountPropertyHandler();

            private CountPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return Audio.CountDomainPropertyId; }
            }

            public sealed override short GetValue(Audio element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.countPropertyStorage;
            }

            public sealed override void SetValue(Audio element, short newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                short oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.countPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Mark handler; only a real flip between true and false reaches the notifications.
        /// </summary>
        internal sealed class MarkPropertyHandler : DomainPropertyValueHandler<Audio, bool>
        {
            public static readonly MarkPropertyHandler Instance = new MarkPropertyHandler();

            private MarkPropertyHandler()
            {
            }

            public sealed override Guid DomainPropertyId
            {
                [DebuggerStepThrough]
                get { return Audio.MarkDomainPropertyId; }
            }

            public sealed override bool GetValue(Audio element)
            {
                if (element == null) throw new ArgumentNullException("element");
                return element.markPropertyStorage;
            }

            public sealed override void SetValue(Audio element, bool newValue)
            {
                if (element == null) throw new ArgumentNullException("element");

                bool oldValue = GetValue(element);
                if (newValue != oldValue)
                {
                    ValueChanging(element, oldValue, newValue);
                    element.markPropertyStorage = newValue;
                    ValueChanged(element, oldValue, newValue);
                }
            }
        }
    }
}
