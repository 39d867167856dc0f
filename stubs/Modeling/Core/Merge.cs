// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// element groups, their store-independent prototypes (toolbox items carry them) and the merge of a
// prototype into a target element through the CanMerge / MergeRelate / MergeDisconnect protocol.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>A set of elements and links of one partition, some of them roots.</summary>
	public partial class ElementGroup
	{
		private readonly List<ModelElement> rootElements = new List<ModelElement>();
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly List<ElementLink> links = new List<ElementLink>();

		public ElementGroup(Partition partition)
		{
			// This stub only checks the partition and does not keep it, unlike the real
			// ElementGroup, which keeps the partition it was made for.
			if (partition == null) throw new ArgumentNullException("partition");
		}

		internal ReadOnlyCollection<ModelElement> RootElements
		{
			get { return this.rootElements.AsReadOnly(); }
		}

		internal ReadOnlyCollection<ModelElement> Elements
		{
			get { return this.elements.AsReadOnly(); }
		}

		internal ReadOnlyCollection<ElementLink> ElementLinks
		{
			get { return this.links.AsReadOnly(); }
		}

		/// <summary>Adds an element as a root (without its embedded children).</summary>
		internal void Add(ModelElement element)
		{
			if (!this.rootElements.Contains(element))
			{
				this.rootElements.Add(element);
			}
			this.AddElement(element);
		}

		/// <summary>Adds the element as a root, with every element it embeds (and, if addLinks, the links between members).</summary>
		public void AddGraph(ModelElement element, bool addLinks)
		{
			if (element == null) throw new ArgumentNullException("element");
			this.Add(element);
			this.AddEmbedded(element);
			if (addLinks)
			{
				foreach (ModelElement member in this.elements.ToArray())
				{
					foreach (ElementLink link in member.AllLinks)
					{
						if (!link.IsDeleted && !this.links.Contains(link)
							&& this.elements.Contains(link.GetRolePlayer(0)) && this.elements.Contains(link.GetRolePlayer(1)))
						{
							this.links.Add(link);
						}
					}
				}
			}
		}

		private void AddEmbedded(ModelElement element)
		{
			foreach (ElementLink link in element.AllLinks)
			{
				DomainRelationshipInfo relationship = link.GetDomainRelationship();
				if (link.IsDeleted || relationship == null || !relationship.IsEmbedding || link.GetRolePlayer(0) != element)
				{
					continue;
				}
				ModelElement child = link.GetRolePlayer(1);
				if (child != null && !this.elements.Contains(child))
				{
					this.AddElement(child);
					if (!this.links.Contains(link))
					{
						this.links.Add(link);
					}
					this.AddEmbedded(child);
				}
			}
		}

		internal void AddElement(ModelElement element)
		{
			if (!this.elements.Contains(element))
			{
				this.elements.Add(element);
			}
		}

		internal void AddLink(ElementLink link)
		{
			if (link != null && !this.links.Contains(link))
			{
				this.links.Add(link);
			}
		}

		/// <summary>A copy of the group that does not depend on the store (class ids and property values).</summary>
		public ElementGroupPrototype CreatePrototype()
		{
			return new ElementGroupPrototype(this);
		}
	}

	/// <summary>A copy of an element group (classes, property values, links) that can be merged into any store.</summary>
	public partial class ElementGroupPrototype
	{
		private readonly List<ProtoElement> rootProtoElements = new List<ProtoElement>();
		private readonly List<ProtoElement> protoElements = new List<ProtoElement>();
		private readonly List<ProtoLink> protoLinks = new List<ProtoLink>();

		internal ElementGroupPrototype(ElementGroup group)
		{
			Dictionary<ModelElement, ProtoElement> map = new Dictionary<ModelElement, ProtoElement>();
			foreach (ModelElement element in group.Elements)
			{
				ProtoElement proto = new ProtoElement(element);
				map.Add(element, proto);
				this.protoElements.Add(proto);
			}
			foreach (ModelElement root in group.RootElements)
			{
				this.rootProtoElements.Add(map[root]);
			}
			foreach (ElementLink link in group.ElementLinks)
			{
				this.protoLinks.Add(new ProtoLink(link, map[link.GetRolePlayer(0)], map[link.GetRolePlayer(1)]));
			}
		}

		/// <summary>Whether the target accepts every root of the prototype (ModelElement.CanMerge).</summary>
		internal bool CanMergeInto(ModelElement target)
		{
			if (target == null || this.rootProtoElements.Count == 0)
			{
				return false;
			}
			foreach (ProtoElement root in this.rootProtoElements)
			{
				if (target.Store.DomainDataDirectory.FindDomainClass(root.DomainClassId) == null || !target.CallCanMerge(root, this))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Creates the prototype's elements and links (with new Ids) in the target's partition and relates each root
		/// to the target (ModelElement.MergeRelate). Run it inside a transaction. Returns the group of new elements.
		/// </summary>
		internal ElementGroup MergeInto(ModelElement target)
		{
			if (target == null) throw new ArgumentNullException("target");
			Store store = target.Store;
			Partition partition = target.Partition ?? store.DefaultPartition;
			ElementGroup group = new ElementGroup(partition);
			Dictionary<ProtoElement, ModelElement> created = new Dictionary<ProtoElement, ModelElement>();
			foreach (ProtoElement proto in this.protoElements)
			{
				DomainClassInfo info = store.DomainDataDirectory.GetDomainClass(proto.DomainClassId);
				ModelElement element = store.ElementFactory.CreateElement(info, partition, proto.GetPropertyAssignments(store));
				created.Add(proto, element);
			}
			foreach (ProtoElement root in this.rootProtoElements)
			{
				group.Add(created[root]);
			}
			foreach (ProtoElement proto in this.protoElements)
			{
				group.AddElement(created[proto]);
			}
			foreach (ProtoLink protoLink in this.protoLinks)
			{
				DomainRelationshipInfo relationship = store.DomainDataDirectory.GetDomainRelationship(protoLink.DomainClassId);
				group.AddLink(store.ElementFactory.CreateElementLink(relationship, partition, protoLink.GetPropertyAssignments(store),
					new RoleAssignment(relationship.DomainRoles[0].Id, created[protoLink.Source]),
					new RoleAssignment(relationship.DomainRoles[1].Id, created[protoLink.Target])));
			}
			foreach (ProtoElement root in this.rootProtoElements)
			{
				target.CallMergeRelate(created[root], group);
				// A merged element without a name gets one that its new siblings do not have.
				ModelElement element = created[root];
				if (DomainClassInfo.HasNameProperty(element) && string.IsNullOrEmpty(element.GetDomainClass().NameDomainProperty.GetValue(element) as string))
				{
					DomainClassInfo.SetUniqueName(element);
				}
			}
			return group;
		}
	}

	/// <summary>The store-independent copy of one element in a prototype.</summary>
	public abstract partial class ProtoElementBase
	{
		private readonly Guid domainClassId;
		private readonly List<KeyValuePair<Guid, object>> propertyValues = new List<KeyValuePair<Guid, object>>();

		internal ProtoElementBase(ModelElement element)
		{
			DomainClassInfo info = element.GetDomainClass();
			this.domainClassId = info.Id;
			foreach (DomainPropertyInfo property in info.AllDomainProperties)
			{
				if (property.Kind != DomainPropertyKind.Calculated)
				{
					this.propertyValues.Add(new KeyValuePair<Guid, object>(property.Id, property.GetValue(element)));
				}
			}
		}

		public Guid DomainClassId
		{
			get { return this.domainClassId; }
		}

		internal PropertyAssignment[] GetPropertyAssignments(Store store)
		{
			List<PropertyAssignment> assignments = new List<PropertyAssignment>();
			foreach (KeyValuePair<Guid, object> value in this.propertyValues)
			{
				if (store.DomainDataDirectory.FindDomainProperty(value.Key) != null)
				{
					assignments.Add(new PropertyAssignment(value.Key, value.Value));
				}
			}
			return assignments.ToArray();
		}
	}

	/// <summary>Prototype of an element.</summary>
	internal sealed class ProtoElement : ProtoElementBase
	{
		internal ProtoElement(ModelElement element)
			: base(element)
		{
		}
	}

	/// <summary>Prototype of a link between two prototype elements.</summary>
	internal sealed class ProtoLink : ProtoElementBase
	{
		internal ProtoLink(ElementLink link, ProtoElement source, ProtoElement target)
			: base(link)
		{
			this.Source = source;
			this.Target = target;
		}

		internal ProtoElement Source { get; private set; }
		internal ProtoElement Target { get; private set; }
	}
}
