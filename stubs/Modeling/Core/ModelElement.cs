// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// ModelElement (identity, store, partition, delete with propagation, merge protocol), ElementLink with its
// role players, PropertyAssignment and RoleAssignment.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>A domain property value given when an element is created.</summary>
	public sealed partial class PropertyAssignment
	{
		private readonly Guid propertyId;
		private readonly object value;

		public PropertyAssignment(Guid propertyId, object value)
		{
			this.propertyId = propertyId;
			this.value = value;
		}

		internal Guid PropertyId
		{
			get { return this.propertyId; }
		}

		internal object Value
		{
			get { return this.value; }
		}
	}

	/// <summary>A role player given when a link is created: an element, a moniker to resolve later, or nothing yet.</summary>
	public sealed partial class RoleAssignment
	{
		private readonly Guid domainRoleId;
		private readonly ModelElement rolePlayer;
		private readonly Moniker rolePlayerMoniker;

		public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
		{
			this.domainRoleId = domainRoleId;
			this.rolePlayer = rolePlayer;
		}

		public RoleAssignment(Guid domainRoleId, Moniker rolePlayerMoniker)
		{
			this.domainRoleId = domainRoleId;
			this.rolePlayerMoniker = rolePlayerMoniker;
		}

		private RoleAssignment(Guid domainRoleId)
		{
			this.domainRoleId = domainRoleId;
		}

		/// <summary>A role assignment whose player is set later (SetRolePlayer or SetRolePlayerMoniker).</summary>
		public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId)
		{
			return new RoleAssignment(domainRoleId);
		}

		internal Guid DomainRoleId
		{
			get { return this.domainRoleId; }
		}

		internal ModelElement RolePlayer
		{
			get { return this.rolePlayer; }
		}

		internal Moniker RolePlayerMoniker
		{
			get { return this.rolePlayerMoniker; }
		}
	}

	/// <summary>An element of a model held in a store (described to a property grid by its domain properties).</summary>
	[System.ComponentModel.TypeDescriptionProvider(typeof(Design.ElementTypeDescriptionProvider))]
	public abstract partial class ModelElement
	{
		private Guid id;
		private Partition partition;
		private readonly Store store;
		private bool isDeleted;
		private bool isDeleting;
		private DomainClassInfo domainClass;
		// links in which this element plays a role, keyed by the link's role id and by each of its base role ids
		private readonly Dictionary<Guid, List<ElementLink>> linksByRole = new Dictionary<Guid, List<ElementLink>>();
		private readonly List<ElementLink> allLinks = new List<ElementLink>();

		/// <summary>Used by DomainModel: an element that is not put in any partition.</summary>
		internal ModelElement(Store store)
		{
			this.store = store;
			this.id = Guid.NewGuid();
		}

		protected ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			this.partition = partition;
			this.store = partition.Store;
			this.id = Guid.NewGuid();
			if (propertyAssignments != null)
			{
				foreach (PropertyAssignment assignment in propertyAssignments)
				{
					if (assignment != null && assignment.PropertyId == ElementFactory.IdPropertyAssignment && assignment.Value is Guid)
					{
						this.id = (Guid)assignment.Value;
					}
				}
			}
			this.store.AddElement(this);
			if (propertyAssignments != null)
			{
				foreach (PropertyAssignment assignment in propertyAssignments)
				{
					if (assignment != null && assignment.PropertyId != ElementFactory.IdPropertyAssignment)
					{
						this.store.DomainDataDirectory.GetDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
					}
				}
			}
			if (!(this is ElementLink))
			{
				this.store.OnElementAdded(this);
			}
		}

		public Guid Id
		{
			get { return this.id; }
		}

		public Store Store
		{
			get { return this.store; }
		}

		public Partition Partition
		{
			get { return this.partition; }
		}

		public bool IsDeleted
		{
			get { return this.isDeleted; }
		}

		/// <summary>True while Delete is running on this element.</summary>
		internal bool IsDeleting
		{
			get { return this.isDeleting; }
		}

		public DomainClassInfo GetDomainClass()
		{
			if (this.domainClass == null && this.store != null)
			{
				this.domainClass = this.store.DomainDataDirectory.GetDomainClass(this.GetType());
			}
			return this.domainClass;
		}

		#region Links held by the element
		/// <summary>Every link in which this element plays a role, in the order they were made.</summary>
		internal ReadOnlyCollection<ElementLink> AllLinks
		{
			get { return this.allLinks.AsReadOnly(); }
		}

		/// <summary>The live links in which this element plays the role (or a role derived from it), in order.</summary>
		internal List<ElementLink> GetLinks(DomainRoleInfo role)
		{
			List<ElementLink> list;
			List<ElementLink> result = new List<ElementLink>();
			if (this.linksByRole.TryGetValue(role.Id, out list))
			{
				foreach (ElementLink link in list)
				{
					if (!link.IsDeleted)
					{
						result.Add(link);
					}
				}
			}
			return result;
		}

		/// <summary>The list kept for a role id (created when missing).</summary>
		internal List<ElementLink> GetLinkList(Guid roleId)
		{
			List<ElementLink> list;
			if (!this.linksByRole.TryGetValue(roleId, out list))
			{
				list = new List<ElementLink>();
				this.linksByRole.Add(roleId, list);
			}
			return list;
		}

		internal void AttachLink(ElementLink link, DomainRoleInfo role)
		{
			List<List<ElementLink>> added = new List<List<ElementLink>>();
			for (DomainRoleInfo r = role; r != null; r = r.BaseDomainRole)
			{
				List<ElementLink> list = this.GetLinkList(r.Id);
				list.Add(link);
				added.Add(list);
			}
			bool addedToAll = !this.allLinks.Contains(link);
			if (addedToAll)
			{
				this.allLinks.Add(link);
			}
			this.store.LogUndo(delegate
			{
				foreach (List<ElementLink> list in added)
				{
					list.Remove(link);
				}
				if (addedToAll)
				{
					this.allLinks.Remove(link);
				}
			});
		}

		internal void DetachLink(ElementLink link, DomainRoleInfo role)
		{
			List<KeyValuePair<List<ElementLink>, int>> removed = new List<KeyValuePair<List<ElementLink>, int>>();
			for (DomainRoleInfo r = role; r != null; r = r.BaseDomainRole)
			{
				List<ElementLink> list;
				if (this.linksByRole.TryGetValue(r.Id, out list))
				{
					int index = list.IndexOf(link);
					if (index >= 0)
					{
						list.RemoveAt(index);
						removed.Insert(0, new KeyValuePair<List<ElementLink>, int>(list, index));
					}
				}
			}
			int allIndex = -1;
			if (link.GetRolePlayer(0) != link.GetRolePlayer(1))
			{
				allIndex = this.allLinks.IndexOf(link);
				if (allIndex >= 0)
				{
					this.allLinks.RemoveAt(allIndex);
				}
			}
			this.store.LogUndo(delegate
			{
				foreach (KeyValuePair<List<ElementLink>, int> entry in removed)
				{
					entry.Key.Insert(Math.Min(entry.Value, entry.Key.Count), link);
				}
				if (allIndex >= 0)
				{
					this.allLinks.Insert(Math.Min(allIndex, this.allLinks.Count), link);
				}
			});
		}

		/// <summary>Moves a link within the list kept for a role (LinkedElementCollection.Move).</summary>
		internal void MoveLink(Guid roleId, int oldIndex, int newIndex)
		{
			List<ElementLink> list = this.GetLinkList(roleId);
			ElementLink link = list[oldIndex];
			list.RemoveAt(oldIndex);
			list.Insert(newIndex, link);
			this.store.LogUndo(delegate
			{
				list.RemoveAt(newIndex);
				list.Insert(oldIndex, link);
			});
		}
		#endregion

		#region Delete
		public void Delete()
		{
			this.Delete(null);
		}

		/// <summary>Deletes the element, its links and (along roles that propagate delete) the elements they own.</summary>
		public void Delete(params Guid[] domainRoleIdsToNotPropagate)
		{
			if (this.isDeleted)
			{
				return;
			}
			this.DeleteCore(new HashSet<Guid>(domainRoleIdsToNotPropagate ?? new Guid[0]));
		}

		internal void DeleteCore(HashSet<Guid> rolesNotToPropagate)
		{
			if (this.isDeleted || this.isDeleting)
			{
				return;
			}
			this.isDeleting = true;
			try
			{
				this.OnDeleting();
				this.store.OnElementDeleting(this);
				foreach (ElementLink link in new List<ElementLink>(this.allLinks))
				{
					if (!link.IsDeleted)
					{
						link.DeleteCore(rolesNotToPropagate);
					}
				}
				this.DeleteOwnLinksCore(rolesNotToPropagate);
				// Only the deleting rules are fired on this path in this stub; the real Store also
				// fires the element-deleted rules once the element has been removed.
				this.store.RemoveElement(this);
				this.isDeleted = true;
				this.store.LogUndo(delegate { this.isDeleted = false; });
			}
			finally
			{
				this.isDeleting = false;
			}
			this.OnDeleted();
		}

		/// <summary>For links: disconnects the role players (and deletes those whose role propagates delete).</summary>
		internal virtual void DeleteOwnLinksCore(HashSet<Guid> rolesNotToPropagate)
		{
		}

		/// <summary>Marks the element deleted without events (rollback of its creation).</summary>
		internal void MarkDeleted(bool deleted)
		{
			this.isDeleted = deleted;
		}

		/// <summary>Called when the element is about to be deleted.</summary>
		protected virtual void OnDeleting()
		{
		}

		/// <summary>Called after the element has been deleted.</summary>
		protected virtual void OnDeleted()
		{
		}
		#endregion

		#region Merge
		/// <summary>Whether the root of a prototype can be merged into this element.</summary>
		protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			return false;
		}

		/// <summary>Relates a merged element to this element.</summary>
		protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
		}

		/// <summary>Undoes MergeRelate: disconnects a merged element from this element.</summary>
		protected virtual void MergeDisconnect(ModelElement sourceElement)
		{
		}

		internal bool CallCanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			return this.CanMerge(rootElement, elementGroupPrototype);
		}

		internal void CallMergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			this.MergeRelate(sourceElement, elementGroup);
		}
		#endregion

		public override string ToString()
		{
			DomainClassInfo info = this.GetDomainClass();
			DomainPropertyInfo name = info != null ? info.NameDomainProperty : null;
			string text = name != null ? name.GetValue(this) as string : null;
			return string.IsNullOrEmpty(text) ? this.GetType().Name + " " + this.id.ToString("D") : text;
		}
	}

	/// <summary>An instance of a domain relationship: links a source and a target role player.</summary>
	public abstract partial class ElementLink : ModelElement
	{
		private readonly ModelElement[] rolePlayers = new ModelElement[2];

		protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			DomainRelationshipInfo relationship = this.GetDomainRelationship();
			if (roleAssignments != null)
			{
				foreach (RoleAssignment assignment in roleAssignments)
				{
					if (assignment == null)
					{
						continue;
					}
					DomainRoleInfo role = relationship != null ? relationship.FindRole(assignment.DomainRoleId) : null;
					if (role == null)
					{
						throw new ArgumentException("Relationship " + this.GetType().Name + " has no role " + assignment.DomainRoleId.ToString("D"), "roleAssignments");
					}
					if (assignment.RolePlayer != null)
					{
						this.Connect(role, assignment.RolePlayer);
					}
					else if (assignment.RolePlayerMoniker != null)
					{
						this.Store.AddPendingRolePlayerMoniker(this, role, assignment.RolePlayerMoniker);
					}
				}
			}
			this.Store.OnElementAdded(this);
		}

		/// <summary>The role players (source first) that are set.</summary>
		public ReadOnlyCollection<ModelElement> LinkedElements
		{
			get
			{
				List<ModelElement> players = new List<ModelElement>();
				foreach (ModelElement player in this.rolePlayers)
				{
					if (player != null)
					{
						players.Add(player);
					}
				}
				return players.AsReadOnly();
			}
		}

		internal DomainRelationshipInfo GetDomainRelationship()
		{
			return this.GetDomainClass() as DomainRelationshipInfo;
		}

		/// <summary>The player of role 0 (source) or 1 (target).</summary>
		internal ModelElement GetRolePlayer(int index)
		{
			return this.rolePlayers[index];
		}

		/// <summary>The player opposite to the element, which plays the given role (or one derived from it).</summary>
		internal ModelElement GetOppositeRolePlayer(ModelElement element, DomainRoleInfo role)
		{
			DomainRoleInfo own = this.GetDomainRelationship().FindRole(role.Id);
			if (own != null)
			{
				return this.rolePlayers[1 - own.Index];
			}
			return this.rolePlayers[0] == element ? this.rolePlayers[1] : this.rolePlayers[0];
		}

		private void Connect(DomainRoleInfo role, ModelElement player)
		{
			int index = role.Index;
			this.rolePlayers[index] = player;
			this.Store.LogUndo(delegate { this.rolePlayers[index] = null; });
			player.AttachLink(this, role);
		}

		private void Disconnect(DomainRoleInfo role)
		{
			int index = role.Index;
			ModelElement player = this.rolePlayers[index];
			if (player == null)
			{
				return;
			}
			player.DetachLink(this, role);
			this.rolePlayers[index] = null;
			this.Store.LogUndo(delegate { this.rolePlayers[index] = player; });
		}

		/// <summary>Changes the player of a role (raising the role-player-changed rules and events).</summary>
		internal void SetRolePlayer(DomainRoleInfo role, ModelElement newPlayer)
		{
			DomainRoleInfo own = this.GetDomainRelationship().FindRole(role.Id);
			ModelElement oldPlayer = this.rolePlayers[own.Index];
			if (oldPlayer == newPlayer)
			{
				return;
			}
			this.Disconnect(own);
			if (newPlayer != null)
			{
				this.Connect(own, newPlayer);
			}
			if (oldPlayer != null)
			{
				this.Store.OnRolePlayerChanged(this, newPlayer);
			}
		}

		internal override void DeleteOwnLinksCore(HashSet<Guid> rolesNotToPropagate)
		{
			DomainRelationshipInfo relationship = this.GetDomainRelationship();
			List<ModelElement> toDelete = new List<ModelElement>();
			foreach (DomainRoleInfo role in relationship.DomainRoles)
			{
				ModelElement player = this.rolePlayers[role.Index];
				if (player == null)
				{
					continue;
				}
				this.Disconnect(role);
				bool skip = false;
				for (DomainRoleInfo r = role; r != null; r = r.BaseDomainRole)
				{
					if (rolesNotToPropagate.Contains(r.Id))
					{
						skip = true;
					}
				}
				if (role.PropagatesDelete && !skip && !player.IsDeleted && !player.IsDeleting)
				{
					toDelete.Add(player);
				}
			}
			foreach (ModelElement player in toDelete)
			{
				player.DeleteCore(new HashSet<Guid>());
			}
		}
	}
}
