// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// monikers (references read from a file before their target is known) and their keys.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>What a moniker names: the qualified name written in the file, the relationship it was read for and the class of its target.</summary>
	public sealed class MonikerKey
	{
		public MonikerKey(string moniker, Guid domainRelationshipId, Guid elementDomainClassId, Store store)
		{
			if (moniker == null) throw new ArgumentNullException("moniker");
			if (store == null) throw new ArgumentNullException("store");
			this.MonikerString = moniker;
			this.ElementDomainClassId = elementDomainClassId;
		}

		/// <summary>The qualified name the moniker was read with.</summary>
		internal string MonikerString { get; private set; }

		/// <summary>The domain class (or base class) of the element the moniker names.</summary>
		internal Guid ElementDomainClassId { get; private set; }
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
			this.Location = string.Empty;
		}

		internal MonikerKey Key { get; private set; }

		/// <summary>File the moniker was read from.</summary>
		public string Location { get; set; }

		public int Line { get; set; }

		public int Column { get; set; }

	}
}
