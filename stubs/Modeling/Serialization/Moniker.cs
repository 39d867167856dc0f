// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// monikers (references read from a file before their target is known) and their keys.
using System;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>What a moniker names: the qualified name written in the file, the relationship it was read for and the class of its target.</summary>
	public sealed class MonikerKey : IEquatable<MonikerKey>
	{
		public MonikerKey(string moniker, Guid domainRelationshipId, Guid elementDomainClassId, Store store)
		{
			if (moniker == null) throw new ArgumentNullException("moniker");
			if (store == null) throw new ArgumentNullException("store");
			this.MonikerString = moniker;
			this.DomainRelationshipId = domainRelationshipId;
			this.ElementDomainClassId = elementDomainClassId;
			this.Store = store;
		}

		public string MonikerString { get; private set; }

		public Guid DomainRelationshipId { get; private set; }

		public Guid ElementDomainClassId { get; private set; }

		public Store Store { get; private set; }

		public bool Equals(MonikerKey other)
		{
			return other != null && this.ElementDomainClassId == other.ElementDomainClassId
				&& string.Equals(this.MonikerString, other.MonikerString, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as MonikerKey);
		}

		public override int GetHashCode()
		{
			return this.MonikerString.GetHashCode() ^ this.ElementDomainClassId.GetHashCode();
		}

		public override string ToString()
		{
			return this.MonikerString;
		}
	}

	/// <summary>
	/// A reference read from a file. Given to a link as a role player (RoleAssignment(Guid, Moniker) or
	/// DomainRoleInfo.SetRolePlayerMoniker), it waits in the store until the load resolves it
	/// (SimpleMonikerResolver.ResolveMonikers), which then sets the element it names as the role player.
	/// </summary>
	public sealed class Moniker
	{
		public Moniker(MonikerKey key, Store store)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (store == null) throw new ArgumentNullException("store");
			this.Key = key;
			this.Store = store;
			this.Location = string.Empty;
		}

		public MonikerKey Key { get; private set; }

		public Store Store { get; private set; }

		/// <summary>File the moniker was read from.</summary>
		public string Location { get; set; }

		public int Line { get; set; }

		public int Column { get; set; }

		/// <summary>The element the moniker resolved to (null until resolved).</summary>
		public ModelElement ModelElement { get; internal set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0} ({1}:{2},{3})", this.Key.MonikerString, this.Location, this.Line, this.Column);
		}
	}
}
