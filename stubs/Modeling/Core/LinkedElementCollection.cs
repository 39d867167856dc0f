// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// LinkedElementCollection<T> and ReadOnlyLinkedElementCollection<T>, live views of the elements linked to
// a source element through one role (adding creates a link, removing deletes it, order is kept).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>The players opposite to a source element in the links where it plays a role, in link order.</summary>
	public partial class LinkedElementCollection<T> : IList<T>, IList where T : ModelElement
	{
		private readonly ModelElement sourceElement;
		private readonly DomainRoleInfo sourceRole;

		public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			this.sourceElement = sourceElement;
			this.sourceRole = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
		}

		internal virtual bool ReadOnly
		{
			get { return false; }
		}

		private List<ElementLink> Links
		{
			get
			{
				List<ElementLink> result = new List<ElementLink>();
				foreach (ElementLink link in this.sourceElement.GetLinks(this.sourceRole))
				{
					if (link.GetOppositeRolePlayer(this.sourceElement, this.sourceRole) is T)
					{
						result.Add(link);
					}
				}
				return result;
			}
		}

		private List<T> Items
		{
			get
			{
				List<T> result = new List<T>();
				foreach (ElementLink link in this.Links)
				{
					result.Add((T)link.GetOppositeRolePlayer(this.sourceElement, this.sourceRole));
				}
				return result;
			}
		}

		private void CheckWritable()
		{
			if (this.ReadOnly)
			{
				throw new NotSupportedException("The collection is read-only.");
			}
		}

		public int Count
		{
			get { return this.Links.Count; }
		}

		public T this[int index]
		{
			get { return this.Items[index]; }
			set
			{
				this.CheckWritable();
				List<ElementLink> links = this.Links;
				ElementLink old = links[index];
				this.Insert(index, value);
				old.Delete();
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>Links the item to the source element (a new link of the role's relationship).</summary>
		public void Add(T item)
		{
			this.CheckWritable();
			if (item == null) throw new ArgumentNullException("item");
			this.sourceElement.Store.ElementFactory.CreateElementLink(this.sourceRole.DomainRelationship, this.sourceElement.Partition, null,
				new RoleAssignment(this.sourceRole.Id, this.sourceElement),
				new RoleAssignment(this.sourceRole.OppositeDomainRole.Id, item));
		}

		/// <summary>Deletes the first link to the item (which deletes the item too if the link embeds it).</summary>
		public bool Remove(T item)
		{
			this.CheckWritable();
			foreach (ElementLink link in this.Links)
			{
				if (link.GetOppositeRolePlayer(this.sourceElement, this.sourceRole) == item)
				{
					link.Delete();
					return true;
				}
			}
			return false;
		}

		public void RemoveAt(int index)
		{
			this.CheckWritable();
			this.Links[index].Delete();
		}

		public void Clear()
		{
			this.CheckWritable();
			foreach (ElementLink link in this.Links)
			{
				if (!link.IsDeleted)
				{
					link.Delete();
				}
			}
		}

		public void Insert(int index, T item)
		{
			this.CheckWritable();
			if (index < 0 || index > this.Count) throw new ArgumentOutOfRangeException("index");
			this.Add(item);
			this.Move(this.Count - 1, index);
		}

		/// <summary>Moves the item at oldIndex to newIndex (the link order changes).</summary>
		public void Move(int oldIndex, int newIndex)
		{
			this.CheckWritable();
			List<ElementLink> links = this.Links;
			if (oldIndex < 0 || oldIndex >= links.Count) throw new ArgumentOutOfRangeException("oldIndex");
			if (newIndex < 0 || newIndex >= links.Count) throw new ArgumentOutOfRangeException("newIndex");
			if (oldIndex == newIndex)
			{
				return;
			}
			List<ElementLink> list = this.sourceElement.GetLinkList(this.sourceRole.Id);
			int from = list.IndexOf(links[oldIndex]);
			int to = list.IndexOf(links[newIndex]);
			this.sourceElement.MoveLink(this.sourceRole.Id, from, to);
		}

		public bool Contains(T item)
		{
			return this.Items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return this.Items.IndexOf(item);
		}

		public int FindIndex(Predicate<T> match)
		{
			return this.Items.FindIndex(match);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.Items.CopyTo(array, arrayIndex);
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return this.ReadOnly; }
		}

		#region IList
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		bool IList.IsReadOnly
		{
			get { return this.ReadOnly; }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		int IList.Add(object value)
		{
			this.Add((T)value);
			return this.Count - 1;
		}

		bool IList.Contains(object value)
		{
			return value is T && this.Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return value is T ? this.IndexOf((T)value) : -1;
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			if (value is T)
			{
				this.Remove((T)value);
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this.Items.ToArray()).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}
		#endregion
	}

	/// <summary>A LinkedElementCollection that cannot be changed.</summary>
	public partial class ReadOnlyLinkedElementCollection<T> : LinkedElementCollection<T> where T : ModelElement
	{
		public ReadOnlyLinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
			: base(sourceElement, sourceDomainRoleId)
		{
		}

		internal override bool ReadOnly
		{
			get { return true; }
		}
	}
}
