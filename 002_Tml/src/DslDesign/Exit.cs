using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Exit model element.
	/// </summary>
	/// <remarks>
	/// The representation of the Exit element in the Tml dialog model.
	/// No special code beyond the model's Type property was needed, so
	/// we leverage the existing infrastructure from State and friends.
	/// </remarks>
	[DescriptionResource("Caldetix.Studio.Tml.Exit.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("f732ef9c-a786-4ccb-baa4-d1c4c86c9754")]
	[DisplayNameResource("Caldetix.Studio.Tml.Exit.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class Exit : State
	{
		#region Static properties

		/// <summary>
		/// Get the domain model ClassId.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xf732ef9c, 0xa786, 0x4ccb, 0xba, 0xa4, 0xd1, 0xc4, 0xc8, 0x6c, 0x97, 0x54);

		/// <summary>
		/// Type domain property Id.
		/// </summary>
		public static readonly Guid TypeDomainPropertyId = new Guid(0xb558a3b6, 0x2694, 0x4f5b, 0xb4, 0xf3, 0xa1, 0x5e, 0x98, 0x1a, 0xc7, 0x7f);

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new Exit instance within specified store, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="store">Store in which the new instance shall be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public Exit(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a new Exit instance within specified partition, initialized with specified property
		/// assignments. Intended to support instance creation by generic factory methods only. Not for direct use in
		/// host code or within custom DSL code.
		/// </summary>
		/// <param name="partition">Partition in which to create the new instance.</param>
		/// <param name="propertyAssignments">Initial property assignments for the new instance.</param>
		public Exit(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Type domain property

		/// <summary>
		/// Storage for Type.
		/// </summary>
		private ExitTypeEnum typePropertyStorage = ExitTypeEnum.Return;

		/// <summary>
		/// Gets or sets the value of the Type domain property.
		/// </summary>
		[DomainObjectId("b558a3b6-2694-4f5b-b4f3-a15e981ac77f")]
		[DisplayNameResource("Caldetix.Studio.Tml.Exit/Type.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[CategoryResource("Caldetix.Studio.Tml.Exit/Type.Category", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Caldetix.Studio.Tml.Exit/Type.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DefaultValue(ExitTypeEnum.Return)]
		public ExitTypeEnum Type
		{
			[DebuggerStepThrough]
			get
			{
				// The getter reads the field directly, so reads raise no change events.
				return typePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writes go through the handler so that the change-notification calls in SetValue
				// run, rather than assigning the field here.
				TypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Exit.Type domain property.
		/// </summary>
		internal sealed class TypePropertyHandler : DomainPropertyValueHandler<Exit, ExitTypeEnum>
		{
			/// <summary>
			/// The single instance of the handler.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

			/// <summary>
			/// The private constructor leaves Instance as the only handler object.
			/// </summary>
			private TypePropertyHandler()
			{
			}

			/// <summary>
			/// Gets the Id of the Exit.Type domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					// This must stay equal to the DomainObjectId on the Type property, because the
					// store matches the handler to the property by this Guid.
					return TypeDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override ExitTypeEnum GetValue(Exit element)
			{
				if (element == null) throw new ArgumentNullException("element");
				// Reads storage directly, with the same result as the Type getter.
				return element.typePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(Exit element, ExitTypeEnum newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				ExitTypeEnum oldValue = GetValue(element);
				// Assigning the current value is a no-op: no ValueChanging, no ValueChanged and no
				// store write.
				if (newValue != oldValue)
				{
					// Order matters: ValueChanging sees the old value still stored, and
					// ValueChanged runs only after the field holds newValue.
					ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

	}
}
