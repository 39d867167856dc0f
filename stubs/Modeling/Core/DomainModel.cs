// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the DomainModel base class that generated domain models derive from.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Base of a generated domain model: lists its types, properties and roles and creates its elements.</summary>
	public abstract partial class DomainModel : ModelElement
	{
		private readonly Guid domainModelId;

		protected DomainModel(Store store, Guid domainModelId)
			: base(store)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.domainModelId = domainModelId;
		}

		internal Guid DomainModelId
		{
			get { return this.domainModelId; }
		}

		/// <summary>The domain classes, relationships and rules of the model.</summary>
		protected virtual Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[0];
		}

		/// <summary>The domain properties of the model.</summary>
		protected virtual DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			return new DomainMemberInfo[0];
		}

		/// <summary>The domain roles of the model.</summary>
		protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			return new DomainRolePlayerInfo[0];
		}

		internal Type[] InternalGetGeneratedDomainModelTypes()
		{
			return this.GetGeneratedDomainModelTypes();
		}

		internal DomainMemberInfo[] InternalGetGeneratedDomainProperties()
		{
			return this.GetGeneratedDomainProperties();
		}

		internal DomainRolePlayerInfo[] InternalGetGeneratedDomainRoles()
		{
			return this.GetGeneratedDomainRoles();
		}

		/// <summary>Creates an element of the given type (by its (Partition, PropertyAssignment[]) constructor).</summary>
		public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			return CreateElementByReflection(partition, elementType, propertyAssignments);
		}

		/// <summary>Creates a link of the given type (by its (Partition, RoleAssignment[], PropertyAssignment[]) constructor).</summary>
		public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			return CreateElementLinkByReflection(partition, elementLinkType, roleAssignments, propertyAssignments);
		}

		/// <summary>The filter that decides which elements a copy or delete closure takes along (none here).</summary>
		public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			return null;
		}

		/// <summary>The resources of the domain model (none here).</summary>
		public virtual ResourceManager ResourceManager
		{
			get { return null; }
		}

		internal static ModelElement CreateElementByReflection(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			if (elementType == null) throw new ArgumentNullException("elementType");
			return (ModelElement)CreateByReflection(elementType, partition, propertyAssignments ?? new PropertyAssignment[0]);
		}

		internal static ElementLink CreateElementLinkByReflection(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			if (elementLinkType == null) throw new ArgumentNullException("elementLinkType");
			return (ElementLink)CreateByReflection(elementLinkType, partition, roleAssignments, propertyAssignments ?? new PropertyAssignment[0]);
		}

		/// <summary>Calls the type's (public or not) constructor that takes the arguments; its exception is thrown as it is.</summary>
		internal static object CreateByReflection(Type type, params object[] args)
		{
			try
			{
				return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
			}
			catch (TargetInvocationException ex)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		/// <summary>Ties a domain property of a class to its id and its value handler.</summary>
		protected internal sealed class DomainMemberInfo
		{
			private readonly Type implementingType;
			private readonly string propertyName;
			private readonly Guid domainPropertyId;
			private readonly Type valueHandlerType;

			public DomainMemberInfo(Type implementingType, string propertyName, Guid domainPropertyId, Type valueHandlerType)
			{
				this.implementingType = implementingType;
				this.propertyName = propertyName;
				this.domainPropertyId = domainPropertyId;
				this.valueHandlerType = valueHandlerType;
			}

			internal Type ImplementingType { get { return this.implementingType; } }
			internal string PropertyName { get { return this.propertyName; } }
			internal Guid DomainPropertyId { get { return this.domainPropertyId; } }
			internal Type ValueHandlerType { get { return this.valueHandlerType; } }
		}

		/// <summary>Ties a role property of a relationship class to its role id.</summary>
		protected internal sealed class DomainRolePlayerInfo
		{
			private readonly Type implementingType;
			private readonly string propertyName;
			private readonly Guid domainRoleId;

			public DomainRolePlayerInfo(Type implementingType, string propertyName, Guid domainRoleId)
			{
				this.implementingType = implementingType;
				this.propertyName = propertyName;
				this.domainRoleId = domainRoleId;
			}

			internal Type ImplementingType { get { return this.implementingType; } }
			internal string PropertyName { get { return this.propertyName; } }
			internal Guid DomainRoleId { get { return this.domainRoleId; } }
		}
	}
}
