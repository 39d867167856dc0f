// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the metadata attributes and enumerations that the generated domain classes carry.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Gives a domain model, class, relationship, role or property its metadata Id.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class DomainObjectIdAttribute : Attribute
	{
		private readonly Guid id;

		public DomainObjectIdAttribute(string id)
		{
			this.id = new Guid(id);
		}

		internal Guid Id
		{
			get { return this.id; }
		}
	}

	/// <summary>Marks an ElementLink class as a domain relationship.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DomainRelationshipAttribute : Attribute
	{
		/// <summary>Whether the source role player embeds (owns) the target role player.</summary>
		public bool IsEmbedding { get; set; }
	}

	/// <summary>Which end of a relationship a domain role is.</summary>
	public enum DomainRoleOrder
	{
		Source,
		Target,
	}

	/// <summary>How many links a role player may have in a role.</summary>
	public enum Multiplicity
	{
		ZeroOne,
		One,
		ZeroMany,
		OneMany,
	}

	/// <summary>Marks a role property of a relationship class as a domain role.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class DomainRoleAttribute : Attribute
	{
		private readonly DomainRoleOrder order;

		public DomainRoleAttribute(DomainRoleOrder order)
		{
			this.order = order;
			this.Multiplicity = Multiplicity.ZeroMany;
		}

		internal DomainRoleOrder Order
		{
			get { return this.order; }
		}

		/// <summary>Number of links a player of this role may have.</summary>
		public Multiplicity Multiplicity { get; set; }

		/// <summary>Resource key of the display name of the property generated on the role player.</summary>
		public string PropertyDisplayNameKey { get; set; }

		/// <summary>Name of the property generated on the role player (it holds the opposite role players).</summary>
		public string PropertyName { get; set; }

		/// <summary>Whether deleting a link of this relationship deletes the player of this role.</summary>
		public bool PropagatesDelete { get; set; }
	}

	/// <summary>Kind of a domain property.</summary>
	public enum DomainPropertyKind
	{
		Normal,
		Calculated,
	}

	/// <summary>Extra information about a domain property.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class DomainPropertyAttribute : Attribute
	{
		public DomainPropertyAttribute()
		{
			this.Kind = DomainPropertyKind.Normal;
		}

		public DomainPropertyKind Kind { get; set; }
	}

	/// <summary>Marks the domain property that holds the name of an element.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class ElementNameAttribute : Attribute
	{
		public ElementNameAttribute()
		{
		}
	}

	/// <summary>When a rule fires.</summary>
	public enum TimeToFire
	{
		/// <summary>At once, when the change is made.</summary>
		Inline,
		/// <summary>When the outermost transaction commits.</summary>
		TopLevelCommit,
	}

	/// <summary>Names the domain class whose instances a rule watches.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class RuleOnAttribute : Attribute
	{
		private readonly Type typeRuleOn;

		public RuleOnAttribute(Type typeRuleOn)
		{
			this.typeRuleOn = typeRuleOn;
			this.FireTime = TimeToFire.TopLevelCommit;
		}

		internal Type TypeRuleOn
		{
			get { return this.typeRuleOn; }
		}

		public TimeToFire FireTime { get; set; }

		public int Priority { get; set; }

		public bool InitiallyDisabled { get; set; }
	}
}
