// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// element walkers, visitors and visitor filters, and the copy/delete closures built on them.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>What a visitor filter says about following a link or visiting a role player.</summary>
	public enum VisitorFilterResult
	{
		DoNotCare,
		Yes,
		Never,
	}

	/// <summary>The kinds of closure a domain model gives a filter for.</summary>
	public enum ClosureType
	{
		CopyClosure,
		DeleteClosure,
	}

	/// <summary>Called by a walker for every element it reaches.</summary>
	public interface IElementVisitor
	{
		void StartTraverse(ElementWalker walker);

		bool Visit(ElementWalker walker, ModelElement element);

		void EndTraverse(ElementWalker walker);
	}

	/// <summary>Decides which links and role players a walker follows.</summary>
	public interface IElementVisitorFilter
	{
		VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);

		VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
	}

	/// <summary>Walks from an element along the links its filter accepts, handing each element to its visitor.</summary>
	public abstract partial class ElementWalker
	{
		private readonly IElementVisitor visitor;
		private readonly IElementVisitorFilter filter;
		private readonly bool includeLinks;
		private readonly HashSet<ModelElement> visited = new HashSet<ModelElement>();

		internal ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
		{
			if (visitor == null) throw new ArgumentNullException("visitor");
			this.visitor = visitor;
			this.filter = filter;
			this.includeLinks = includeLinks;
		}

		internal IElementVisitor Visitor
		{
			get { return this.visitor; }
		}

		internal IElementVisitorFilter Filter
		{
			get { return this.filter; }
		}

		internal bool IncludeLinks
		{
			get { return this.includeLinks; }
		}

		/// <summary>Whether the element has already been visited in this traversal.</summary>
		internal bool HasVisited(ModelElement element)
		{
			return this.visited.Contains(element);
		}

		internal bool MarkVisited(ModelElement element)
		{
			return this.visited.Add(element);
		}

		/// <summary>Walks from the element.</summary>
		public void DoTraverse(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			this.visited.Clear();
			this.visitor.StartTraverse(this);
			try
			{
				this.Traverse(element);
			}
			finally
			{
				this.visitor.EndTraverse(this);
			}
		}

		internal abstract void Traverse(ModelElement element);
	}

	/// <summary>Visits an element, then (depth first) the links and role players its filter says Yes to.</summary>
	public partial class DepthFirstElementWalker : ElementWalker
	{
		public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
			: base(visitor, filter, includeLinks)
		{
		}

		internal override void Traverse(ModelElement element)
		{
			if (!this.MarkVisited(element))
			{
				return;
			}
			if (!this.Visitor.Visit(this, element))
			{
				return;
			}
			foreach (ElementLink link in new List<ElementLink>(element.AllLinks))
			{
				if (link.IsDeleted)
				{
					continue;
				}
				DomainRelationshipInfo relationship = link.GetDomainRelationship();
				if (relationship == null || relationship.DomainRoles.Count != 2)
				{
					continue;
				}
				for (int index = 0; index < 2; index++)
				{
					if (link.GetRolePlayer(index) != element)
					{
						continue;
					}
					DomainRoleInfo sourceRole = relationship.DomainRoles[index];
					DomainRoleInfo targetRole = relationship.DomainRoles[1 - index];
					if (this.Filter == null || this.Filter.ShouldVisitRelationship(this, element, sourceRole, relationship, link) != VisitorFilterResult.Yes)
					{
						continue;
					}
					if (this.IncludeLinks && !this.HasVisited(link))
					{
						this.MarkVisited(link);
						this.Visitor.Visit(this, link);
					}
					ModelElement target = link.GetRolePlayer(1 - index);
					if (target != null && !this.HasVisited(target)
						&& this.Filter.ShouldVisitRolePlayer(this, element, link, targetRole, target) == VisitorFilterResult.Yes)
					{
						this.Traverse(target);
					}
				}
			}
		}
	}

	/// <summary>Follows embedding links from parent to child only.</summary>
	public partial class EmbeddingVisitorFilter : IElementVisitorFilter
	{
		public EmbeddingVisitorFilter()
		{
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return sourceRoleInfo.IsEmbedding ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return targetDomainRole.IsEmbedded ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>Combines filters: Never if any says Never, else Yes if any says Yes, else DoNotCare.</summary>
	public partial class ChainingElementVisitorFilter : IElementVisitorFilter
	{
		private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

		public ChainingElementVisitorFilter()
		{
		}

		public void AddFilter(IElementVisitorFilter filter)
		{
			if (filter == null) throw new ArgumentNullException("filter");
			this.filters.Add(filter);
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			VisitorFilterResult result = VisitorFilterResult.DoNotCare;
			foreach (IElementVisitorFilter filter in this.filters)
			{
				result = Combine(result, filter.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship));
			}
			return result;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			VisitorFilterResult result = VisitorFilterResult.DoNotCare;
			foreach (IElementVisitorFilter filter in this.filters)
			{
				result = Combine(result, filter.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer));
			}
			return result;
		}

		private static VisitorFilterResult Combine(VisitorFilterResult a, VisitorFilterResult b)
		{
			if (a == VisitorFilterResult.Never || b == VisitorFilterResult.Never)
			{
				return VisitorFilterResult.Never;
			}
			if (a == VisitorFilterResult.Yes || b == VisitorFilterResult.Yes)
			{
				return VisitorFilterResult.Yes;
			}
			return VisitorFilterResult.DoNotCare;
		}
	}
}

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Collects the elements a walker visits, in the order it visits them.</summary>
	internal sealed class ElementCollector : IElementVisitor
	{
		internal readonly List<ModelElement> Elements = new List<ModelElement>();

		public void StartTraverse(ElementWalker walker)
		{
		}

		public bool Visit(ElementWalker walker, ModelElement element)
		{
			if (!this.Elements.Contains(element))
			{
				this.Elements.Add(element);
			}
			return true;
		}

		public void EndTraverse(ElementWalker walker)
		{
		}
	}

	public partial class Store
	{
		/// <summary>The elements and what the delete closures of the store's domain models take along from them.</summary>
		internal List<ModelElement> GetDeleteClosure(ICollection<ModelElement> elements)
		{
			ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
			foreach (DomainModel model in this.domainModels)
			{
				IElementVisitorFilter closure = model.GetClosureFilter(ClosureType.DeleteClosure, elements);
				if (closure != null)
				{
					filter.AddFilter(closure);
				}
			}
			ElementCollector collector = new ElementCollector();
			DepthFirstElementWalker walker = new DepthFirstElementWalker(collector, filter, false);
			foreach (ModelElement element in elements)
			{
				if (!collector.Elements.Contains(element))
				{
					walker.DoTraverse(element);
				}
			}
			return collector.Elements;
		}
	}
}
